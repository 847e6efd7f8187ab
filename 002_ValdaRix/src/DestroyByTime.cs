using UnityEngine;

public class DestroyByTime : MonoBehaviour 
{
	public float LifeTime = 1;



	// Use this for initialization
	protected void Start () 
	{
		// Destroys the object LifeTime seconds after Start; zero destroys it at the end of the
		// frame.
		Destroy( gameObject, LifeTime );
	}
}
