/*
 * Declares the pause, resume and quit hooks that implementers must provide.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

namespace Belravio
{
	public interface CallbackObject
	{
		void OnPause();
		void OnResume();
		void OnQuit();
	}
}
