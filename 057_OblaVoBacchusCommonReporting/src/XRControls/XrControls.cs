/*
 * Defines report controls that each print one report-level value, picked by a SpecialField member,
 * as their text. LorbeLiaInfo builds its Text afresh on every read from the SimpleReport that
 * contains it, formats dates with Format or a long-date default, and saves Field and Format
 * through the XtraReports serializer. The subclasses, derived from LorbeLiaInfo7, preset Field in
 * their constructors so a control placed in the designer already targets one value.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using DevExpress.XtraReports;
using DevExpress.XtraReports.Design;
using DevExpress.XtraReports.Localization;
using DevExpress.XtraReports.Serialization;
using DevExpress.XtraReports.UI;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.Common.Reporting.XRControls
{
    /// <summary>
    /// Selects which report value a LorbeLiaInfo control prints; the subclasses below each fix one
    /// member in their constructor.
    /// </summary>
    public enum SpecialField
    {
        ReportTitle,
        ModuleName,
        Author,
        LorbeLiaUserName,
        DateCreated,
        DateModified,
        SelectionCriteria
    }

    /// <summary>
    /// Marked obsolete with the error flag, so any code that references this class fails to
    /// compile.
    /// </summary>
    [Obsolete("Use LorbeLiaInfo7 instead for DevExpress v7+ compatiibility.", true)]
    public class LorbeLiaInfo : XRControl
    {
        /// <summary>
        /// Starts at ReportTitle, the first enum member, which matches the DefaultValue attribute
        /// on Field.
        /// </summary>
        protected SpecialField mField;
        /// <summary>
        /// An empty string means dates fall back to the default pattern in DateFormat.
        /// </summary>
        private string mFormat = String.Empty;

        #region Properties
        [Description("Gets or sets the value of the Field type.")]
        [DefaultValue(SpecialField.ReportTitle)]
        [SRCategory(ReportStringId.CatData)]
        public SpecialField Field
        {
            get { return mField; }
            set
            {
                mField = value;
            }
        }

        [Description("Gets or sets the format for the auxiliary information (e.g. date) placed on a report page.")]
        [DefaultValue("")]
        [SRCategory(ReportStringId.CatData)]
        [Editor("DevExpress.XtraReports.Design.FormatStringEditor,DevExpress.XtraReports3.Import", typeof(System.Drawing.Design.UITypeEditor))]
        public string Format
        {
            get { return mFormat; }
            set
            {
                mFormat = value;
            }
        }

        /// <summary>
        /// This is a composite format string for string.Format, so a custom Format needs a
        /// placeholder such as "{0:dd.MM.yyyy}". A bare pattern without braces is printed literally
        /// and no date appears.
        /// </summary>
        string DateFormat
        {
            get
            {
                if (mFormat.Length > 0) return mFormat;
                return "{0:D}";
            }
        }
        /// <summary>
        /// The getter ignores base.Text and recomputes the value each time, so a value given to the
        /// setter is never read back through this property.
        /// </summary>
        [Bindable(false), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override string Text
        {
            get { return GetText(); }
            set { base.Text = value; }
        }
        #endregion

        /// <summary>
        /// Returns an empty string when the control is not inside a SimpleReport, when Field has no
        /// matching case, or when any step throws, for example a FormatException from a malformed
        /// Format.
        /// </summary>
        internal string GetText()
        {
            try
            {
                if (GetReport() is SimpleReport report && report != null)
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
                            // This comes from the current identity, not from the report, so it
                            // shows whoever renders the report.
                            return IdentityUtils.GetCurrentUserFullName();
                        case SpecialField.DateCreated:
                            // With no Format set, "{0:D}" prints the long date pattern of the
                            // current culture.
                            return string.Format(DateFormat, report.DateCreated);
                        case SpecialField.DateModified:
                            return string.Format(DateFormat, report.DateModified);
                        case SpecialField.SelectionCriteria:
                            return report.SearchCriteria;
                        default:
                            break;
                    }
                }
            }
            catch
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// The base properties are read first, then this control's own values. Any missing entry
        /// falls back to ReportTitle or an empty string, matching the DefaultValue attributes. The
        /// fields are assigned directly, not through the property setters.
        /// </summary>
        protected override void DeserializeProperties(XRSerializer serializer)
        {
            base.DeserializeProperties(serializer);
            mField = (SpecialField)serializer.DeserializeEnum(nameof(Field), typeof(SpecialField), SpecialField.ReportTitle);
            mFormat = serializer.DeserializeString(nameof(Format), string.Empty);
        }

        protected override void SerializeProperties(XRSerializer serializer)
        {
            base.SerializeProperties(serializer);
            // The names come from nameof, just as in DeserializeProperties, so renaming a property
            // changes the saved key and older layouts fall back to the defaults.
            serializer.SerializeEnum(nameof(Field), mField);
            serializer.SerializeString(nameof(Format), mFormat);
        }
    }

    /// <summary>
    /// Field here belongs to the LorbeLiaInfo7 base, not to the obsolete LorbeLiaInfo.
    /// </summary>
    public class LorbeLiaReportTitle : LorbeLiaInfo7
    {
        public LorbeLiaReportTitle()
        {
            Field = SpecialField.ReportTitle;
        }
    }
    public class LorbeLiaModuleName : LorbeLiaInfo7
    {
        public LorbeLiaModuleName()
        {
            Field = SpecialField.ModuleName;
        }
    }
    public class LorbeLiaAuthor : LorbeLiaInfo7
    {
        public LorbeLiaAuthor()
        {
            Field = SpecialField.Author;
        }
    }
    public class LorbeLiaUserName : LorbeLiaInfo7
    {
        public LorbeLiaUserName()
        {
            Field = SpecialField.LorbeLiaUserName;
        }
    }
    public class LorbeLiaDateCreated : LorbeLiaInfo7
    {
        public LorbeLiaDateCreated()
        {
            Field = SpecialField.DateCreated;
        }
    }
    public class LorbeLiaDateModified : LorbeLiaInfo7
    {
        public LorbeLiaDateModified()
        {
            Field = SpecialField.DateModified;
        }
    }

    public class LorbeLiaSelectionCriteria : LorbeLiaInfo7
    {
        public LorbeLiaSelectionCriteria()
        {
            Field = SpecialField.SelectionCriteria;
        }
    }
}
