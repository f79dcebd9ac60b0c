namespace Belravio
{
	/// <summary>
	/// A manager that does its work through one module, chosen at Initialize.
	/// </summary>
	public class ModuleManagerBase<TManager, TModule> : ManagerBase<TManager>
		where TManager : ModuleManagerBase<TManager, TModule>
		where TModule : class, ManagerModule
	{
		protected TModule Module { get; private set; }

		/// <summary>
		/// Creates the manager, gives it a new TImpl for the pause, resume and quit callbacks, and
		/// initializes the module.
		/// </summary>
		public static void Initialize<TImpl>() where TImpl : TModule, new()
		{
			ModuleManagerBase<TManager, TModule> manager = Instance;
			manager.Module = new TImpl();
			manager.AddCallbackObject(manager.Module);
			manager.Module.OnInitialize();
		}
	}
}
