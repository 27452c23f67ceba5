namespace Velnozo.DatabaseMigrator.WinForms
{
    partial class SelectDatabaseForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mDatabaseLabel = new DevExpress.XtraEditors.LabelControl();
            this.mRunButton = new DevExpress.XtraEditors.SimpleButton();
            this.mCancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.mServerLabel = new DevExpress.XtraEditors.LabelControl();
            this.mSelectDatabaseGroup = new DevExpress.XtraEditors.GroupControl();
            this.mDatabaseEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.mServerEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.mPasswordLabel = new DevExpress.XtraEditors.LabelControl();
            this.mPasswordEdit = new DevExpress.XtraEditors.TextEdit();
            this.mUsernameLabel = new DevExpress.XtraEditors.LabelControl();
            this.mUsernameEdit = new DevExpress.XtraEditors.TextEdit();
            this.mAuthenticationRadioGroup = new DevExpress.XtraEditors.RadioGroup();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.mDbUpdaterVersionLabel = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.mSelectDatabaseGroup)).BeginInit();
            this.mSelectDatabaseGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mDatabaseEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mServerEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mPasswordEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mUsernameEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mAuthenticationRadioGroup.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // mDatabaseLabel
            // 
            this.mDatabaseLabel.Location = new System.Drawing.Point(29, 184);
            this.mDatabaseLabel.Name = "mDatabaseLabel";
            this.mDatabaseLabel.Size = new System.Drawing.Size(50, 13);
            this.mDatabaseLabel.TabIndex = 7;
            this.mDatabaseLabel.Text = "Database:";
            // 
            // mRunButton
            // 
            this.mRunButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mRunButton.Location = new System.Drawing.Point(168, 271);
            this.mRunButton.Name = "mRunButton";
            this.mRunButton.Size = new System.Drawing.Size(75, 23);
            this.mRunButton.TabIndex = 2;
            this.mRunButton.Text = "&Run";
            this.mRunButton.Click += new System.EventHandler(this.RunButtonClick);
            // 
            // mCancelButton
            // 
            this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Location = new System.Drawing.Point(249, 271);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.TabIndex = 3;
            this.mCancelButton.Text = "&Cancel";
            this.mCancelButton.Click += new System.EventHandler(this.CancelButtonClick);
            // 
            // mServerLabel
            // 
            this.mServerLabel.Location = new System.Drawing.Point(29, 34);
            this.mServerLabel.Name = "mServerLabel";
            this.mServerLabel.Size = new System.Drawing.Size(36, 13);
            this.mServerLabel.TabIndex = 0;
            this.mServerLabel.Text = "Server:";
            // 
            // mSelectDatabaseGroup
            // 
            this.mSelectDatabaseGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mSelectDatabaseGroup.Controls.Add(this.mDatabaseEdit);
            this.mSelectDatabaseGroup.Controls.Add(this.mServerEdit);
            this.mSelectDatabaseGroup.Controls.Add(this.mPasswordLabel);
            this.mSelectDatabaseGroup.Controls.Add(this.mPasswordEdit);
            this.mSelectDatabaseGroup.Controls.Add(this.mUsernameLabel);
            this.mSelectDatabaseGroup.Controls.Add(this.mServerLabel);
            this.mSelectDatabaseGroup.Controls.Add(this.mUsernameEdit);
            this.mSelectDatabaseGroup.Controls.Add(this.mAuthenticationRadioGroup);
            this.mSelectDatabaseGroup.Controls.Add(this.mDatabaseLabel);
            this.mSelectDatabaseGroup.Location = new System.Drawing.Point(13, 44);
            this.mSelectDatabaseGroup.Name = "mSelectDatabaseGroup";
            this.mSelectDatabaseGroup.Size = new System.Drawing.Size(311, 221);
            this.mSelectDatabaseGroup.TabIndex = 1;
            this.mSelectDatabaseGroup.Text = "Select Database";
            // 
            // mDatabaseEdit
            // 
            this.mDatabaseEdit.Location = new System.Drawing.Point(96, 181);
            this.mDatabaseEdit.Name = "mDatabaseEdit";
            this.mDatabaseEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.mDatabaseEdit.Size = new System.Drawing.Size(192, 20);
            this.mDatabaseEdit.TabIndex = 10;
            this.mDatabaseEdit.EditValueChanged += new System.EventHandler(this.mDatabaseEdit_EditValueChanged);
            this.mDatabaseEdit.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.DatabaseEditQueryPopUp);
            // 
            // mServerEdit
            // 
            this.mServerEdit.Location = new System.Drawing.Point(96, 31);
            this.mServerEdit.Name = "mServerEdit";
            this.mServerEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.mServerEdit.Size = new System.Drawing.Size(192, 20);
            this.mServerEdit.TabIndex = 9;
            this.mServerEdit.EditValueChanged += new System.EventHandler(this.mServerEdit_EditValueChanged);
            this.mServerEdit.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.ServerEditQueryPopUp);
            // 
            // mPasswordLabel
            // 
            this.mPasswordLabel.Location = new System.Drawing.Point(29, 154);
            this.mPasswordLabel.Name = "mPasswordLabel";
            this.mPasswordLabel.Size = new System.Drawing.Size(50, 13);
            this.mPasswordLabel.TabIndex = 5;
            this.mPasswordLabel.Text = "&Password:";
            // 
            // mPasswordEdit
            // 
            this.mPasswordEdit.Location = new System.Drawing.Point(96, 151);
            this.mPasswordEdit.Name = "mPasswordEdit";
            this.mPasswordEdit.Properties.PasswordChar = '*';
            this.mPasswordEdit.Size = new System.Drawing.Size(192, 20);
            this.mPasswordEdit.TabIndex = 6;
            this.mPasswordEdit.EditValueChanged += new System.EventHandler(this.mPasswordEdit_EditValueChanged);
            // 
            // mUsernameLabel
            // 
            this.mUsernameLabel.Location = new System.Drawing.Point(29, 124);
            this.mUsernameLabel.Name = "mUsernameLabel";
            this.mUsernameLabel.Size = new System.Drawing.Size(55, 13);
            this.mUsernameLabel.TabIndex = 3;
            this.mUsernameLabel.Text = "&User name:";
            // 
            // mUsernameEdit
            // 
            this.mUsernameEdit.Location = new System.Drawing.Point(96, 121);
            this.mUsernameEdit.Name = "mUsernameEdit";
            this.mUsernameEdit.Size = new System.Drawing.Size(192, 20);
            this.mUsernameEdit.TabIndex = 4;
            this.mUsernameEdit.EditValueChanged += new System.EventHandler(this.mUsernameEdit_EditValueChanged);
            // 
            // mAuthenticationRadioGroup
            // 
            this.mAuthenticationRadioGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mAuthenticationRadioGroup.Location = new System.Drawing.Point(96, 65);
            this.mAuthenticationRadioGroup.Name = "mAuthenticationRadioGroup";
            this.mAuthenticationRadioGroup.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.mAuthenticationRadioGroup.Properties.Appearance.Options.UseBackColor = true;
            this.mAuthenticationRadioGroup.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.mAuthenticationRadioGroup.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(true, "Windows authentication"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(false, "SQL Server authentication")});
            this.mAuthenticationRadioGroup.Size = new System.Drawing.Size(192, 50);
            this.mAuthenticationRadioGroup.TabIndex = 2;
            this.mAuthenticationRadioGroup.SelectedIndexChanged += new System.EventHandler(this.mAuthenticationRadioGroup_SelectedIndexChanged);
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(18, 12);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(286, 26);
            this.labelControl1.TabIndex = 0;
            this.labelControl1.Text = "This executable will upgrade an existing database. Please \r\nchoose the server and d" +
                "atabase you would like to upgrade.";
            // 
            // mDbUpdaterVersionLabel
            // 
            this.mDbUpdaterVersionLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.mDbUpdaterVersionLabel.Location = new System.Drawing.Point(13, 277);
            this.mDbUpdaterVersionLabel.Name = "mDbUpdaterVersionLabel";
            this.mDbUpdaterVersionLabel.Size = new System.Drawing.Size(119, 13);
            this.mDbUpdaterVersionLabel.TabIndex = 5;
            this.mDbUpdaterVersionLabel.Text = "DB Updater Version 2";
            // 
            // SelectDatabaseForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(336, 302);
            this.Controls.Add(this.mDbUpdaterVersionLabel);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.mSelectDatabaseGroup);
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mRunButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.LookAndFeel.SkinName = "Office 2007 Blue";
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectDatabaseForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select Database to Upgrade:";
            this.Load += new System.EventHandler(this.SelectDatabaseForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.mSelectDatabaseGroup)).EndInit();
            this.mSelectDatabaseGroup.ResumeLayout(false);
            this.mSelectDatabaseGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mDatabaseEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mServerEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mPasswordEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mUsernameEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mAuthenticationRadioGroup.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.LabelControl mDatabaseLabel;
        private DevExpress.XtraEditors.SimpleButton mRunButton;
        private DevExpress.XtraEditors.SimpleButton mCancelButton;
        private DevExpress.XtraEditors.LabelControl mServerLabel;
        private DevExpress.XtraEditors.GroupControl mSelectDatabaseGroup;
        private DevExpress.XtraEditors.RadioGroup mAuthenticationRadioGroup;
        private DevExpress.XtraEditors.LabelControl mPasswordLabel;
        private DevExpress.XtraEditors.LabelControl mUsernameLabel;
        private DevExpress.XtraEditors.TextEdit mPasswordEdit;
        private DevExpress.XtraEditors.TextEdit mUsernameEdit;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.ComboBoxEdit mServerEdit; 
        private DevExpress.XtraEditors.ComboBoxEdit mDatabaseEdit;
        private DevExpress.XtraEditors.LabelControl mDbUpdaterVersionLabel;
    }
}
