using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ValdaRix.Extensions;
public class AnimatedLoadLevel : LoadLevel 
{
		private static bool animEnded = false;
		private AsyncOperation async;
		public Animator LoadAnim;
		public GameObject LevelObjects;
		public Text Text;
		private int proggressValue = 0;
		private bool halfTime = true;
		
		override protected void Awake()
		{			
				if (AutoLoadLevel)
				{
					this.WaitFrameAndDo(LoadSelectedLevel);
					if (LevelObjects != null)
					{
						// The animation stays frozen until loading starts, which sets speed back
						// to 1.
						LoadAnim.speed = 0;
						DontDestroyOnLoad(LevelObjects);
					}
				}
				
		}
		
		protected void FixedUpdate()
		{
				halfTime = !halfTime;
				//Процент отрисовывается раз в два кадра, чтобы не толкать по 4 раза в секунду
				if (async != null && halfTime)
				{
						// Shows the old value, then adds one, so the counter climbs one step per
						// draw while below real progress; from 89% it keeps climbing to 100, since
						// held loading stops near 90%.
						Text.text = string.Format("{0}%", (proggressValue < (async.progress * 100) || ((int)(async.progress * 100) >= 89 && proggressValue < 100)) ? proggressValue++ : proggressValue);
				
				}
		
		}
		
		//Лоадер следа (или нет) реализации интерфейса Load, но все внутренние вызовы перенаправлены
		override public void LoadSelectedLevel()
		{
				string level = !string.IsNullOrEmpty(LevelOverload) ? LevelOverload : LevelToLoad;
				if (IsAsync)
					StartCoroutine(LoadAsyncAndWaitForActivation(level));
				else
					Application.LoadLevel(level);
		}
		//возвращает состояние загрузки
		public float GetLoadProggress()
		{
				return async.progress;
		}
		//должен вызваться ивентом по окончанию анимации заставки
		public static void LoadingAnimEnded()
		{
				animEnded = true;	
		}
		//Асинхронная загрузка + ждем окончания анимации
		IEnumerator LoadAsyncAndWaitForActivation(string level)
		{
				LoadAnim.speed = 1;
				Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
				Handheld.StartActivityIndicator();
				yield return new WaitForSeconds(0);
				// Keeps a second call from starting another load.
				if (async == null)
				{
						async = Application.LoadLevelAdditiveAsync(level);
						// With activation held, progress stops at 0.9 and isDone stays false until
						// ActivateScene runs.
						async.allowSceneActivation = false;
				}
				while (!async.isDone || !animEnded)
				{
						
						LoadAnim.SetFloat("LP", GetLoadProggress());
						// Compared with 0.9 rather than 1 because held loading never reports more.
						if (GetLoadProggress() >= 0.9f && animEnded)
						{
								yield return new WaitForSeconds(1.5f);
								ActivateScene();				
						}
						yield return null;
				}
				// Each later load waits for its own loading animation again.
				animEnded = false;
				Handheld.StopActivityIndicator();
				Destroy(LevelObjects);
				yield return async;
		}
		
		//Активация сцены, если загрузка и анимация закончились
		void ActivateScene()
		{
				async.allowSceneActivation = true;
		}
}
