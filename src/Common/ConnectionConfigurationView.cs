/*
 * Shows a BO in a property grid that edits the object in place, with an OK button that closes the
 * dialog with DialogResult.OK.
 */
using System.Windows.Forms;
namespace Common
{
	public class ConnectionConfigurationView : Form
	{
		public ConnectionConfigurationView(BO bo)
		{
			PropertyGrid grid = new PropertyGrid();
			Button ok = new Button();
			grid.Dock = DockStyle.Fill;
			grid.SelectedObject = bo;
			ok.Text = "OK";
			ok.Dock = DockStyle.Bottom;
			ok.DialogResult = DialogResult.OK;
			Controls.Add(grid);
			Controls.Add(ok);
			Text = "Connection Configuration";
		}
	}
}
