/*
 * Shows a fixed-size about dialog whose version label is filled from Application.ProductVersion
 * once the designer layout exists; OK closes it, and clicking the address label opens a mailto
 * link.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

namespace BrainDump
{
	public class AboutForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.LinkLabel lblEmail;
		private System.Windows.Forms.Label lblAuthor;
		private System.Windows.Forms.Label lblBrainDump;
		
		public AboutForm()
		{
			InitializeComponent();
			// Set after InitializeComponent, because lblVersion is only created there.
			this.lblVersion.Text = Application.ProductVersion;
		}
		
		#region InitializeComponent
		private void InitializeComponent()
		{
			this.lblBrainDump = new System.Windows.Forms.Label();
			this.lblAuthor = new System.Windows.Forms.Label();
			this.lblEmail = new System.Windows.Forms.LinkLabel();
			this.lblVersion = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.cmdOK = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			this.lblBrainDump.Location = new System.Drawing.Point(12, 29);
			this.lblBrainDump.Name = "lblBrainDump";
			this.lblBrainDump.Size = new System.Drawing.Size(70, 23);
			this.lblBrainDump.TabIndex = 0;
			this.lblBrainDump.Text = "BrainDump";
			this.lblAuthor.Location = new System.Drawing.Point(92, 65);
			this.lblAuthor.Name = "lblAuthor";
			this.lblAuthor.Size = new System.Drawing.Size(258, 18);
			this.lblAuthor.TabIndex = 3;
			this.lblAuthor.Text = "Sample Author";
			this.lblEmail.Location = new System.Drawing.Point(92, 82);
			this.lblEmail.Name = "lblEmail";
			this.lblEmail.Size = new System.Drawing.Size(255, 20);
			this.lblEmail.TabIndex = 4;
			this.lblEmail.TabStop = true;
			this.lblEmail.Text = "author@mail.example";
			this.lblEmail.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LblEmailLinkClicked);
			this.lblVersion.Location = new System.Drawing.Point(92, 29);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(258, 23);
			this.lblVersion.TabIndex = 1;
			this.groupBox1.Controls.Add(this.lblEmail);
			this.groupBox1.Controls.Add(this.lblAuthor);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.lblVersion);
			this.groupBox1.Controls.Add(this.lblBrainDump);
			this.groupBox1.Location = new System.Drawing.Point(10, 10);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(377, 141);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.label1.Location = new System.Drawing.Point(12, 65);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(70, 16);
			this.label1.TabIndex = 2;
			this.label1.Text = "Author:";
			this.cmdOK.Location = new System.Drawing.Point(160, 164);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(85, 34);
			this.cmdOK.TabIndex = 1;
			this.cmdOK.Text = "&OK";
			this.cmdOK.Click += new System.EventHandler(this.CmdOKClick);
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(397, 208);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "AboutForm";
			this.Text = "AboutForm";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
		
		void CmdOKClick(object sender, System.EventArgs e)
		{
			this.Close();
		}
		
		void LblEmailLinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// The address comes from the label's displayed text, so changing that text also
			// changes where the mail client is pointed.
			System.Diagnostics.Process.Start("mailto:" + lblEmail.Text);
		}
	}
}
