/*
 * Rewrites appSettings entries in the .config file beside a given dll and saves that file at once;
 * the values already loaded into UtilMessages stay as they were.
 */
using System.Configuration;
namespace Common
{
	public static class Util
	{
		public static void SetConfigSetting(string key, string value, string dllPath, string dllName)
		{
			Configuration config = ConfigurationManager.OpenExeConfiguration(dllPath + "/" + dllName);
			// Removing first keeps Add from appending the new value to an existing entry; removing
			// a key that is absent does nothing.
			config.AppSettings.Settings.Remove(key);
			config.AppSettings.Settings.Add(key, value);
			config.Save();
		}

		public static void SetConfigSTS(string server, string port, string dllPath, string dllName)
		{
			SetConfigSetting("STSServer", server, dllPath, dllName);
			SetConfigSetting("STSPort", port, dllPath, dllName);
		}
	}
}
