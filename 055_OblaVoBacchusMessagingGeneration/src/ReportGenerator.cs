/*
 * Renders a stored report layout into a message body, once as HTML and once as plain text. Each
 * render loads the layout bytes from the message setting into a fresh BaseReport and binds it to
 * the given data through ServerReportData. It may add one or two link labels to the top margin
 * band, exports to a temporary file and reads that file back as a string. On HTML export,
 * HtmlItemCreated handlers rewrite link cells: template controls with a NavigateUrl become plain
 * anchors, and each added label's cell gets localized link texts. Calls share no state.
 */
using System;
using System.Text;
using System.Drawing;
using System.IO;
using System.Resources;

using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

using OblaVo.CommonStructures;
using OblaVo.Bacchus.Messaging.ServerInterface;
using OblaVo.Bacchus.ServiceClient;
using System.Linq;

namespace OblaVo.Bacchus.Messaging.Generation
{
	public class ReportGenerator : IDisposable
	{
		#region Fields

		/// <summary>
		/// Set by Dispose(bool); the empty guard there is its only reader, since the class holds
		/// nothing to release.
		/// </summary>
		private bool mDisposed;

		#endregion

		public ReportGenerator()
		{
		}

		#region Public Methods

		/// <summary>
		/// Each body is rendered separately from the same inputs, so the layout is loaded and the
		/// data bound twice.
		/// </summary>
		public MessageBody GenerateMessageBody(ConnectionInfo connInfo, Common.MessageSettingContainer messageSetting, TypedList data, string webLink, string newWebLink)
		{
			MessageBody body = new MessageBody();
			body.HTMLBody = GenerateHTMLMessageBody(connInfo,messageSetting,data, webLink, newWebLink);
			body.PlainTextBody = GeneratePlainTextMessageBody(connInfo,messageSetting,data, webLink, newWebLink);
			return body;
		}

		#endregion

		#region Body Generation
		public string GenerateHTMLMessageBody(ConnectionInfo connInfo, Common.MessageSettingContainer messageSetting, TypedList data, string webLink, string newWebLink)
		{
			string rval;

			using (MemoryStream m = new MemoryStream(messageSetting.GetBody()))
			{
				// GetTempFileName creates an empty file; the outer finally deletes it even when
				// loading or export throws.
				string tempFileName = System.IO.Path.GetTempFileName();
				try
				{
					using (FileStream fs = new FileStream(tempFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
					{
						using(BaseReport rep =  new BaseReport())
						{
							// DataSource stays null while the layout loads and is set only
							// afterwards, so loading does not bind to data.
							rep.DataSource = null;

							try
							{
								// After an InvalidOperationException the report keeps its default
								// layout and export still goes ahead.
								rep.LoadLayout(m);
							}
							catch (InvalidOperationException)
							{
								//the empty template was loaded.
							}

							// The true flag is passed through to ReportData; labels are resolved
							// on the server through connInfo.
							rep.DataSource = new ServerReportData(connInfo, data, true);

							//Add web location link
							XRLabel webLinkControl = null;
							// A null or empty link adds nothing and leaves the top margin band
							// unchanged.
							if (webLink != string.Empty && webLink != null)
							{
								// Requires the layout to yield a TopMarginBand; a null result
								// makes the next line throw.
								TopMarginBand top = (TopMarginBand)rep.GetBandOfType(typeof(TopMarginBand));
								top.Width = rep.Width;
								top.Height = 40;
								webLinkControl = new XRLabel();
								webLinkControl.Text = webLink;
								webLinkControl.Height =40;
								webLinkControl.Width = 600;
								webLinkControl.ForeColor = Color.Blue;
								webLinkControl.Font = new Font("Tahoma",10,FontStyle.Underline);
								// Both link labels sit at (0,0) in the 40-high band, so with both
								// links given they overlap in the layout.
								webLinkControl.Location = new Point(0,0);
								webLinkControl.NavigateUrl = webLink;
								top.Controls.Add(webLinkControl);
								// At HTML export the label's cell is rebuilt by this handler
								// instead of showing the raw URL text.
								webLinkControl.HtmlItemCreated += new HtmlEventHandler(webLinkLabel_HtmlItemCreated);
							}
							//Add new location link               				
              XRLabel newWebLinkControl = null;
							if (newWebLink != string.Empty && newWebLink != null)
							{
								TopMarginBand top = (TopMarginBand)rep.GetBandOfType(typeof(TopMarginBand));
								top.Width = rep.Width;
								top.Height = 40;
								newWebLinkControl = new XRLabel();
								newWebLinkControl.Text = newWebLink;
								newWebLinkControl.Height =40;
								newWebLinkControl.Width = 600;
								newWebLinkControl.ForeColor = Color.Blue;
								newWebLinkControl.Font = new Font("Tahoma",10,FontStyle.Underline);
								newWebLinkControl.Location = new Point(0,0);
								newWebLinkControl.NavigateUrl = newWebLink;
								top.Controls.Add(newWebLinkControl);
                newWebLinkControl.HtmlItemCreated += new HtmlEventHandler(newWebLinkLabel_HtmlItemCreated);
							}
							// Starts at the report itself and walks every control; the two added
							// labels are passed as exclusions so they keep only their own
							// handlers.
							ConvertNavigateUrls(rep, webLinkControl, newWebLinkControl);

							// The message subject is passed into the HTML export options, and the
							// output is encoded as utf-8.
							HtmlExportOptions opt = new HtmlExportOptions("utf-8", messageSetting.Subject);
							rep.ExportToHtml(fs, opt);

							System.IO.StreamReader sr = new System.IO.StreamReader(fs);
							try
							{
								// Writing leaves fs at the end of the exported data; without
								// rewinding, ReadToEnd would return an empty string.
								fs.Position = 0;
								rval = sr.ReadToEnd();
							}
							finally
							{
								// Closing the reader also closes fs; the enclosing using then
								// disposes a closed stream, which FileStream allows.
								sr.Close();
								rep.DataSource = null;
							}
						}
					}
				}
				finally
				{
					// This runs after the using block has closed fs, so the file is no longer open
					// when it is deleted.
					if (File.Exists(tempFileName))
						File.Delete(tempFileName);
				}
			}
			return rval;
		}

		/// <summary>
		/// Same pipeline as the HTML body, but it adds the new link first and does not call
		/// ConvertNavigateUrls, so template link controls get no handler here.
		/// </summary>
		public string GeneratePlainTextMessageBody(ConnectionInfo connInfo, Common.MessageSettingContainer messageSetting, TypedList data,string webLink, string newWebLink)
		{
			string rval;

			using (MemoryStream m = new MemoryStream(messageSetting.GetBody()))
			{
				string tempFileName = System.IO.Path.GetTempFileName();
				try
				{
					using (FileStream fs = new FileStream(tempFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
					{
						using(BaseReport rep =  new BaseReport())
						{
							rep.DataSource = null;

							try
							{
								rep.LoadLayout(m);
							}
							catch (InvalidOperationException)
							{
								//the empty template was loaded.
							}

							rep.DataSource = new ServerReportData(connInfo, data, true);

							//Add new location link               				
							XRLabel newWebLinkControl = null;
							if (newWebLink != string.Empty && newWebLink != null)
							{
								TopMarginBand top = (TopMarginBand)rep.GetBandOfType(typeof(TopMarginBand));
								top.Width = rep.Width;
								top.Height = 40;
								newWebLinkControl = new XRLabel();
								newWebLinkControl.Text = newWebLink;
								newWebLinkControl.Height =40;
								newWebLinkControl.Width = 600;
								newWebLinkControl.ForeColor = Color.Blue;
								newWebLinkControl.Font = new Font("Tahoma",10,FontStyle.Underline);
								newWebLinkControl.Location = new Point(0,0);
								newWebLinkControl.NavigateUrl = newWebLink;
								top.Controls.Add(newWebLinkControl);
								newWebLinkControl.HtmlItemCreated += new HtmlEventHandler(newWebLinkLabel_HtmlItemCreated);
							}
							//Add web location link
							XRLabel webLinkControl = null;
							if (webLink != string.Empty && webLink != null)
							{
								TopMarginBand top = (TopMarginBand)rep.GetBandOfType(typeof(TopMarginBand));
								top.Width = rep.Width;
								top.Height = 40;
								webLinkControl = new XRLabel();
								webLinkControl.Text = webLink;
								webLinkControl.Height =40;
								webLinkControl.Width = 600;
								webLinkControl.ForeColor = Color.Blue;
								webLinkControl.Font = new Font("Tahoma",10,FontStyle.Underline);
								webLinkControl.Location = new Point(0,0);
								webLinkControl.NavigateUrl = webLink;
								top.Controls.Add(webLinkControl);
								webLinkControl.HtmlItemCreated += new HtmlEventHandler(webLinkLabel_HtmlItemCreated);
							}

							// Text columns are separated by four tab characters.
							TextExportOptions opt = new TextExportOptions("\t\t\t\t", System.Text.Encoding.Default);
							rep.ExportToText(fs, opt);

							System.IO.StreamReader sr = new System.IO.StreamReader(fs);
							try
							{
								fs.Position = 0;
								rval = sr.ReadToEnd();
							}
							finally
							{
								sr.Close();
								rep.DataSource = null;
							}
						}
					}
				}
				finally
				{
					if (File.Exists(tempFileName))
						File.Delete(tempFileName);
				}
			}

			return rval;
		}

		/// <summary>
		/// Exclusion compares references. With only webLink given, excludeControl2 is null, so only
		/// the web label is skipped.
		/// </summary>
		private void ConvertNavigateUrls(XRControl control, XRControl excludeControl, XRControl excludeControl2)
		{
			//exclude a given controll
			if (control == excludeControl || control == excludeControl2)
				return;

			if (control.NavigateUrl != string.Empty)
				control.HtmlItemCreated += new HtmlEventHandler(Control_HtmlItemCreated);

			XRControlCollection ctrls = control.Controls;
			// A control whose Controls is null ends the recursion on that branch.
			if (ctrls != null)
			{
				foreach (XRControl ctrl in ctrls)
				{
					ConvertNavigateUrls(ctrl, excludeControl, excludeControl2);
				}
			}

		}

		/// <summary>
		/// The sender is the control that ConvertNavigateUrls attached this handler to.
		/// </summary>
		private void Control_HtmlItemCreated(object sender,HtmlEventArgs e)
		{
			XRControl ctrl = sender as XRControl;
			// The exported content is dropped so the anchor set below is the cell's only content.
			e.ContentCell.Controls.Clear();
			// The cell content is replaced by a plain anchor. URL and text are HTML-encoded, so
			// "&" becomes "&amp;".
			e.ContentCell.InnerHtml = string.Format( "<a href='{0}'>{1}</a>", System.Net.WebUtility.HtmlEncode(ctrl.NavigateUrl), System.Net.WebUtility.HtmlEncode(ctrl.Text));
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		#region Protected Methods
		/// <summary>
		/// Neither branch releases anything, so repeated calls only set the flag again.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!mDisposed)
			{
			}
			mDisposed = true;
		}

		#endregion
		#region Private Methods
		/// <summary>
		/// Dispose calls SuppressFinalize, so this runs only for instances that were never
		/// disposed.
		/// </summary>
		~ReportGenerator()
		{
			Dispose(false);
		}
		#endregion

		/// <summary>
		/// If the cell already holds an anchor whose text is the SLocateRecordNewWebLink resource,
		/// that anchor is kept, followed by a break. The cell then ends with an anchor showing the
		/// SLocateRecordWebLink text and pointing to the sender's NavigateUrl.
		/// </summary>
		private void webLinkLabel_HtmlItemCreated(object sender, HtmlEventArgs e)
		{
			var Controls = e.ContentCell.Controls;
			// The match is on localized text, so an anchor whose text differs from the current
			// resource string is dropped by the Clear below.
			var newController = Controls.OfType<DevExpress.XtraPrinting.HtmlExport.Controls.DXHtmlAnchor>().FirstOrDefault(c => c.InnerText == Resources.MessagingStrings.GetResourceString("SLocateRecordNewWebLink"));
			Controls.Clear();

			if (newController != null)
			{
				Controls.Add(newController);
				Controls.Add(new DevExpress.XtraPrinting.HtmlExport.Controls.DXHtmlLiteralControl("<br />"));
			}

			// The label's visible text, the raw URL, is replaced by the localized link text; only
			// the href keeps the URL.
			Controls.Add(new DevExpress.XtraPrinting.HtmlExport.Controls.DXHtmlAnchor() { InnerText = Resources.MessagingStrings.GetResourceString("SLocateRecordWebLink"), HRef = ((XRControl)sender).NavigateUrl });
		}

		/// <summary>
		/// Mirror of webLinkLabel_HtmlItemCreated: it keeps an existing web-link anchor first, then
		/// adds the new-web-link anchor for the sender.
		/// </summary>
		private void newWebLinkLabel_HtmlItemCreated(object sender, HtmlEventArgs e)
		{
			var Controls = e.ContentCell.Controls;
			var webController = Controls.OfType<DevExpress.XtraPrinting.HtmlExport.Controls.DXHtmlAnchor>().FirstOrDefault(c => c.InnerText == Resources.MessagingStrings.GetResourceString("SLocateRecordWebLink"));
			Controls.Clear();

			if (webController != null)
			{
				Controls.Add(webController);
				Controls.Add(new DevExpress.XtraPrinting.HtmlExport.Controls.DXHtmlLiteralControl("<br />"));
			}

			Controls.Add(new DevExpress.XtraPrinting.HtmlExport.Controls.DXHtmlAnchor() { InnerText = Resources.MessagingStrings.GetResourceString("SLocateRecordNewWebLink"), HRef = ((XRControl)sender).NavigateUrl });
		}
	}
}
