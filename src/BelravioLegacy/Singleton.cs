using UnityEngine;

namespace BelravioLegacy
{
	/// <summary>
	/// Singleton behaviour of the scene it lives in; subclasses set themselves up in Setup.
	/// </summary>
	public class Singleton<T> : MonoBehaviour where T : Singleton<T>
	{
		static T instance;

		/// <summary>
		/// The live one; if none, created on a new object.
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
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
				return instance;
			}
		}

		private void Awake()
		{
			instance = (T)this;
			Setup();
		}

		protected virtual void Setup()
		{
		}
	}
}
