namespace Belravio
{
	public class NotificationManager : ModuleManagerBase<NotificationManager, NotificationModule>
	{
	}

	/// <summary>
	/// A push-notification service.
	/// </summary>
	public interface NotificationModule : ManagerModule
	{
	}
}
