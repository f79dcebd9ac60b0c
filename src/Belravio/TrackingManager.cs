namespace Belravio
{
	public class TrackingManager : ModuleManagerBase<TrackingManager, TrackingModule>
	{
	}

	/// <summary>
	/// An install-tracking service.
	/// </summary>
	public interface TrackingModule : ManagerModule
	{
	}
}
