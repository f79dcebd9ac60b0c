/*
 * Adds an initialization hook to the pause, resume and quit hooks.
 */
namespace Belravio
{
	public interface ManagerModule : CallbackObject
	{
		void OnInitialize();
	}
}
