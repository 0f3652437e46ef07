/*
 * NUnit tests that drive MainForm and its option, search and about forms through their real
 * controls. Controls are found by Name, menu items are clicked by their ampersand text, and the
 * tree is compared as a compact string. FormWith serializes entries to a temp file and opens it,
 * so each form starts from a loaded dump. The options test writes the application's actual
 * configuration file, and a new MainForm reads that file at construction.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using NUnit.Framework;

namespace BrainDump.Tests
{
	[TestFixture]
	public class MainFormTests
	{
		static T Find<T>(Control parent, string name) where T : Control
		{
			// Searches nested controls as well and takes the first match; a missing name throws on
			// the empty array.
			return (T)parent.Controls.Find(name, true)[0];
		}

		/// <summary>
		/// Texts must include the mnemonic ampersands, e.g. "&amp;Entry" and "&amp;Add Entry";
		/// every match is clicked and a wrong name silently clicks nothing.
		/// </summary>
		static void ClickMenu(MainForm form, string menu, string item)
		{
			foreach (MenuItem top in form.Menu.MenuItems) {
				foreach (MenuItem sub in top.MenuItems) {
					if (top.Text == menu && sub.Text == item) {
						sub.PerformClick();
					}
				}
			}
		}

		/// <summary>Node texts, children in brackets: "A (1)[B (0)],C (0)".</summary>
		static string Texts(TreeNodeCollection nodes)
		{
			string text = "";
			foreach (TreeNode node in nodes) {
				// The comma goes only between siblings, and childless nodes get no brackets,
				// giving "Work[Mail],Home".
				text += (text == "" ? "" : ",") + node.Text;
				if (node.Nodes.Count > 0) {
					text += "[" + Texts(node.Nodes) + "]";
				}
			}
			return text;
		}

		static BrainDumpEntry Entry(string caption, string notes, params BrainDumpEntry[] children)
		{
			BrainDumpEntry entry = new BrainDumpEntry(caption, new CDATA(notes));
			entry.Children.AddRange(children);
			return entry;
		}

		static string TempFile(string contents)
		{
			string path = Path.GetTempFileName();
			File.WriteAllText(path, contents);
			return path;
		}

		/// <summary>
		/// Reads the same file that OpenConfig maps, so the tests can check what SetConfigEntry
		/// wrote.
		/// </summary>
		static string ConfigFile()
		{
			return File.ReadAllText(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
		}

		/// <summary>A shown MainForm, as Main makes it, holding the entries opened from a file.</summary>
		static MainForm FormWith(params BrainDumpEntry[] entries)
		{
			BrainDump dump = new BrainDump();
			dump.Entries.AddRange(entries);
			string path = Path.GetTempFileName();
			using (StreamWriter writer = new StreamWriter(path)) {
				new XmlSerializer(typeof(BrainDump)).Serialize(writer, dump);
			}
			MainForm form = new MainForm();
			form.Show();
			// Forced off so node texts carry no counts, whatever an earlier test left in the
			// configuration file.
			form.showNodeCount = false;
			Assert.IsTrue(form.OpenBrainDump(path));
			return form;
		}

		[Test]
		public void TreeShowsNodeCountsOnlyWhenAsked()
		{
			MainForm form = FormWith(Entry("Work", "", Entry("Mail", "")), Entry("Home", ""));
			TreeView tree = Find<TreeView>(form, "treeView");
			// The argument overrides the field for this one rebuild.
			form.LoadBrainDumpToTree(true);
			Assert.AreEqual("Work (1)[Mail (0)],Home (0)", Texts(tree.Nodes));
			form.LoadBrainDumpToTree(false);
			Assert.AreEqual("Work[Mail],Home", Texts(tree.Nodes));
			form.Close();
		}

		[Test]
		public void EntriesAreAddedEditedAndDeleted()
		{
			MainForm form = new MainForm();
			form.Show();
			form.showNodeCount = false;
			TreeView tree = Find<TreeView>(form, "treeView");
			ClickMenu(form, "&Entry", "&Add Entry");
			ClickMenu(form, "&Entry", "&Add Entry");
			// After two adds, both top-level nodes are "New Entry"; selecting the first makes it
			// the parent, and AddEntry then selects the new child, so the box edits below go to
			// the child.
			tree.SelectedNode = tree.Nodes[0];
			ClickMenu(form, "&Entry", "Add &Child Entry");
			BrainDumpEntry child = (BrainDumpEntry)tree.SelectedNode.Tag;
			Assert.AreNotEqual(DateTime.MinValue, child.Created);
			Find<TextBox>(form, "txtCaption").Text = "Idea";
			Find<TextBox>(form, "txtNotes").Text = "some notes";
			tree.SelectedNode = tree.Nodes[1];
			ClickMenu(form, "&Entry", "&Delete Entry");
			Assert.AreEqual("New Entry[Idea]", Texts(tree.Nodes));
			BrainDumpEntry parent = (BrainDumpEntry)tree.Nodes[0].Tag;
			// The parent's ParentCollection is the top-level list, which is down to one entry
			// after the delete.
			Assert.AreEqual(1, parent.ParentCollection.Count);
			Assert.AreSame(child, parent.Children[0]);
			Assert.AreEqual("some notes", child.Notes.Value);
			Assert.IsTrue(parent.AutoExpand);
			Assert.IsTrue(tree.Nodes[0].IsExpanded);

			// Nothing is selected after a delete: Add Child Entry and Delete Entry do nothing.
			ClickMenu(form, "&Entry", "Add &Child Entry");
			ClickMenu(form, "&Entry", "&Delete Entry");
			Assert.AreEqual("New Entry[Idea]", Texts(tree.Nodes));

			// Showing an entry in the boxes is not a change.
			child.LastChanged = new DateTime(2000, 1, 1);
			// Selecting raises AfterSelect, which fills the boxes under the fillingBoxes guard.
			tree.SelectedNode = tree.Nodes[0].Nodes[0];
			Assert.AreEqual("Idea", Find<TextBox>(form, "txtCaption").Text);
			Assert.AreEqual(new DateTime(2000, 1, 1), child.LastChanged);
			form.Close();
		}

		[Test]
		public void SavedBrainDumpOpensAgain()
		{
			// After a save and reopen, the markup survives unescaped inside CDATA while the
			// leading spaces and trailing newline do not.
			BrainDumpEntry child = Entry("Mail", "  <b>a & b</b>\n");
			MainForm form = FormWith(Entry("Work", "x", child), Entry("Home", ""));
			// Expanding sets AutoExpand through AfterExpand, so the saved file keeps the node
			// open.
			Find<TreeView>(form, "treeView").Nodes[0].Expand();
			string path = Path.GetTempFileName();
			form.SaveBrainDump(path);
			StringAssert.Contains("<![CDATA[<b>a & b</b>]]>", File.ReadAllText(path));
			ClickMenu(form, "&File", "&New");
			TreeView tree = Find<TreeView>(form, "treeView");
			Assert.AreEqual(0, tree.Nodes.Count);

			Assert.IsTrue(form.OpenBrainDump(path));
			Assert.AreEqual("Work[Mail],Home", Texts(tree.Nodes));
			BrainDumpEntry work = (BrainDumpEntry)tree.Nodes[0].Tag;
			Assert.IsTrue(work.AutoExpand);
			Assert.IsTrue(tree.Nodes[0].IsExpanded);
			Assert.AreEqual("<b>a & b</b>", work.Children[0].Notes.Value);
			// Deserialization links each child back to its parent's Children collection.
			Assert.AreSame(work.Children, work.Children[0].ParentCollection);

			// An entry without notes in the file saves with empty notes.
			Assert.IsTrue(form.OpenBrainDump(TempFile("<BrainDump><Entries><BrainDumpEntry><Caption>Old</Caption></BrainDumpEntry></Entries></BrainDump>")));
			form.SaveBrainDump(path);
			Assert.IsTrue(form.OpenBrainDump(path));
			Assert.AreEqual("", ((BrainDumpEntry)tree.Nodes[0].Tag).Notes.Value);
			form.Close();
		}

		[Test]
		public void FileThatIsNotABrainDumpKeepsTheCurrentOne()
		{
			MainForm form = FormWith(Entry("Work", ""));
			// A wrong root element and non-XML text both return false.
			Assert.IsFalse(form.OpenBrainDump(TempFile("<other><x/></other>")));
			Assert.IsFalse(form.OpenBrainDump(TempFile("not xml")));
			Assert.AreEqual("Work", Texts(Find<TreeView>(form, "treeView").Nodes));
			form.Close();
		}

		[Test]
		public void OptionsOkAndApplyKeepTheChoice()
		{
			MainForm form = FormWith(Entry("Work", "", Entry("Mail", "")));
			TreeView tree = Find<TreeView>(form, "treeView");
			OptionForm options = new OptionForm(form);
			options.Show();
			Find<CheckBox>(options, "nodeCounts").Checked = true;
			// OK hides the dialog, while Apply below keeps it open; both update the form, rebuild
			// its tree and write the configuration.
			Find<Button>(options, "btnOK").PerformClick();
			Assert.IsFalse(options.Visible);
			Assert.IsTrue(form.showNodeCount);
			Assert.AreEqual("Work (1)", tree.Nodes[0].Text);
			StringAssert.Contains("\"ShowNodeCounts\" value=\"true\"", ConfigFile());
			// A fresh form reads the value just saved.
			Assert.IsTrue(new MainForm().showNodeCount);

			options = new OptionForm(form);
			options.Show();
			CheckBox nodeCounts = Find<CheckBox>(options, "nodeCounts");
			Assert.IsTrue(nodeCounts.Checked);
			nodeCounts.Checked = false;
			Find<Button>(options, "btnApply").PerformClick();
			Assert.IsTrue(options.Visible);
			Assert.IsFalse(form.showNodeCount);
			Assert.AreEqual("Work", tree.Nodes[0].Text);
			StringAssert.Contains("\"ShowNodeCounts\" value=\"false\"", ConfigFile());
			Assert.IsFalse(new MainForm().showNodeCount);
			options.Close();
			form.Close();
		}

		[Test]
		public void SearchFindsCaptionsOrNotesWithAllOrAnyWords()
		{
			MainForm form = FormWith(
				Entry("Shopping list", "milk and bread", Entry("Milk list", "milk from the corner SHOP")),
				Entry("Buy milk", "call Bob"));
			TreeView tree = Find<TreeView>(form, "treeView");
			SearchForm search = new SearchForm(form);
			search.Show();
			TextBox terms = Find<TextBox>(search, "txtSearchTerms");
			Button btnSearch = Find<Button>(search, "btnSearch");

			// Caption search in any-word mode matches "Shopping list" (list), "Milk list" (both
			// words) and "Buy milk" (milk). All-word mode keeps only "Milk list".
			terms.Text = "MILK list";
			btnSearch.PerformClick();
			Assert.AreEqual("Shopping list,Milk list,Buy milk", Texts(tree.Nodes));
			Find<RadioButton>(search, "radioAll").Checked = true;
			btnSearch.PerformClick();
			Assert.AreEqual("Milk list", Texts(tree.Nodes));

			// Index 1 searches notes: "milk from the corner SHOP" holds both words, "milk and
			// bread" holds only milk, and "call Bob" holds neither.
			Find<ComboBox>(search, "searchType").SelectedIndex = 1;
			terms.Text = "shop milk";
			btnSearch.PerformClick();
			Assert.AreEqual("Milk list", Texts(tree.Nodes));
			Find<RadioButton>(search, "radioAny").Checked = true;
			btnSearch.PerformClick();
			Assert.AreEqual("Shopping list,Milk list", Texts(tree.Nodes));

			// Clearing restores the full nested tree.
			Find<Button>(search, "btnClearSearch").PerformClick();
			Assert.AreEqual("Shopping list[Milk list],Buy milk", Texts(tree.Nodes));
			search.Close();
			form.Close();
		}

		[Test]
		public void AboutShowsTheAssemblyVersion()
		{
			AboutForm about = new AboutForm();
			Assert.AreEqual("1.0.0", Find<Label>(about, "lblVersion").Text);
			about.Close();
		}
	}
}
