// Stand-in for the management console and its snap-in library.
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Ironring.Management.MMC
{
	public delegate void NodeNotificationHandler(object sender, NodeEventArgs args);
	public delegate void MenuCommandHandler(object sender, BaseNode arg);
	public enum MMC_CONSOLE_VERB { MMC_VERB_DELETE, MMC_VERB_PASTE, MMC_VERB_COPY }
	public enum MMC_BUTTON_STATE { ENABLED }
	public enum MMC_CONTROL_TYPE { TOOLBAR }
	public class NodeEventArgs : EventArgs { }
	public class SetToolbarArgs : NodeEventArgs { public object Toolbar; public bool bSelect; public ControlBar ControlBar; }
	public class ToolbarCommandArgs : NodeEventArgs { public int verb; }
	public interface ControlBar { void Attach(MMC_CONTROL_TYPE type, object control); void Detach(object control); }
	public interface IConsoleVerb { void SetVerbState(MMC_CONSOLE_VERB verb, MMC_BUTTON_STATE state, int on); }
	public class ImageList : List<string> { }
	public class SnapinInAttribute : Attribute { public SnapinInAttribute(string name, string vendor, string version) { } }

	public class MenuItem : ToolStripMenuItem
	{
		/// <summary>
		/// The statusText argument is ignored here, unlike the console, which shows it in the
		/// status bar while the item is highlighted.
		/// </summary>
		public MenuItem(string name, string statusText, MenuCommandHandler handler)
			: base(name)
		{
			Click += delegate { handler(this, (BaseNode)Tag); };
		}
	}

	public class SnapinBase : TreeView, IConsoleVerb
	{
		public List<MMC_CONSOLE_VERB> Verbs = new List<MMC_CONSOLE_VERB>();
		BaseNode m_RootNode;
		public SnapinBase ResultViewConsole { get { return this; } }
		public BaseNode RootNode { get { return m_RootNode; } set { Nodes.Add(m_RootNode = value); } }

		static SnapinBase()
		{
			// Mono's WCF client can deadlock on this context.
			WindowsFormsSynchronizationContext.AutoInstall = false;
		}

		public void AddImage(string name)
		{
			new System.Drawing.Icon(GetType().Assembly.GetManifestResourceStream(name));
		}

		public void QueryConsoleVerb(out IConsoleVerb verb) { verb = this; }

		public void SetVerbState(MMC_CONSOLE_VERB verb, MMC_BUTTON_STATE state, int on)
		{
			Verbs.Remove(verb);
			if (on != 0)
				Verbs.Add(verb);
		}

		protected override void OnAfterSelect(TreeViewEventArgs e)
		{
			BaseNode node = (BaseNode)e.Node;
			Verbs.Clear();
			if (node.OnSelectScopeEvent != null)
				node.OnSelectScopeEvent(node, null);
			node.ContextMenuStrip.Items[0].Enabled = Verbs.Contains(MMC_CONSOLE_VERB.MMC_VERB_DELETE);
			base.OnAfterSelect(e);
		}

		static void Main(string[] args)
		{
			SnapinBase snapin = (SnapinBase)Activator.CreateInstance(Array.Find(System.Reflection.Assembly.LoadFrom(args[0]).GetTypes(), type => type.IsDefined(typeof(System.Runtime.InteropServices.ProgIdAttribute), false)));
			DataGridView grid = new DataGridView();
			Form form = new Form();
			snapin.AfterSelect += delegate { grid.DataSource = ((BaseNode)snapin.SelectedNode).Table; };
			snapin.Dock = DockStyle.Top;
			snapin.ExpandAll();
			form.Width = 600;
			grid.Dock = DockStyle.Fill;
			grid.AllowUserToAddRows = false;
			form.Controls.Add(grid);
			form.Controls.Add(snapin);
			Application.Run(form);
		}
	}

	public class BaseNode : TreeNode
	{
		public static ImageList DefaultResultPaneImages;
		public bool Pasteable;
		public SnapinBase Snapin;
		public DataTable Table = new DataTable();
		public NodeNotificationHandler OnSelectScopeEvent, OnDeleteEvent;

		public BaseNode(SnapinBase snapin)
		{
			Snapin = snapin;
			ContextMenuStrip = new ContextMenuStrip();
			ContextMenuStrip.Items.Add("Delete", null, delegate { OnDeleteEvent(this, null); }).Enabled = false;
		}

		public string DisplayName { get { return Text; } set { Text = value; } }
		public TreeNodeCollection Children { get { return Nodes; } }
		public void AddChild(BaseNode node) { Nodes.Add(node); }
		public void UpdateThisNode(string displayName, object images) { Text = displayName; }
		public void Remove(bool confirm) { Remove(); }

		public void AddTaskMenuItem(MenuItem item)
		{
			item.Tag = this;
			ContextMenuStrip.Items.Add(item);
		}
	}
}
