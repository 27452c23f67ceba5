/*
 * Modal report shown after a migration attempt. Its label shows success or failure text, chosen at
 * load time from a flag that the ShowDialog overload sets. The Save Log button asks for a .txt
 * path and raises SaveLogFile so the owner writes the file. SaveLogEventArgs carries the path in
 * and any error text back out.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Velnozo.DatabaseMigrator.WinForms.Properties;

namespace Velnozo.DatabaseMigrator.WinForms
{
	public class MigrationResultDialog : XtraForm
	{
		private const string LogFileDefaultName = "LorbeLiaDBUpdateReport.txt";
		private const string LogFileFilter = "txt files (*.txt)|*.txt";

		private bool mMigrationFailed;
		private SimpleButton mOKButton;
		private SimpleButton mSaveLogButton;
		private Label mResultLabel;
		private System.ComponentModel.IContainer components = null;

		public MigrationResultDialog()
		{
			InitializeComponent();
			Icon = Resources.lorbelia_application_icon;
		}

		private void MigrationResultDialog_Load(object sender, EventArgs e)
		{
			mResultLabel.Text = mMigrationFailed ? Resources.SMigrationFailedLabel : Resources.SMigrationSuccessLabel;
		}

		public DialogResult ShowDialog(IWin32Window parentWindow, bool migrationFailed)
		{
			// The flag must be set before the base ShowDialog, because the Load handler reads it
			// while the dialog opens.
			mMigrationFailed = migrationFailed;
			return ShowDialog(parentWindow);
		}

		public event EventHandler<SaveLogEventArgs> SaveLogFile;

		protected virtual void OnSaveLogFile(SaveLogEventArgs args)
		{
			// Copying the delegate first keeps a handler removed between the null check and the
			// call from causing a null invocation.
			EventHandler<SaveLogEventArgs> fireEvent = SaveLogFile;
			if (fireEvent != null)
			{
				fireEvent(this, args);
			}
		}

		private void SaveLogButtonClick(object sender, EventArgs e)
		{
			using (var saveFileDialog = new SaveFileDialog())
			{
				saveFileDialog.FileName = LogFileDefaultName;
				saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
				saveFileDialog.Filter = LogFileFilter;

				if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
				{
					var args = new SaveLogEventArgs { SaveLocation = saveFileDialog.FileName };
					OnSaveLogFile(args);
					// Success only means no handler set SaveError, so with no subscriber the save
					// counts as successful though nothing was written.
					if (!args.SaveLogSuccess)
					{
						MessageBox.Show(this, string.Format(System.Globalization.CultureInfo.InvariantCulture, Resources.SErrorCreatingLogFileLabel, args.SaveError), Resources.SErrorCreatingLogFileCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.mOKButton = new DevExpress.XtraEditors.SimpleButton();
			this.mSaveLogButton = new DevExpress.XtraEditors.SimpleButton();
			this.mResultLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// mOKButton
			// 
			this.mOKButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.mOKButton.DialogResult = DialogResult.OK;
			this.mOKButton.Location = new System.Drawing.Point(218, 48);
			this.mOKButton.Name = "mOKButton";
			this.mOKButton.Size = new System.Drawing.Size(75, 23);
			this.mOKButton.TabIndex = 1;
			this.mOKButton.Text = "&OK";
			// 
			// mSaveLogButton
			// 
			this.mSaveLogButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.mSaveLogButton.Location = new System.Drawing.Point(6, 48);
			this.mSaveLogButton.Name = "mSaveLogButton";
			this.mSaveLogButton.Size = new System.Drawing.Size(75, 23);
			this.mSaveLogButton.TabIndex = 2;
			this.mSaveLogButton.Text = "&Save Log...";
			this.mSaveLogButton.Click += new System.EventHandler(this.SaveLogButtonClick);
			// 
			// mResultLabel
			// 
			this.mResultLabel.Location = new System.Drawing.Point(9, 9);
			this.mResultLabel.Name = "mResultLabel";
			this.mResultLabel.Size = new System.Drawing.Size(286, 38);
			this.mResultLabel.TabIndex = 3;
			this.mResultLabel.Text = "The Q-Pulse database has been updated successfully.";
			// 
			// MigrationResultDialog
			// 
			this.AcceptButton = this.mOKButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(301, 76);
			this.Controls.Add(this.mResultLabel);
			this.Controls.Add(this.mSaveLogButton);
			this.Controls.Add(this.mOKButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MigrationResultDialog";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Upgrade Report";
			this.Load += new System.EventHandler(this.MigrationResultDialog_Load);
			this.ResumeLayout(false);

		}
	}

	public class SaveLogEventArgs : EventArgs
	{
		public string SaveLocation { get; set; }
		public string SaveError { get; set; }
		/// <summary>
		/// Derived, not stored: a null or empty SaveError means success.
		/// </summary>
		public bool SaveLogSuccess
		{
			get
			{
				return string.IsNullOrEmpty(SaveError);
			}
		}
	}
}
