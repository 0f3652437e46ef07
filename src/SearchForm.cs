/*
 * Search dialog that hands its inputs to the MainForm given at construction. Search calls
 * LoadResultsToTree with the terms, whether Notes is chosen and whether Match All is checked.
 * Clear Search empties the terms and reloads the full tree with the current node-count setting.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BrainDump
{
	public class SearchForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.RadioButton radioAll;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnClearSearch;
		private System.Windows.Forms.Label lblSearchTerms;
		private System.Windows.Forms.GroupBox searchGroup;
		private System.Windows.Forms.Label lblSearchType;
		private System.Windows.Forms.TextBox txtSearchTerms;
		private System.Windows.Forms.RadioButton radioAny;
		private System.Windows.Forms.ComboBox searchType;
		private System.Windows.Forms.Button btnSearch;
		private MainForm mainForm;
		
		public SearchForm(MainForm mainForm)
		{
			InitializeComponent();
			this.mainForm = mainForm;
			// Preselects Node Captions at index 0, and Search treats any index other than 1 as a
			// caption search.
			this.searchType.SelectedIndex = 0;
		}
		
		#region InitializeComponent
		private void InitializeComponent()
		{
			this.btnSearch = new System.Windows.Forms.Button();
			this.searchType = new System.Windows.Forms.ComboBox();
			this.radioAny = new System.Windows.Forms.RadioButton();
			this.txtSearchTerms = new System.Windows.Forms.TextBox();
			this.lblSearchType = new System.Windows.Forms.Label();
			this.searchGroup = new System.Windows.Forms.GroupBox();
			this.lblSearchTerms = new System.Windows.Forms.Label();
			this.btnClearSearch = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.radioAll = new System.Windows.Forms.RadioButton();
			this.searchGroup.SuspendLayout();
			this.SuspendLayout();
			this.btnSearch.Location = new System.Drawing.Point(504, 88);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.TabIndex = 0;
			this.btnSearch.Text = "Search";
			this.btnSearch.Click += new System.EventHandler(this.BtnSearchClick);
			this.searchType.Items.AddRange(new object[] {
									"Node Captions",
									"Notes"});
			this.searchType.Location = new System.Drawing.Point(128, 24);
			this.searchType.Name = "searchType";
			this.searchType.Size = new System.Drawing.Size(152, 21);
			this.searchType.TabIndex = 1;
			this.radioAny.Location = new System.Drawing.Point(432, 24);
			this.radioAny.Name = "radioAny";
			this.radioAny.TabIndex = 6;
			this.radioAny.Text = "Match Any";
			this.txtSearchTerms.Location = new System.Drawing.Point(128, 56);
			this.txtSearchTerms.Name = "txtSearchTerms";
			this.txtSearchTerms.Size = new System.Drawing.Size(448, 20);
			this.txtSearchTerms.TabIndex = 3;
			this.txtSearchTerms.Text = "";
			this.lblSearchType.Location = new System.Drawing.Point(8, 24);
			this.lblSearchType.Name = "lblSearchType";
			this.lblSearchType.Size = new System.Drawing.Size(104, 23);
			this.lblSearchType.TabIndex = 2;
			this.lblSearchType.Text = "Search What";
			this.searchGroup.Controls.Add(this.btnClearSearch);
			this.searchGroup.Controls.Add(this.btnClose);
			this.searchGroup.Controls.Add(this.radioAny);
			this.searchGroup.Controls.Add(this.radioAll);
			this.searchGroup.Controls.Add(this.lblSearchTerms);
			this.searchGroup.Controls.Add(this.txtSearchTerms);
			this.searchGroup.Controls.Add(this.lblSearchType);
			this.searchGroup.Controls.Add(this.searchType);
			this.searchGroup.Controls.Add(this.btnSearch);
			this.searchGroup.Location = new System.Drawing.Point(0, 0);
			this.searchGroup.Name = "searchGroup";
			this.searchGroup.Size = new System.Drawing.Size(592, 120);
			this.searchGroup.TabIndex = 0;
			this.searchGroup.TabStop = false;
			this.searchGroup.Text = "BrainDump Search";
			this.lblSearchTerms.Location = new System.Drawing.Point(8, 56);
			this.lblSearchTerms.Name = "lblSearchTerms";
			this.lblSearchTerms.TabIndex = 4;
			this.lblSearchTerms.Text = "Search For";
			this.btnClearSearch.Location = new System.Drawing.Point(312, 88);
			this.btnClearSearch.Name = "btnClearSearch";
			this.btnClearSearch.Size = new System.Drawing.Size(88, 23);
			this.btnClearSearch.TabIndex = 8;
			this.btnClearSearch.Text = "Clear Search";
			this.btnClearSearch.Click += new System.EventHandler(this.BtnClearSearchClick);
			this.btnClose.Location = new System.Drawing.Point(416, 88);
			this.btnClose.Name = "btnClose";
			this.btnClose.TabIndex = 7;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.BtnCloseClick);
			this.radioAll.Location = new System.Drawing.Point(320, 24);
			this.radioAll.Name = "radioAll";
			this.radioAll.TabIndex = 5;
			this.radioAll.Text = "Match All";
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(592, 125);
			this.Controls.Add(this.searchGroup);
			this.Name = "SearchForm";
			this.Text = "BrainDump Search Form";
			this.searchGroup.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
		
		void BtnCloseClick(object sender, System.EventArgs e)
		{
			this.Close();
		}
		
		void BtnSearchClick(object sender, System.EventArgs e)
		{
			// Neither radio button starts checked, so this passes false until the user picks Match
			// All.
			mainForm.LoadResultsToTree(txtSearchTerms.Text, searchType.SelectedIndex == 1, radioAll.Checked);
		}
		
		void BtnClearSearchClick(object sender, System.EventArgs e)
		{
			txtSearchTerms.Text = "";
			mainForm.LoadBrainDumpToTree(mainForm.showNodeCount);
		}
	}
}
