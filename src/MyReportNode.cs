/*
 * Lists every message the service holds as rows of this node's table, and reloads the whole list
 * each time the node is selected.
 */
using Ironring.Management.MMC;
using MinoTia.WSEventing.Notifications;
using Common;
namespace MMC.WSEventing.MessageAdministration
{
	public class MyReportNode : BaseNode
	{
		public MyReportNode(SnapinBase snapin)
			: base(snapin)
		{
			Table.Columns.Add("Id");
			Table.Columns.Add("ClientEndpoint");
			Table.Columns.Add("Text");
			OnSelectScopeEvent += new NodeNotificationHandler(ReportNode_OnSelect);
		}

		public void RefreshReportTable()
		{
			// Clearing first makes a reload replace the rows rather than add to them; if the call
			// below fails, the table is left empty.
			Table.Rows.Clear();
			foreach (PersistedMessage message in UtilMessages.Proxy.GetAllMessages())
				Table.Rows.Add(message.Id, message.ClientEndpoint, message.Text);
		}

		protected void ReportNode_OnSelect(object sender, NodeEventArgs args)
		{
			RefreshReportTable();
		}
	}
}
