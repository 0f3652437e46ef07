/*
 * Options dialog with one check box for node counts, bound to the MainForm passed to its
 * constructor. On load the box mirrors mainForm.showNodeCount. Apply and OK each copy the box
 * state into that flag, reload the tree with it and store it as the ShowNodeCounts setting.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BrainDump
{
	public class OptionForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.CheckBox nodeCounts;
		private System.Windows.Forms.Button btnApply;
		/// <summary>
		/// Load and both buttons dereference this, so the constructor argument must not be null.
		/// </summary>
		private MainForm mainForm;
		
		public OptionForm(MainForm mainForm)
		{
			InitializeComponent();
			this.mainForm = mainForm;
		}
		
		#region InitializeComponent
		private void InitializeComponent()
		{
			this.btnApply = new System.Windows.Forms.Button();
			this.nodeCounts = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.btnApply.Location = new System.Drawing.Point(56, 64);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(90, 26);
			this.btnApply.TabIndex = 3;
			this.btnApply.Text = "Apply";
			this.btnApply.Click += new System.EventHandler(this.BtnApplyClick);
			this.nodeCounts.Location = new System.Drawing.Point(16, 16);
			this.nodeCounts.Name = "nodeCounts";
			this.nodeCounts.Size = new System.Drawing.Size(163, 32);
			this.nodeCounts.TabIndex = 1;
			this.nodeCounts.Text = "Display Node Counts";
			this.btnOK.Location = new System.Drawing.Point(152, 64);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(90, 26);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.BtnOKClick);
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(256, 104);
			this.Controls.Add(this.btnApply);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.nodeCounts);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "OptionForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Options";
			this.Load += new System.EventHandler(this.OptionFormLoad);
			this.ResumeLayout(false);
		}
		#endregion
		
		/// <summary>
		/// Like Apply, OK sets mainForm.showNodeCount, the tree and the stored setting from the box,
		/// then closes.
		/// </summary>
		void BtnOKClick(object sender, System.EventArgs e)
		{
			if (nodeCounts.Checked) {
				mainForm.showNodeCount = true;
				mainForm.LoadBrainDumpToTree(true);
				mainForm.SetConfigEntry("ShowNodeCounts","true");
			} else {
				mainForm.showNodeCount = false;
				mainForm.LoadBrainDumpToTree(false);
				mainForm.SetConfigEntry("ShowNodeCounts","false");
			}
			
			this.Close();
		}
		
		void BtnApplyClick(object sender, System.EventArgs e)
		{
			if (nodeCounts.Checked) {
				mainForm.showNodeCount = true;
				mainForm.LoadBrainDumpToTree(true);
				mainForm.SetConfigEntry("ShowNodeCounts","true");
			}
			else
			{
				mainForm.showNodeCount = false;
				mainForm.LoadBrainDumpToTree(false);
				mainForm.SetConfigEntry("ShowNodeCounts","false");
			}
		}
		
		void OptionFormLoad(object sender, System.EventArgs e)
		{
			// Only checks the box when the flag is on; otherwise it keeps the unchecked default
			// from InitializeComponent.
			if (mainForm.showNodeCount) {
				nodeCounts.Checked = true;
			}
		}
	}
}
