using System.Collections.Generic;
using BelravioLegacy;

namespace Belravio
{
	/// <summary>
	/// Singleton behaviour that outlives scenes and passes the app's pause, resume and quit to its
	/// callback objects.
	/// </summary>
	public class ManagerBase<T> : Singleton<T> where T : ManagerBase<T>
	{
		protected override void Setup()
		{
			DontDestroyOnLoad(gameObject);
		}

		protected readonly List<CallbackObject> callbackObjects = new List<CallbackObject>();

		protected void AddCallbackObject(CallbackObject callbackObject)
		{
			callbackObjects.Add(callbackObject);
		}

		protected virtual void OnApplicationPause(bool pauseStatus)
		{
			foreach (var callbackObject in callbackObjects)
			{
				if (pauseStatus)
				{
					callbackObject.OnPause();
				}
				else
				{
					callbackObject.OnResume();
				}
			}
		}

		protected virtual void OnApplicationQuit()
		{
			foreach (var callbackObject in callbackObjects)
			{
				callbackObject.OnQuit();
			}
		}
	}
}
