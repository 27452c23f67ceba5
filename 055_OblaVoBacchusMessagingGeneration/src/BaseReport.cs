using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;

using DevExpress.XtraReports.UI;

namespace OblaVo.Bacchus.Messaging.Generation
{
    /// <summary>
    /// Summary description for BaseReport.
    /// </summary>
    public class BaseReport :  OblaVo.Bacchus.Common.Reporting.SimpleReport
    {
        private DevExpress.XtraReports.UI.DetailBand Detail;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// A blank A4 layout with a single white detail band and nothing placed on it.
        /// </summary>
        public BaseReport()
        {
            // Required for Designer support
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // Detail is created in InitializeComponent and added to Bands, so it is disposed
                // here along with the designer container.
                Detail.Dispose();
                if (components != null) components.Dispose();
            }
            base.Dispose( disposing );
        }
		
        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();

            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();

            // 
            // Detail
            // 
            this.Detail.BackColor = System.Drawing.Color.White;
            this.Detail.Height = 338;
            this.Detail.Name = "Detail";

            this.ReportPrintOptions.DetailCountOnEmptyDataSource = 0;

            // 
            // Report
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail});
            this.Margins = new System.Drawing.Printing.Margins(35, 35, 20, 50);
            this.PageHeight = 1169;
            this.PageWidth = 827;
            this.PaperKind = System.Drawing.Printing.PaperKind.A4;

            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }
        #endregion
    }

}
