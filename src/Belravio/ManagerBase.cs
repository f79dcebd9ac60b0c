using System.Collections.Generic;
using UnityEngine;

namespace Belravio
{
	/// <summary>
	/// Singleton behaviour that outlives scenes and passes the app's pause, resume and quit to its
	/// callback objects.
	/// </summary>
	public class ManagerBase<T> : MonoBehaviour where T : ManagerBase<T>
	{
		static T instance;

		/// <summary>
		/// The live one; if none, created on a new object kept across scenes.
		/// </summary>
		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					instance = FindObjectOfType<T>();
				}
				if (instance == null)
				{
					var obj = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(obj);
					instance = obj.AddComponent<T>();
				}
				return instance;
			}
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
