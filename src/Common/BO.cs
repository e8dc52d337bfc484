/*
 * Holds the connection settings a user edits, all as strings plus a restart flag; the constructor
 * fills every property except Restart, which starts false.
 */
namespace Common
{
	public class BO
	{
		public string Server { get; set; }
		public string Port { get; set; }
		public string StsServer { get; set; }
		public string StsPort { get; set; }
		public string ServiceName { get; set; }
		public string ServiceList { get; set; }
		public bool Restart { get; set; }

		public BO(string server, string port, string stsServer, string stsPort, string serviceName, string serviceList)
		{
			Server = server;
			Port = port;
			StsServer = stsServer;
			StsPort = stsPort;
			ServiceName = serviceName;
			ServiceList = serviceList;
		}
	}
}
