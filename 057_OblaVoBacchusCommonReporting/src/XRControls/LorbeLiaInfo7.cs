using System;
using System.ComponentModel;
using DevExpress.XtraReports.Design;
using DevExpress.XtraReports.Localization;
using DevExpress.XtraReports.Serialization;
using DevExpress.XtraReports.UI;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.Common.Reporting.XRControls
{
    /// <summary>
    /// Prints one value of the SimpleReport it is placed on, chosen by Field; the successor of the
    /// obsolete LorbeLiaInfo and the base of the LorbeLia* controls.
    /// </summary>
    public class LorbeLiaInfo7 : XRControl
    {
        protected SpecialField mField;
        private string mFormat = String.Empty;

        #region Properties
        [Description("Gets or sets the value of the Field type.")]
        [DefaultValue(SpecialField.ReportTitle)]
        [SRCategory(ReportStringId.CatData)]
        public SpecialField Field
        {
            get { return mField; }
            set { mField = value; }
        }

        [Description("Gets or sets the format for the auxiliary information (e.g. date) placed on a report page.")]
        [DefaultValue("")]
        [SRCategory(ReportStringId.CatData)]
        public string Format
        {
            get { return mFormat; }
            set { mFormat = value ?? String.Empty; }
        }

        /// <summary>
        /// An empty Format falls back to "{0:D}", the long date pattern of the current culture.
        /// </summary>
        string DateFormat
        {
            get { return mFormat.Length > 0 ? mFormat : "{0:D}"; }
        }

        [Bindable(false), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override string Text
        {
            get { return GetText(); }
            set { base.Text = value; }
        }
        #endregion

        /// <summary>
        /// Yields an empty string when the control is not placed in a SimpleReport, when Field
        /// matches no case, or when anything throws, so a faulty value never stops report
        /// rendering.
        /// </summary>
        internal string GetText()
        {
            try
            {
                if (GetReport() is SimpleReport report)
                {
                    switch (Field)
                    {
                        case SpecialField.ReportTitle:
                            return report.Title;
                        case SpecialField.ModuleName:
                            return report.ModuleName;
                        case SpecialField.Author:
                            return report.Author;
                        case SpecialField.LorbeLiaUserName:
                            // The signed-in user at render time, so a saved report shows whoever
                            // prints it.
                            return IdentityUtils.GetCurrentUserFullName();
                        case SpecialField.DateCreated:
                            return string.Format(DateFormat, report.DateCreated);
                        case SpecialField.DateModified:
                            return string.Format(DateFormat, report.DateModified);
                        case SpecialField.SelectionCriteria:
                            return report.SearchCriteria;
                    }
                }
            }
            catch
            {
            }
            return string.Empty;
        }

        protected override void DeserializeProperties(XRSerializer serializer)
        {
            base.DeserializeProperties(serializer);
            mField = (SpecialField)serializer.DeserializeEnum(nameof(Field), typeof(SpecialField), SpecialField.ReportTitle);
            mFormat = serializer.DeserializeString(nameof(Format), string.Empty);
        }

        protected override void SerializeProperties(XRSerializer serializer)
        {
            base.SerializeProperties(serializer);
            serializer.SerializeEnum(nameof(Field), mField);
            serializer.SerializeString(nameof(Format), mFormat);
        }
    }
}
