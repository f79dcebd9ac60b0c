namespace Belravio
{
	public class AnalyticsManager : ModuleManagerBase<AnalyticsManager, AnalyticsModule>
	{
		public void LogEvent(string name, params AnalyticsParameter[] parameters)
		{
			Module.LogEvent(name, parameters);
		}
	}

	public class AnalyticsParameter
	{
		public string Name { get; private set; }
		public object Value { get; private set; }

		public AnalyticsParameter(string name, object value)
		{
			Name = name;
			Value = value;
		}

		public override string ToString()
		{
			return Name + "=" + Value;
		}
	}
}
