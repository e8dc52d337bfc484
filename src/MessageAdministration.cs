/*
 * Implements a console snap-in for administering stored messages, plus a service client for the
 * same work. The snap-in's constructor builds a root scope node carrying a "Connection
 * Configuration" task and a single "Messages" report child. That task edits connection settings
 * held in static UtilMessages members, writes them to configuration, rebuilds the proxy and
 * refreshes the root title and the report. MessageAdministrationClient forwards delete, list and
 * purge calls to the service channel.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Ironring.Management.MMC;
using System.ServiceModel;
using MinoTia.WSEventing.Adapters;
using MinoTia.WSEventing.Notifications;
using Common;
using MenuItem = Ironring.Management.MMC.MenuItem;
using ImageList = Ironring.Management.MMC.ImageList;
namespace MMC.WSEventing.MessageAdministration
{
	/// <summary>
	/// The Guid and ProgId identify this class to COM, which is how the console finds and creates
	/// snap-ins.
	/// </summary>
	[Guid("3C21E461-3E7D-4adf-B28D-C24BE180C3CB")]
	[SnapinInAttribute("HM3 Message Administration", "MinoTia", "1.0.0.1")]
	[ProgId("MMCLibrary.MessageAdministration")]
	public class TestSnapin : SnapinBase
	{
		string ConsoleName = "HM3 Message Administration ";
		/// <summary>
		/// Rebuilt on every read from the static settings, so the title reflects new values after
		/// configuration changes; e.g. server "host" and port 8080 give "HM3 Message Administration
		/// (host:8080) ".
		/// </summary>
		private string DisplayName
		{
			get
			{
                return ConsoleName + "(" + UtilMessages.ServiceEndpointServer + ":" + UtilMessages.ServiceEndpointPort + ") ";
			}
		}
		
		protected ImageList m_SharedResultViewImages;

		public TestSnapin()
		{
			try
			{
				AddImage("MMCMessage.images.Closed.ico");
				AddImage("MMCMessage.images.Open.ico");
				AddImage("MMCMessage.images.Happy.ico");
				AddImage("MMCMessage.images.snapin.Ico");

				m_SharedResultViewImages = new ImageList();
				// The result-pane list leaves out Closed.ico, so it holds three of the four scope
				// images.
				m_SharedResultViewImages.Add("MMCMessage.images.Open.ico");
				m_SharedResultViewImages.Add("MMCMessage.images.Happy.ico");
				m_SharedResultViewImages.Add("MMCMessage.images.snapin.Ico");
				BaseNode.DefaultResultPaneImages = m_SharedResultViewImages;
				BaseNode RootNode = new BaseNode(this);
				RootNode.Pasteable = true;
				RootNode.DisplayName = DisplayName;
				RootNode.OnSelectScopeEvent += new NodeNotificationHandler(RootNode_OnSelect);
				RootNode.OnDeleteEvent +=new NodeNotificationHandler(RootNode_OnDelete);
				MenuItem Menu = new MenuItem("Connection Configuration", "Connection Configuration", new MenuCommandHandler(ConnectionConfiguration));
				RootNode.AddTaskMenuItem(Menu);
				// Must be assigned before CreateReportNode, which reaches the root through the
				// inherited RootNode property rather than the local variable.
				base.RootNode = RootNode;
				CreateReportNode();
			}
			catch(Exception x)
			{
				// Failures are only written to debug output, so construction still succeeds,
				// possibly without a root or report node.
				System.Diagnostics.Debug.WriteLine("Initialization exception - " + x.ToString());
			}
		}

		protected void CreateReportNode()
		{
			MyReportNode ReportNode = new MyReportNode(this);
			ReportNode.DisplayName = "Messages";
			RootNode.AddChild(ReportNode);
		}

		protected void ConnectionConfiguration(object sender, BaseNode arg)
		{
			// The dialog edits this copy of the current settings, and nothing is copied back
			// unless it returns OK, so Cancel leaves every setting unchanged.
			BO bo = new BO(UtilMessages.ServiceEndpointServer, UtilMessages.ServiceEndpointPort, UtilMessages.STSServer, UtilMessages.STSPort, UtilMessages.ServiceName, UtilMessages.ServiceList);
			ConnectionConfigurationView view = new ConnectionConfigurationView(bo);

			if (view.ShowDialog() == DialogResult.OK)
			{
				UtilMessages.ServiceEndpointServer = bo.Server;
				UtilMessages.ServiceEndpointPort = bo.Port;
				UtilMessages.ServiceName = bo.ServiceName;

				UtilMessages.STSServer = bo.StsServer;
				UtilMessages.STSPort = bo.StsPort;
				// Persists the STS endpoint and administered service name in the configuration of
				// MMCMessage.dll under DllPath.
				Util.SetConfigSTS(UtilMessages.STSServer, UtilMessages.STSPort, UtilMessages.DllPath, "MMCMessage.dll");
				Util.SetConfigSetting("AdministeredService", UtilMessages.ServiceName, UtilMessages.DllPath, "MMCMessage.dll");

				// Runs only after the static endpoint fields hold the new values.
				UtilMessages.RefreshProxy();
				// On a restart, Application.Exit asks the console to close and returns, so the
				// refresh below still runs.
				if (bo.Restart)
					Application.Exit();

				view.Close();
                RootNode.UpdateThisNode(DisplayName, null);
				Refresh();
				RootNode.Snapin.Refresh();
				((MyReportNode)RootNode.Children[0]).RefreshReportTable();
			}
		}

		protected void RootNode_OnSelect(object sender, NodeEventArgs args)
		{
			BaseNode node = sender as BaseNode;
			IConsoleVerb verb;
			// Enables delete, paste and copy while the root is selected; delete is then handled by
			// RootNode_OnDelete.
			node.Snapin.ResultViewConsole.QueryConsoleVerb(out verb);
			verb.SetVerbState(MMC_CONSOLE_VERB.MMC_VERB_DELETE, MMC_BUTTON_STATE.ENABLED, 1);
			verb.SetVerbState(MMC_CONSOLE_VERB.MMC_VERB_PASTE, MMC_BUTTON_STATE.ENABLED, 1);
			verb.SetVerbState(MMC_CONSOLE_VERB.MMC_VERB_COPY, MMC_BUTTON_STATE.ENABLED, 1);
		}

		protected void RootNode_OnDelete(object sender, NodeEventArgs e)
		{
			BaseNode node = sender as BaseNode;
			node.Remove(false);
		}

		protected void RootNode_OnSetToolbar(object sender, NodeEventArgs args)
		{
			// The cast throws if the arguments are not SetToolbarArgs. A null toolbar is ignored,
			// otherwise the toolbar is attached on select and detached on deselect.
			SetToolbarArgs toolbarArgs = (SetToolbarArgs)args;
			if (toolbarArgs.Toolbar == null)
				return;

			if (toolbarArgs.bSelect)
				toolbarArgs.ControlBar.Attach(MMC_CONTROL_TYPE.TOOLBAR, toolbarArgs.Toolbar);
			else
				toolbarArgs.ControlBar.Detach(toolbarArgs.Toolbar);
		}

		protected void RootNode_OnToolbarCommand(object sender, NodeEventArgs args)
		{
			// The cast throws InvalidCastException if the event carries any other argument type.
			ToolbarCommandArgs toolbarArgs = (ToolbarCommandArgs)args;
			MessageBox.Show(String.Format("Toolbar button ¹ {0} pressed!", toolbarArgs.verb), "Node_OnToolbarCommandEvent");
		}
	}
	/// <summary>
	/// Each constructor picks the endpoint from configuration by name or from an explicit binding
	/// and address; each operation forwards unchanged over the channel opened by ClientBase.
	/// </summary>
	public class MessageAdministrationClient : ClientBase<IMessageAdministration>, IMessageAdministration
	{
		public MessageAdministrationClient()
		{
		}

		public MessageAdministrationClient(string endpointConfigurationName)
			: base(endpointConfigurationName)
		{
		}

		public MessageAdministrationClient(string endpointConfigurationName, string remoteAddress)
			: base(endpointConfigurationName, remoteAddress)
		{
		}

		public MessageAdministrationClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress)
			: base(endpointConfigurationName, remoteAddress)
		{
		}

		public MessageAdministrationClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress)
			: base(binding, remoteAddress)
		{
		}

		public void DeleteMessage(int messageId)
		{
			base.Channel.DeleteMessage(messageId);
		}

		/// <summary>
		/// Returns the list exactly as the service channel delivers it.
		/// </summary>
		public System.Collections.Generic.List<PersistedMessage> GetAllMessages()
		{
			return base.Channel.GetAllMessages();
		}

		public void PurgeMessages(string clientEndpoint)
		{
			base.Channel.PurgeMessages(clientEndpoint);
		}
	}
}
