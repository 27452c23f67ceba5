/*
 * A Windows Forms dialog that reports an exception: Populate fills the message label, the two link
 * labels and the details text box, and labels the close button close or continue depending on
 * whether the process is terminating. The details text comes from the static FormatException,
 * which walks the exception and each inner exception, listing public properties by reflection and
 * then the stack trace at every level. The constructor builds the controls and then collapses the
 * details panel. The details button toggles the panel through HideDetails, which keeps the current
 * state in mDetailsVisible so the form is never shrunk or grown twice in a row.
 */
using System;
using System.Collections.Specialized;
using System.Reflection;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

namespace OblaVo.ExceptionManagement
{
    public class ExceptionDialog : System.Windows.Forms.Form
    {
        #region constants
        /// <summary>
        /// Printed under each heading in the text that FormatException builds.
        /// </summary>
        private const string TEXT_SEPARATOR = "*********************************************";
        #endregion
        #region required declarations & methods for vs.NET
        //required variable for the visual designer
        private System.ComponentModel.Container components;

        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ExceptionDialog));
            this.buttonDetails = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.labelMustClose = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.linkLabelWebSite = new System.Windows.Forms.LinkLabel();
            this.linkLabelEmail = new System.Windows.Forms.LinkLabel();
            this.buttonClose = new System.Windows.Forms.Button();
            this.panelDetails = new System.Windows.Forms.Panel();
            this.buttonCopy = new System.Windows.Forms.Button();
            this.mDetails = new System.Windows.Forms.TextBox();
            this.panelDetails.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonDetails
            // 
            this.buttonDetails.Location = new System.Drawing.Point(8, 152);
            this.buttonDetails.Name = "buttonDetails";
            this.buttonDetails.TabIndex = 0;
            this.buttonDetails.Click += new System.EventHandler(this.mDetailsButton_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(8, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(64, 64);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(80, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(424, 24);
            this.label1.TabIndex = 3;
            this.label1.Text = "An Unhandled exception error has occured.";
            // 
            // labelMustClose
            // 
            this.labelMustClose.Location = new System.Drawing.Point(80, 40);
            this.labelMustClose.Name = "labelMustClose";
            this.labelMustClose.Size = new System.Drawing.Size(424, 23);
            this.labelMustClose.TabIndex = 4;
            this.labelMustClose.Text = "{0} must close.";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 64);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(496, 40);
            this.label2.TabIndex = 5;
            this.label2.Text = "Go to our website to check for a solution, or to help us troubleshoot the problem" +
                "; copy-and-paste the error details into an e-mail and send it to our support dep" +
                "artment.";
            // 
            // linkLabelWebSite
            // 
            this.linkLabelWebSite.Location = new System.Drawing.Point(8, 104);
            this.linkLabelWebSite.Name = "linkLabelWebSite";
            this.linkLabelWebSite.Size = new System.Drawing.Size(496, 23);
            this.linkLabelWebSite.TabIndex = 6;
            this.linkLabelWebSite.TabStop = true;
            this.linkLabelWebSite.Text = "www.website.example";
            this.linkLabelWebSite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            // 
            // linkLabelEmail
            // 
            this.linkLabelEmail.Location = new System.Drawing.Point(8, 128);
            this.linkLabelEmail.Name = "linkLabelEmail";
            this.linkLabelEmail.Size = new System.Drawing.Size(496, 23);
            this.linkLabelEmail.TabIndex = 7;
            this.linkLabelEmail.TabStop = true;
            this.linkLabelEmail.Text = "support@company.example";
            this.linkLabelEmail.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonClose.Location = new System.Drawing.Point(424, 152);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.TabIndex = 8;
            // 
            // panelDetails
            // 
            this.panelDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelDetails.Controls.Add(this.buttonCopy);
            this.panelDetails.Controls.Add(this.mDetails);
            this.panelDetails.Location = new System.Drawing.Point(8, 184);
            this.panelDetails.Name = "panelDetails";
            this.panelDetails.Size = new System.Drawing.Size(496, 192);
            this.panelDetails.TabIndex = 9;
            // 
            // buttonCopy
            // 
            this.buttonCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonCopy.Location = new System.Drawing.Point(0, 168);
            this.buttonCopy.Name = "buttonCopy";
            this.buttonCopy.Size = new System.Drawing.Size(112, 23);
            this.buttonCopy.TabIndex = 3;
            this.buttonCopy.Text = "C&opy to Clipboard";
            this.buttonCopy.Click += new System.EventHandler(this.buttonCopy_Click);
            // 
            // mDetails
            // 
            this.mDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mDetails.Location = new System.Drawing.Point(0, 0);
            this.mDetails.Multiline = true;
            this.mDetails.Name = "mDetails";
            this.mDetails.ReadOnly = true;
            this.mDetails.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.mDetails.Size = new System.Drawing.Size(496, 160);
            this.mDetails.TabIndex = 2;
            this.mDetails.TabStop = false;
            this.mDetails.Text = "";
            this.mDetails.WordWrap = false;
            // 
            // ExceptionDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(512, 382);
            this.Controls.Add(this.panelDetails);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.linkLabelEmail);
            this.Controls.Add(this.linkLabelWebSite);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.labelMustClose);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.buttonDetails);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExceptionDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Application Exception";
            this.Load += new System.EventHandler(this.ExceptionDialog_Load);
            this.panelDetails.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Supplies the localized texts by key: SMustClose, SClose, SContinue, SShowDetails and
        /// SHideDetails.
        /// </summary>
        private static ResourceManager rm = new ResourceManager("OblaVo.ExceptionManagement.Strings", Assembly.GetExecutingAssembly());
        #endregion
        #region c'tor, dtor
        /// <summary>
        /// The designer layout shows the details panel and mDetailsVisible starts true, so
        /// HideDetails(true) takes its hide branch exactly once here; magenta pixels of the picture
        /// become transparent.
        /// </summary>
        public ExceptionDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            ((pictureBox1.Image as Bitmap)).MakeTransparent(Color.Magenta);
            // Hide details on start
            this.HideDetails(true);
        }
        public void Populate(Exception exception, string applicationName, string webLink, string webLinkText, string emailLink, string emailLinkText, bool isTerminating)
        {
            // Update Labels
            this.labelMustClose.Text = string.Format(rm.GetString("SMustClose"), applicationName);
            // When the process can keep running, the "must close" line is hidden rather than left
            // blank.
            this.labelMustClose.Visible = isTerminating;

            // Links are cleared first so that calling Populate again replaces the link instead of
            // adding a second one.
            linkLabelWebSite.Links.Clear();
            linkLabelWebSite.Text = webLinkText;
            // The link covers the whole text, and its LinkData holds the target that LinkClicked
            // hands to Process.Start; empty text gives a zero-length link.
            linkLabelWebSite.Links.Add(0, webLinkText.Length, webLink);

            this.linkLabelEmail.Links.Clear();
            this.linkLabelEmail.Text = emailLinkText;
            this.linkLabelEmail.Links.Add(0, emailLinkText.Length, emailLink);

            try
            {
                //Create the Exception Details by calling our Shared routine
                this.mDetails.Text = FormatException(exception, null, null);
            }
            catch(Exception e)
            {
                // If formatting itself throws, the box shows that exception's own text instead.
                mDetails.Text = String.Format("{0}", e);
            }

            if(isTerminating)
                this.buttonClose.Text = rm.GetString("SClose");
            else
                this.buttonClose.Text = rm.GetString("SContinue");
        }
        #endregion

        #region private methods and properties
        /// <summary>
        /// Must match the real layout: HideDetails only changes the form when the requested state
        /// differs from this flag.
        /// </summary>
        private bool mDetailsVisible = true;
        private PictureBox pictureBox1;
        private Label label1;
        private Label labelMustClose;
        private Label label2;
        private LinkLabel linkLabelWebSite;
        private LinkLabel linkLabelEmail;
        private Button buttonClose;
        private Button buttonDetails;
        private Panel panelDetails;
        private TextBox mDetails;
        private Button buttonCopy;

		/// <summary>
		/// Hiding clears the minimum size first, because a 500x400 minimum would block the shrink.
		/// It pins the panel to Left|Top so the form shrinks past it without resizing it, and
		/// switches to a fixed border. Showing reverses these steps in the opposite order.
		/// </summary>
		private void HideDetails(bool hide)
		{
			if (hide && mDetailsVisible)
			{
				// If it is to hide it and it is showing then proceed with the hide alg
                this.MinimumSize = new Size(0, 0);
                this.panelDetails.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                // The form shrinks by the panel height plus an 8-pixel gap; with the 192-pixel
                // panel that is 200 pixels.
                this.Height -= this.panelDetails.Height + 8;
                this.buttonDetails.Text = rm.GetString("SShowDetails");
                this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
				mDetailsVisible = false;
			}
			else if (!hide && !mDetailsVisible)
			{
                //Otherwise, if it is to show the details and the details are hidden then set it to visible
                this.Height += this.panelDetails.Height + 8;
                this.panelDetails.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom | AnchorStyles.Top;
                this.buttonDetails.Text = rm.GetString("SHideDetails");
                this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
                // The minimum is set only after the form has grown, so it never fights the resize.
                this.MinimumSize = new Size(500, 400);
                mDetailsVisible = true;
			}
		}
		#endregion

		#region overrides
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose (disposing);
		}
		#endregion
		#region static methods

        /// <summary>
        /// Formats the Exception
        /// </summary>
		public static string FormatException(Exception exception, NameValueCollection additionalInformation, NameValueCollection configSettings) 
		{
			// The output is an optional "General Information" block, then one numbered block per
			// exception in the inner chain, each holding its type, its properties and its stack
			// trace.
			StringBuilder sb = new StringBuilder();
            if(additionalInformation!=null)
            {
		      // append and General Information provided directly by the Publish call
		      sb.AppendFormat("{0}General Information {0}{1}{0}Additional Info:", System.Environment.NewLine, TEXT_SEPARATOR);
		      foreach (string key in additionalInformation) 
		      {
                    // Enumerating a NameValueCollection yields its keys; Get joins multiple values
                    // for one key with commas.
                    sb.AppendFormat("{0}{1}: {2}", System.Environment.NewLine, key, additionalInformation.Get(key));
		      }
            }

            // A null exception produces a note instead of an error.
            if (exception == null)
            {
                sb.AppendFormat("{0}{0}No Exception object has been provided.{0}", System.Environment.NewLine);
            }
            else
            {
                // Start off on the given exception
                Exception ex = exception;
                // Numbers the chain levels: the given exception is 1, its inner exception 2, and
                // so on.
                int count = 1;
                do
                {
                    sb.AppendFormat("{0}{0}{1}) Exception Information{0}{2}", System.Environment.NewLine, count.ToString(), TEXT_SEPARATOR);

                    sb.AppendFormat("{0}Exception Type: {1}", System.Environment.NewLine, ex.GetType().FullName);

                    // Show simple exception values using reflection:
                    // HelpLink, Message, Source, StackTrace, TargetSite
                    PropertyInfo[] piInfos = ex.GetType().GetProperties();
                    for (int idx = 0; idx < piInfos.Length; ++idx)
                    {
                        // InnerException is skipped because the loop itself descends into it;
                        // StackTrace is printed in its own section below.
                        if (piInfos[idx].Name != "InnerException" && piInfos[idx].Name != "StackTrace")
                        {
                            if (piInfos[idx].GetValue(ex, null) == null)
                            {
                                sb.AppendFormat("{0}{1}: NULL", System.Environment.NewLine, piInfos[idx].Name);
                            }
                            else
                                if (piInfos[idx].Name == "AdditionalInformation" && (ex is Microsoft.ApplicationBlocks.ExceptionManagement.BaseApplicationException))
                                {
                                    //Simply get the AdditionalInformation property & iterate through it's single-value members
                                    if (piInfos[idx].GetValue(ex, null) != null)
                                    {
                                        // The AdditionalInformation collection of a
                                        // BaseApplicationException is listed pair by pair by
                                        // position; an empty collection adds nothing, not even the
                                        // heading.
                                        NameValueCollection nvc = (NameValueCollection)piInfos[idx].GetValue(ex, null);
                                        if (nvc.Count > 0)
                                        {
                                            sb.AppendFormat("{0}Additional Information:", System.Environment.NewLine);
                                            for (int nvPos = 0; nvPos < nvc.Count; nvPos++)
                                            {
                                                sb.AppendFormat("{0}{1}: {2}", System.Environment.NewLine, nvc.GetKey(nvPos), nvc[nvPos]);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Any other property is written with its ToString value.
                                    sb.AppendFormat("{0}{1}: {2}", System.Environment.NewLine, piInfos[idx].Name, piInfos[idx].GetValue(ex, null));
                                }
                        }
                    }

                    // An exception that was created but never thrown has no stack trace, so that
                    // section is left out.
                    if (ex.StackTrace != null)
                    {
                        sb.AppendFormat("{0}{0}StackTrace Information{0}{1}", System.Environment.NewLine, TEXT_SEPARATOR);
                        sb.AppendFormat("{0}{1}", System.Environment.NewLine, ex.StackTrace);
                    }

                    ex = ex.InnerException;
                    count++;

                } while (ex != null);
            }

			return sb.ToString();
		}
		#endregion

        #region Event Handlers
        private void mDetailsButton_Click(object sender, EventArgs e)
        {
            // Passing the current state toggles it: visible becomes hidden and hidden becomes
            // shown.
            HideDetails(mDetailsVisible);
        }

        private void ExceptionDialog_Load(object sender, EventArgs e)
        {

        }

        private void buttonCopy_Click(object sender, EventArgs e)
        {
            // start holds the selection length and length holds its start, so Select(length,
            // start) restores the user's selection after SelectAll and Copy.
            int start = this.mDetails.SelectionLength;
            int length = this.mDetails.SelectionStart;
            this.mDetails.SelectAll();
            this.mDetails.Copy();
            this.mDetails.Select(length, start);
        }

        private void LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // LinkData is the target stored by Populate; any failure to launch it is ignored
                // so the dialog stays open.
                System.Diagnostics.Process.Start(e.Link.LinkData as string);
            }
            catch
            {
 
            }
        }

        #endregion
    }
}
