/*
 * Implements the selection window as a form that only collects input and forwards actions as
 * events. Every change to the server, database, user name, password or authentication choice
 * raises ConnectionStringUpdate, and loading the form raises it once as well. Opening the server
 * dropdown raises FindServers once per form; opening the database dropdown raises FindDatabases
 * each time. Handlers answer through SetDatabaseServers, SetDatabases and SetRunEnabledState.
 */
namespace Velnozo.DatabaseMigrator.WinForms
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using Properties;

    public partial class SelectDatabaseForm : XtraForm, IDatabaseFormView
    {
        /// <summary>
        /// Becomes true after the first server lookup ends, whether or not it succeeded, so later
        /// dropdown openings reuse whatever list is already loaded.
        /// </summary>
        private bool mServerEditInitialized;
 
        public SelectDatabaseForm()
        {
            this.InitializeComponent();
            this.Icon = Resources.lorbelia_application_icon;
        }

        /// <summary>
        /// Syncs the credential fields with the radio group's starting value, then raises an
        /// initial ConnectionStringUpdate so listeners see the starting inputs before any edit.
        /// </summary>
        private void SelectDatabaseForm_Load(object sender, System.EventArgs e)
        {
            this.mServerEdit.Select();
            this.SetAuthenticationState();
            this.OnConnectionStringUpdate();
        }

        private void ServerEditQueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.mServerEditInitialized == false)
            {
                // Handlers run synchronously on the UI thread, so the wait cursor shows for the
                // whole lookup. The finally block restores the cursor even if a handler throws.
                this.Cursor = Cursors.WaitCursor;

                try
                {
                    this.OnFindServers();
                }
                finally
                {
                    this.Cursor = Cursors.Default;

                    // This is set inside finally, so a failed lookup is not retried on later
                    // openings. The exception still propagates.
                    this.mServerEditInitialized = true;
                }
            }
        }

        private void DatabaseEditQueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // No flag here, so each opening re-runs the lookup and a handler reading
            // DatabaseServer and the credentials sees their current values.
            this.Cursor = Cursors.WaitCursor;
            
            try
            {
                this.OnFindDatabases();
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void RunButtonClick(object sender, System.EventArgs e)
        {
            this.OnPerformUpgrade();
        }

        private void CancelButtonClick(object sender, System.EventArgs e)
        {
            // The designer's DialogResult.Cancel only ends a modal ShowDialog. Show is modeless,
            // so this Close call is what dismisses the window.
            this.Close();
        }

        #region IDatabaseFormView Members

        public string DatabaseServer
        {
            get { return this.mServerEdit.Text; }
            set { this.mServerEdit.Text = value; }
        }

        public string DatabaseName
        {
            get { return this.mDatabaseEdit.Text; }
            set { this.mDatabaseEdit.Text = value; }
        }

        public bool UseWindowsAuthentication
        {
            // An unboxing cast that throws if EditValue is null. The radio items hold true for
            // Windows authentication and false for SQL Server authentication.
            get { return (bool)this.mAuthenticationRadioGroup.EditValue;}
            set { this.mAuthenticationRadioGroup.EditValue = value; }
        }

        public string LoginUser
        {
            get { return this.mUsernameEdit.Text; }
        }

        public string LoginPassword
        {
            get { return this.mPasswordEdit.Text; }
        }

        public void SetDatabaseServers(List<string> databaseServers)
        { 
            // Clearing first makes this a replacement rather than an append; an empty list leaves
            // the dropdown empty.
            this.mServerEdit.Properties.Items.Clear();
            this.mServerEdit.Properties.Items.AddRange(databaseServers);
        }

        public void SetDatabases(List<string> databases)
        {
            this.mDatabaseEdit.Properties.Items.Clear();
            this.mDatabaseEdit.Properties.Items.AddRange(databases);
        }

        public void SetRunEnabledState(bool enabled)
        {
            this.mRunButton.Enabled = enabled;
        }

        public event System.EventHandler PerformUpgrade;
        public event System.EventHandler FindDatabases;
        public event System.EventHandler ConnectionStringUpdate;
        public event System.EventHandler FindServers;

        protected virtual void OnPerformUpgrade()
        {
            // Copying the delegate to a local means an unsubscribe between the null check and the
            // call cannot cause a null invocation.
            var handler = this.PerformUpgrade;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected virtual void OnFindServers()
        {
            var handler = this.FindServers;
            
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected virtual void OnConnectionStringUpdate()
        {
            var handler = this.ConnectionStringUpdate;
            
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected virtual void OnFindDatabases()
        {
            var handler = this.FindDatabases;
            
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion

        private void mServerEdit_EditValueChanged(object sender, EventArgs e)
        {
            this.OnConnectionStringUpdate();
        }

        private void mDatabaseEdit_EditValueChanged(object sender, EventArgs e)
        {
            this.OnConnectionStringUpdate();
        }

        private void mUsernameEdit_EditValueChanged(object sender, EventArgs e)
        {
            this.OnConnectionStringUpdate();
        }

        private void mPasswordEdit_EditValueChanged(object sender, EventArgs e)
        {
            this.OnConnectionStringUpdate();
        }

        private void mAuthenticationRadioGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.OnConnectionStringUpdate();
            this.SetAuthenticationState();       
        }

        private void SetAuthenticationState()
        {
            // Convert.ToBoolean turns a null EditValue into false, which leaves both fields
            // enabled. Choosing Windows authentication (true) disables them, though LoginUser and
            // LoginPassword still return their text.
            this.mUsernameEdit.Enabled = this.mPasswordEdit.Enabled = !Convert.ToBoolean(this.mAuthenticationRadioGroup.EditValue);
        }
    }
}
