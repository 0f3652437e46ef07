/*
 * Runs a single-window note tree in which each tree node wraps a BrainDumpEntry held in its Tag.
 * The caption and notes boxes edit whichever entry is selected. Every structural change (new,
 * open, add or delete) rebuilds the tree from brainDump, and search rebuilds it as a flat list of
 * matches. Whole dumps are read and written with XmlSerializer. The node-count option is read from
 * the exe configuration file at startup, and SetConfigEntry writes it back. The fillingBoxes flag
 * separates text the code puts in the boxes from the user's own edits.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace BrainDump
{
	public class MainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem menuFile;
		private System.Windows.Forms.MenuItem menuNew;
		private System.Windows.Forms.MenuItem menuOpen;
		private System.Windows.Forms.MenuItem menuSave;
		private System.Windows.Forms.MenuItem menuSaveAs;
		private System.Windows.Forms.MenuItem menuExit;
		private System.Windows.Forms.MenuItem menuEntry;
		private System.Windows.Forms.MenuItem menuAddEntry;
		private System.Windows.Forms.MenuItem menuAddChildEntry;
		private System.Windows.Forms.MenuItem menuDeleteEntry;
		private System.Windows.Forms.MenuItem menuTools;
		private System.Windows.Forms.MenuItem menuSearch;
		private System.Windows.Forms.MenuItem menuOptions;
		private System.Windows.Forms.MenuItem menuHelp;
		private System.Windows.Forms.MenuItem menuAbout;
		private System.Windows.Forms.TreeView treeView;
		private System.Windows.Forms.TextBox txtCaption;
		private System.Windows.Forms.TextBox txtNotes;
		private const string FileFilter = "BrainDump files (*.xml)|*.xml|All files (*.*)|*.*";
		/// <summary>
		/// The dump being edited; File &gt; New and a successful open replace it outright, so tree
		/// node Tags must never outlive a reload.
		/// </summary>
		private BrainDump brainDump;
		/// <summary>
		/// True only while FillBoxes writes the boxes, so the TextChanged handlers leave the entry
		/// and its LastChanged untouched.
		/// </summary>
		private bool fillingBoxes;
		public bool showNodeCount;
		
		[STAThread]
		public static void Main(string[] args)
		{
			Application.Run(new MainForm());
		}
		
		public MainForm()
		{
			InitializeComponent();
			this.brainDump = new BrainDump();
			// Only the exact lowercase string "true" turns counts on; "True" or any other value
			// leaves them off.
			this.showNodeCount = OpenConfig().AppSettings.Settings["ShowNodeCounts"].Value == "true";
			this.LoadBrainDumpToTree(this.showNodeCount);
		}
		
		#region InitializeComponent
		private void InitializeComponent()
		{
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuFile = new System.Windows.Forms.MenuItem();
			this.menuNew = new System.Windows.Forms.MenuItem();
			this.menuOpen = new System.Windows.Forms.MenuItem();
			this.menuSave = new System.Windows.Forms.MenuItem();
			this.menuSaveAs = new System.Windows.Forms.MenuItem();
			this.menuExit = new System.Windows.Forms.MenuItem();
			this.menuEntry = new System.Windows.Forms.MenuItem();
			this.menuAddEntry = new System.Windows.Forms.MenuItem();
			this.menuAddChildEntry = new System.Windows.Forms.MenuItem();
			this.menuDeleteEntry = new System.Windows.Forms.MenuItem();
			this.menuTools = new System.Windows.Forms.MenuItem();
			this.menuSearch = new System.Windows.Forms.MenuItem();
			this.menuOptions = new System.Windows.Forms.MenuItem();
			this.menuHelp = new System.Windows.Forms.MenuItem();
			this.menuAbout = new System.Windows.Forms.MenuItem();
			this.treeView = new System.Windows.Forms.TreeView();
			this.txtCaption = new System.Windows.Forms.TextBox();
			this.txtNotes = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
									this.menuFile,
									this.menuEntry,
									this.menuTools,
									this.menuHelp});
			this.menuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
									this.menuNew,
									this.menuOpen,
									this.menuSave,
									this.menuSaveAs,
									this.menuExit});
			this.menuFile.Text = "&File";
			this.menuNew.Text = "&New";
			this.menuNew.Click += new System.EventHandler(this.MenuNewClick);
			this.menuOpen.Text = "&Open...";
			this.menuOpen.Click += new System.EventHandler(this.MenuOpenClick);
			this.menuSave.Text = "&Save";
			this.menuSave.Click += new System.EventHandler(this.MenuSaveClick);
			this.menuSaveAs.Text = "Save &As...";
			this.menuSaveAs.Click += new System.EventHandler(this.MenuSaveAsClick);
			this.menuExit.Text = "E&xit";
			this.menuExit.Click += new System.EventHandler(this.MenuExitClick);
			this.menuEntry.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
									this.menuAddEntry,
									this.menuAddChildEntry,
									this.menuDeleteEntry});
			this.menuEntry.Text = "&Entry";
			this.menuAddEntry.Text = "&Add Entry";
			this.menuAddEntry.Click += new System.EventHandler(this.MenuAddEntryClick);
			this.menuAddChildEntry.Text = "Add &Child Entry";
			this.menuAddChildEntry.Click += new System.EventHandler(this.MenuAddChildEntryClick);
			this.menuDeleteEntry.Text = "&Delete Entry";
			this.menuDeleteEntry.Click += new System.EventHandler(this.MenuDeleteEntryClick);
			this.menuTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
									this.menuSearch,
									this.menuOptions});
			this.menuTools.Text = "&Tools";
			this.menuSearch.Text = "&Search...";
			this.menuSearch.Click += new System.EventHandler(this.MenuSearchClick);
			this.menuOptions.Text = "&Options...";
			this.menuOptions.Click += new System.EventHandler(this.MenuOptionsClick);
			this.menuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
									this.menuAbout});
			this.menuHelp.Text = "&Help";
			this.menuAbout.Text = "&About...";
			this.menuAbout.Click += new System.EventHandler(this.MenuAboutClick);
			this.treeView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
			this.treeView.HideSelection = false;
			this.treeView.Location = new System.Drawing.Point(8, 8);
			this.treeView.Name = "treeView";
			this.treeView.Size = new System.Drawing.Size(232, 400);
			this.treeView.TabIndex = 0;
			this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TreeViewAfterSelect);
			this.treeView.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.TreeViewAfterExpand);
			this.treeView.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.TreeViewAfterCollapse);
			this.txtCaption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtCaption.Location = new System.Drawing.Point(248, 8);
			this.txtCaption.Name = "txtCaption";
			this.txtCaption.Size = new System.Drawing.Size(384, 20);
			this.txtCaption.TabIndex = 1;
			this.txtCaption.Text = "";
			this.txtCaption.TextChanged += new System.EventHandler(this.TxtCaptionTextChanged);
			this.txtNotes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtNotes.Location = new System.Drawing.Point(248, 36);
			this.txtNotes.Multiline = true;
			this.txtNotes.Name = "txtNotes";
			this.txtNotes.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtNotes.Size = new System.Drawing.Size(384, 372);
			this.txtNotes.TabIndex = 2;
			this.txtNotes.Text = "";
			this.txtNotes.TextChanged += new System.EventHandler(this.TxtNotesTextChanged);
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(640, 416);
			this.Controls.Add(this.txtNotes);
			this.Controls.Add(this.txtCaption);
			this.Controls.Add(this.treeView);
			this.Menu = this.mainMenu;
			this.Name = "MainForm";
			this.Text = "BrainDump";
			this.ResumeLayout(false);
		}
		#endregion
		
		/// <summary>
		/// Rebuilds the whole tree from the current brain dump, expanding the nodes whose entries
		/// have AutoExpand.
		/// </summary>
		public void LoadBrainDumpToTree(bool showNodeCount)
		{
			// Clearing also blanks the boxes; without it text from an entry no longer in the tree
			// would stay visible.
			this.ClearTree();
			this.AddNodes(this.treeView.Nodes, this.brainDump.Entries, showNodeCount);
		}
		
		/// <summary>
		/// Lists every entry, at any depth, whose caption (or notes) holds all (or any) of the
		/// words, ignoring case, as top-level nodes.
		/// </summary>
		public void LoadResultsToTree(string searchText, bool searchNotes, bool matchAll)
		{
			this.ClearTree();
			// Lower-casing both the words and the searched text makes matching case-insensitive,
			// e.g. "MILK list" becomes ["milk", "list"]. An all-space search gives no words, so
			// nothing matches and the tree stays empty.
			string[] words = searchText.ToLower().Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries);
			this.AddResults(this.brainDump.Entries, words, searchNotes, matchAll);
		}
		
		/// <summary>
		/// Stores the value in the program's configuration file, so that it lasts to the next start.
		/// </summary>
		public void SetConfigEntry(string key, string value)
		{
			Configuration config = OpenConfig();
			// Removing first lets Add work whether or not the key is already present.
			config.AppSettings.Settings.Remove(key);
			config.AppSettings.Settings.Add(key, value);
			config.Save(ConfigurationSaveMode.Modified);
		}
		
		/// <summary>
		/// Reads the configuration file afresh: Mono's ConfigurationManager.AppSettings keeps the
		/// values it read first, even after RefreshSection.
		/// </summary>
		private static Configuration OpenConfig()
		{
			ExeConfigurationFileMap map = new ExeConfigurationFileMap();
			map.ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
			return ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
		}
		
		public void SaveBrainDump(string fileName)
		{
			// Set before writing, so a later plain Save reuses this path.
			this.brainDump.FileName = fileName;
			XmlSerializer serializer = new XmlSerializer(typeof(BrainDump));
			using (StreamWriter writer = new StreamWriter(fileName)) {
				serializer.Serialize(writer, this.brainDump);
			}
		}
		
		/// <summary>
		/// Returns false, keeping the current brain dump, when the file is not a brain dump.
		/// </summary>
		public bool OpenBrainDump(string fileName)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(BrainDump));
			// Deserialize assigns the field only on success, so on failure the previous dump and
			// tree stay as they were. Only InvalidOperationException is caught, which
			// XmlSerializer raises for malformed XML or an unexpected root element; a missing file
			// still throws.
			try {
				using (StreamReader reader = new StreamReader(fileName)) {
					this.brainDump = (BrainDump)serializer.Deserialize(reader);
				}
			} catch (InvalidOperationException) {
				return false;
			}
			this.brainDump.FileName = fileName;
			this.LoadBrainDumpToTree(this.showNodeCount);
			return true;
		}
		
		private void ClearTree()
		{
			this.treeView.Nodes.Clear();
			this.FillBoxes("", "");
		}
		
		/// <summary>
		/// Shows text in the caption and notes boxes without it counting as a change.
		/// </summary>
		private void FillBoxes(string caption, string notes)
		{
			this.fillingBoxes = true;
			this.txtCaption.Text = caption;
			this.txtNotes.Text = notes;
			this.fillingBoxes = false;
		}
		
		private void AddNodes(TreeNodeCollection nodes, BrainDumpEntryCollection entries, bool showNodeCount)
		{
			foreach (BrainDumpEntry entry in entries) {
				TreeNode node = this.AddNode(nodes, entry, showNodeCount);
				// Children are added before Expand so the node has something to open; expanding
				// raises AfterExpand, which sets AutoExpand to the value it already has.
				this.AddNodes(node.Nodes, entry.Children, showNodeCount);
				if (entry.AutoExpand) {
					node.Expand();
				}
			}
		}
		
		/// <summary>
		/// Walks the tree depth-first and adds each match as a flat top-level node, parent before
		/// its descendants. A hit is a substring, so "shop" matches "shopping". For words ["milk",
		/// "list"], the caption "shopping list" counts 1: it is added in any-word mode, but
		/// all-word mode needs 2.
		/// </summary>
		private void AddResults(BrainDumpEntryCollection entries, string[] words, bool searchNotes, bool matchAll)
		{
			foreach (BrainDumpEntry entry in entries) {
				string text = (searchNotes ? entry.Notes.Value : entry.Caption).ToLower();
				int found = 0;
				foreach (string word in words) {
					if (text.IndexOf(word) >= 0) {
						found++;
					}
				}
				if (found > 0 && (!matchAll || found == words.Length)) {
					// Matches get no child nodes here, but NodeText still counts the entry's real
					// children.
					this.AddNode(this.treeView.Nodes, entry, this.showNodeCount);
				}
				this.AddResults(entry.Children, words, searchNotes, matchAll);
			}
		}
		
		private TreeNode AddNode(TreeNodeCollection nodes, BrainDumpEntry entry, bool showNodeCount)
		{
			TreeNode node = new TreeNode(NodeText(entry, showNodeCount));
			node.Tag = entry;
			nodes.Add(node);
			return node;
		}
		
		private static string NodeText(BrainDumpEntry entry, bool showNodeCount)
		{
			if (showNodeCount) {
				// Counts direct children only: "Work" holding one child that has its own children
				// shows "Work (1)".
				return entry.Caption + " (" + entry.Children.Count + ")";
			}
			return entry.Caption;
		}
		
		/// <summary>
		/// Depth-first search by reference on Tag; returns null when no node wraps the entry.
		/// </summary>
		private TreeNode FindNode(TreeNodeCollection nodes, BrainDumpEntry entry)
		{
			foreach (TreeNode node in nodes) {
				if (node.Tag == entry) {
					return node;
				}
				TreeNode found = this.FindNode(node.Nodes, entry);
				if (found != null) {
					return found;
				}
			}
			return null;
		}
		
		private void AddEntry(BrainDumpEntryCollection entries)
		{
			BrainDumpEntry entry = new BrainDumpEntry("New Entry", new CDATA(""));
			entry.Created = DateTime.Now;
			entry.LastChanged = entry.Created;
			entries.Add(entry);
			// The rebuild places the new entry; FindNode then selects it, which raises AfterSelect
			// and fills the boxes with "New Entry". Focus plus SelectAll lets typing replace that
			// caption at once.
			this.LoadBrainDumpToTree(this.showNodeCount);
			this.treeView.SelectedNode = this.FindNode(this.treeView.Nodes, entry);
			this.txtCaption.Focus();
			this.txtCaption.SelectAll();
		}
		
		/// <summary>
		/// Null when nothing is selected, which is the case after every rebuild until the user
		/// picks a node.
		/// </summary>
		private BrainDumpEntry SelectedEntry
		{
			get {
				if (this.treeView.SelectedNode == null) {
					return null;
				}
				return (BrainDumpEntry)this.treeView.SelectedNode.Tag;
			}
		}
		
		void MenuNewClick(object sender, System.EventArgs e)
		{
			this.brainDump = new BrainDump();
			this.LoadBrainDumpToTree(this.showNodeCount);
		}
		
		void MenuOpenClick(object sender, System.EventArgs e)
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Filter = FileFilter;
			if (dialog.ShowDialog() == DialogResult.OK && !this.OpenBrainDump(dialog.FileName)) {
				MessageBox.Show("Could not open " + dialog.FileName + ": it is not a brain dump.", "BrainDump");
			}
		}
		
		void MenuSaveClick(object sender, System.EventArgs e)
		{
			// With no stored file name, Save behaves as Save As; cancelling that dialog saves
			// nothing.
			if (this.brainDump.FileName == null) {
				this.MenuSaveAsClick(sender, e);
			} else {
				this.SaveBrainDump(this.brainDump.FileName);
			}
		}
		
		void MenuSaveAsClick(object sender, System.EventArgs e)
		{
			SaveFileDialog dialog = new SaveFileDialog();
			dialog.Filter = FileFilter;
			if (dialog.ShowDialog() == DialogResult.OK) {
				this.SaveBrainDump(dialog.FileName);
			}
		}
		
		void MenuExitClick(object sender, System.EventArgs e)
		{
			this.Close();
		}
		
		void MenuAddEntryClick(object sender, System.EventArgs e)
		{
			this.AddEntry(this.brainDump.Entries);
		}
		
		void MenuAddChildEntryClick(object sender, System.EventArgs e)
		{
			BrainDumpEntry parent = this.SelectedEntry;
			if (parent != null) {
				// Set before AddEntry so the rebuild expands the parent and the new child is
				// visible and selectable.
				parent.AutoExpand = true;
				this.AddEntry(parent.Children);
			}
		}
		
		void MenuDeleteEntryClick(object sender, System.EventArgs e)
		{
			BrainDumpEntry entry = this.SelectedEntry;
			if (entry != null) {
				// The entry removes itself from whichever collection holds it. This works from
				// search results too, and the rebuild then returns to the full tree.
				entry.ParentCollection.Remove(entry);
				this.LoadBrainDumpToTree(this.showNodeCount);
			}
		}
		
		void MenuSearchClick(object sender, System.EventArgs e)
		{
			// Modeless, so searches can repeat while the main form stays usable.
			new SearchForm(this).Show();
		}
		
		void MenuOptionsClick(object sender, System.EventArgs e)
		{
			new OptionForm(this).ShowDialog();
		}
		
		void MenuAboutClick(object sender, System.EventArgs e)
		{
			new AboutForm().ShowDialog();
		}
		
		void TreeViewAfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			BrainDumpEntry entry = (BrainDumpEntry)e.Node.Tag;
			this.FillBoxes(entry.Caption, entry.Notes.Value);
		}
		
		void TreeViewAfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			((BrainDumpEntry)e.Node.Tag).AutoExpand = true;
		}
		
		void TreeViewAfterCollapse(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			((BrainDumpEntry)e.Node.Tag).AutoExpand = false;
		}
		
		void TxtCaptionTextChanged(object sender, System.EventArgs e)
		{
			BrainDumpEntry entry = this.SelectedEntry;
			if (entry != null && !this.fillingBoxes) {
				entry.Caption = this.txtCaption.Text;
				entry.LastChanged = DateTime.Now;
				// Changing the node text in place keeps the selection, which a full rebuild would
				// drop.
				this.treeView.SelectedNode.Text = NodeText(entry, this.showNodeCount);
			}
		}
		
		void TxtNotesTextChanged(object sender, System.EventArgs e)
		{
			BrainDumpEntry entry = this.SelectedEntry;
			if (entry != null && !this.fillingBoxes) {
				entry.Notes.Value = this.txtNotes.Text;
				entry.LastChanged = DateTime.Now;
			}
		}
	}
}
