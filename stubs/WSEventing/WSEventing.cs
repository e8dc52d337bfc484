// Stand-in for the WS-Eventing service. Args: FILE (lines: endpoint TAB text) ADDRESS
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel;
using MinoTia.WSEventing.Notifications;

namespace MinoTia.WSEventing.Notifications
{
	[DataContract]
	public class PersistedMessage
	{
		[DataMember] public int Id;
		[DataMember] public string ClientEndpoint;
		[DataMember] public string Text;
	}
}

namespace MinoTia.WSEventing.Adapters
{
	[ServiceContract]
	public interface IMessageAdministration
	{
		[OperationContract] void DeleteMessage(int messageId);
		[OperationContract] List<PersistedMessage> GetAllMessages();
		[OperationContract] void PurgeMessages(string clientEndpoint);
	}

	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
	public class MessageAdministrationService : IMessageAdministration
	{
		List<PersistedMessage> m_Messages = new List<PersistedMessage>();

		public static ServiceHost Open(string[] lines, string address)
		{
			MessageAdministrationService service = new MessageAdministrationService();
			foreach (string line in lines)
			{
				string[] fields = line.Split('\t');
				service.m_Messages.Add(new PersistedMessage { Id = service.m_Messages.Count + 1, ClientEndpoint = fields[0], Text = fields[1] });
			}
			ServiceHost host = new ServiceHost(service, new Uri(address));
			host.Open();
			return host;
		}

		public void DeleteMessage(int messageId) { m_Messages.RemoveAll(message => message.Id == messageId); }
		public List<PersistedMessage> GetAllMessages() { return m_Messages; }
		public void PurgeMessages(string clientEndpoint) { m_Messages.RemoveAll(message => message.ClientEndpoint == clientEndpoint); }

		static void Main(string[] args)
		{
			Open(File.ReadAllLines(args[0]), args[1]);
			System.Threading.Thread.Sleep(-1);
		}
	}
}
