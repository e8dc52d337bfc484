/*
 * Runs the snap-in against an in-process message service seeded with four messages, driving tree
 * selection and context-menu clicks the way the console would. All tests share the static proxy in
 * UtilMessages, so the connection test puts the port and STS settings back when it ends.
 */
using System.Windows.Forms;
using Common;
using MinoTia.WSEventing.Adapters;
using MMC.WSEventing.MessageAdministration;
using Xunit;

public class SnapinTests
{
	/// <summary>
	/// Ids follow line order: 1 and 2 for endpoint a, 3 for b and 4 for c.
	/// </summary>
	static object s_Service = MessageAdministrationService.Open(new[] { "a\t1", "a\t2", "b\t3", "c\t4" }, "http://localhost:8731/Messages");
	TestSnapin m_Snapin = new TestSnapin();

	public SnapinTests()
	{
		// Creating the handle lets the selection below raise AfterSelect, which fills the message
		// table.
		m_Snapin.CreateControl();
		m_Snapin.SelectedNode = m_Snapin.RootNode.Nodes[0];
	}

	[Fact]
	public void LoadsRootWithMessages()
	{
		TreeNode root = m_Snapin.RootNode, messages = root.Nodes[0];
		Assert.False(messages.ContextMenuStrip.Items[0].Enabled);
		m_Snapin.SelectedNode = root;
		Assert.Equal(3, m_Snapin.Verbs.Count);
		Assert.Equal("HM3 Message Administration (localhost:8731) Messages", root.Text + messages.Text);
		root.ContextMenuStrip.Items[0].PerformClick();
		Assert.Empty(m_Snapin.Nodes);
	}

	[Fact]
	public void ListsDeletesAndPurgesMessages()
	{
		MyReportNode messages = (MyReportNode)m_Snapin.SelectedNode;
		Assert.Equal(4, messages.Table.Rows.Count);
		UtilMessages.Proxy.DeleteMessage(3);
		UtilMessages.Proxy.PurgeMessages("a");
		messages.RefreshReportTable();
		// Delete removes id 3 and the purge removes ids 1 and 2, which leaves id 4; columns added
		// by name hold strings, so it reads back as "4".
		Assert.Equal("4", messages.Table.Rows[0][0]);
		Assert.Single(messages.Table.Rows);
	}

	[Fact]
	public void ConfiguresConnection()
	{
		// A forms timer ticks inside the modal dialog's message loop, so it can edit the BO and
		// press OK while the menu click below is blocked; Controls[0] and Controls[1] are the grid
		// and the button, in the order the view adds them.
		Timer dialog = new Timer();
		dialog.Tick += delegate
		{
			dialog.Stop();
			Form view = Application.OpenForms[0];
			BO bo = (BO)((PropertyGrid)view.Controls[0]).SelectedObject;
			bo.Port = "8733";
			bo.StsServer = "sts";
			((Button)view.Controls[1]).PerformClick();
		};
		dialog.Start();
		using (MessageAdministrationService.Open(new[] { "d\t5" }, "http://localhost:8733/Messages"))
		try
		{
			m_Snapin.RootNode.ContextMenuStrip.Items[1].PerformClick();
			Assert.Contains(":8733", m_Snapin.RootNode.Text);
			Assert.Contains("\"sts\"", System.IO.File.ReadAllText(UtilMessages.DllPath + "/MMCMessage.dll.config"));
			Assert.Equal("5", ((MyReportNode)m_Snapin.RootNode.Nodes[0]).Table.Rows[0][2]);
		}
		finally
		{
			// Restores what the other tests expect; the proxy has to be rebuilt because it keeps
			// the address of the service on port 8733.
			UtilMessages.ServiceEndpointPort = "8731";
			Util.SetConfigSTS(UtilMessages.STSServer = "localhost", "8732", UtilMessages.DllPath, "MMCMessage.dll");
			UtilMessages.RefreshProxy();
		}
	}
}
