/*
 * Reads the connection settings once, from the config file of MMCMessage.dll in this assembly's
 * folder, and builds a plain HTTP client for the administration service from them. Field
 * initializers run in textual order before the static constructor, so RefreshProxy sees the loaded
 * values.
 */
using System.Configuration;
using System.ServiceModel;
using MMC.WSEventing.MessageAdministration;
namespace Common
{
	/// <summary>
	/// The settings and the proxy, which sends no token.
	/// </summary>
	public static class UtilMessages
	{
		public static string DllPath = System.IO.Path.GetDirectoryName(typeof(UtilMessages).Assembly.Location);
		static KeyValueConfigurationCollection m_Settings = ConfigurationManager.OpenExeConfiguration(DllPath + "/MMCMessage.dll").AppSettings.Settings;
		/// <summary>
		/// A missing key yields null here, so the first use of the class fails with a type
		/// initialization error.
		/// </summary>
		public static string ServiceEndpointServer = m_Settings["ServiceEndpointServer"].Value;
		public static string ServiceEndpointPort = m_Settings["ServiceEndpointPort"].Value;
		public static string STSServer = m_Settings["STSServer"].Value;
		public static string STSPort = m_Settings["STSPort"].Value;
		public static string ServiceName = m_Settings["AdministeredService"].Value;
		public static string ServiceList = m_Settings["ServiceList"].Value;
		public static MessageAdministrationClient Proxy;

		static UtilMessages()
		{
			RefreshProxy();
		}

		/// <summary>
		/// Must be called again after the endpoint fields change, because an existing client keeps
		/// the address it was built with.
		/// </summary>
		public static void RefreshProxy()
		{
			Proxy = new MessageAdministrationClient(new BasicHttpBinding(), new EndpointAddress("http://" + ServiceEndpointServer + ":" + ServiceEndpointPort + "/" + ServiceName));
		}
	}
}
