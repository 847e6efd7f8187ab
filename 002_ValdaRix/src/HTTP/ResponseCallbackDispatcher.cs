/*
 * Per-frame singleton that drains a queue of finished requests and runs each one's completion
 * callback inside Unity's Update, kept alive across scene loads.
 */
using UnityEngine;
using System.Collections;
using ValdaRix.Singletons;
using HTTP;

namespace HTTP 
{
	public class ResponseCallbackDispatcher : CodeGeneratedSingleton
	{
		public Queue Requests;

		public ResponseCallbackDispatcher()
		{
		}

		public static ResponseCallbackDispatcher Instance
		{
			get
			{
				return UnitySingleton.GetSynchronousCodeGeneratedInstance<ResponseCallbackDispatcher>(); 
			}
		}

		protected override void InitAfterRegisteringAsSingleInstance ()
		{
			base.InitAfterRegisteringAsSingleInstance ();

			// The synchronized wrapper locks each single Enqueue, Dequeue and Count call.
			Requests = Queue.Synchronized(new Queue());
		}
		
		protected override bool DontDestroySingleton {
			get {
				return true;
			}
		}
		
		public void Init()
		{
		}
		
		protected void Update()
		{
			while (Requests.Count > 0) 
			{
				// An entry that is not a Request becomes null through this cast.
				Request request = Requests.Dequeue() as Request;
				
				request.completedCallback(request);
			}
		}
	}
}
