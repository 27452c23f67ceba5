/*
 * Read-only report definition: title, module, report-type flags, creator, data context, paper
 * size, unit and orientation. It also implements IReferenceItem as a flat item so it can sit in
 * reference lists: no parent, no children, and the title serves as name and full name. Rows load
 * through GetROReportItem and Fetch, whose ordinals follow the GetSelectProperties order, while
 * NewROReportItem builds a partial copy from an editable ReportItem. The Is… properties and
 * MustUseBase each test one bit of the ReportType flags through GetReportType.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.QueryBuilder;
using CSLA.Data;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable()]
    public class ROReportItem : BacchusReadOnlyBase, IROReportItem, IReferenceItem
    {
        #region Members

        private ModuleKey mModuleKey;
        private ReportType mReportType;
        private string mTitle = string.Empty;
        /// <summary>
        /// -1 when no creator has been loaded.
        /// </summary>
        private int mCreatedByPersonID = -1;
        /// <summary>
        /// Starts at 1 and is replaced by the Context column on fetch.
        /// </summary>
        private int mDataContext = 1;

        /// <summary>
        /// The paper, unit and orientation fields stay 0, empty or false unless Fetch loads them;
        /// NewROReportItem does not set them.
        /// </summary>
        private int mPaperKind;
        private string mPaperName = string.Empty;
        private int mPaperWidth;
        private int mPaperHeight;

        private int mReportUnit;
        private bool mLandscape;
        #endregion

        #region Constructor

        private ROReportItem()
        {
        }
        #endregion

        #region Properties

        public string Name
        {
            get { return mTitle; }
        }
        
        public string FullName
        {
            get {return mTitle;}
        }

        /// <summary>
        /// Report items are never hierarchical: ParentID is always -1 and HasChildren always false.
        /// </summary>
        public bool IsHierarchical
        {
            get {return false;}
        }

        public int ParentID
        {
            get {return -1;  }
        }

        public bool HasChildren
        {
            get { return false; }
        }

        /// <summary>
        /// Copying from a generic reference item is not supported and always throws; the
        /// BacchusReadOnlyBase overload is the one that copies.
        /// </summary>
        public void ApplyValues(IReferenceItem fromItem)
        {
            throw new NotSupportedException();
        }

        public string Title
        {
            get { return mTitle; }
        }

        public ModuleKey ModuleKey
        {
            get { return mModuleKey; }
        }

        public ReportType ReportType
        {
            get { return mReportType; }
        }

        public int CreatedByPersonID
        {
            get { return mCreatedByPersonID; }
        }

        public int DataContext
        {
            get { return mDataContext; }
        }

        public int PaperKind
        {
            get { return mPaperKind; }
        }

        public string PaperName
        {
            get { return mPaperName; }
        }

        public int PaperWidth
        {
            get { return mPaperWidth; }
        }

        public int PaperHeight
        {
            get { return mPaperHeight; }
        }

        public int ReportUnit
        {
            get { return mReportUnit; }
        }

        public bool Landscape
        {
            get { return mLandscape; }
        }

        public bool IsBaseReport
        {
            get { return GetReportType(ReportType.Base); }
        }

        public bool IsDetailsReport
        {
            get { return GetReportType(ReportType.Details); }
        }

        public bool IsListReport
        {
            get { return GetReportType(ReportType.List); }
        }

        public bool IsCalendarReport
        {
            get { return GetReportType(ReportType.Calendar); }
        }

        public bool IsDefaultReport
        {
            get { return GetReportType(ReportType.Default); }
        }

        public bool IsFactorySetReport
        {
            get { return GetReportType(ReportType.FactorySet); }
        }

        public bool IsPublishedReport
        {
            get { return GetReportType(ReportType.Published); }
        }

        public bool MustUseBase
        {
            get { return GetReportType(ReportType.MustUseBase); }
        }

        /// <summary>
        /// Bitwise test of one flag against the stored value. Example: with ReportType holding Base
        /// and Published together, IsBaseReport and IsPublishedReport are true and IsListReport is
        /// false. Because the test is a non-zero AND, a flag defined as zero always reads false.
        /// </summary>
        private bool GetReportType(ReportType reportType)
        {
            return ((ReportType & reportType) != 0);
        }

        #endregion

        /// <summary>
        /// Copies only the title, read through Name, and the report type from another ROReportItem;
        /// all other fields, and any input of another type, leave this item unchanged.
        /// </summary>
        public override void ApplyValues(BacchusReadOnlyBase roObject)
        {
            ROReportItem reportItem = roObject as ROReportItem;
            if (reportItem != null)
            {
                this.mTitle = reportItem.Name;
                this.mReportType = reportItem.ReportType;
            }
        }

        /// <summary>
        /// Returns the title, the same text that Name, FullName and FriendlyName give.
        /// </summary>
        public override string ToString()
        {
            return this.Title;
        }

        #region CSLA

        internal static ROReportItem GetROReportItem(SafeDataReader reader, bool textBased)
        {
            ROReportItem reportItem = new ROReportItem();
            reportItem.Fetch(reader, textBased);
            return reportItem;
        }

        /// <summary>
        /// Copies only ID, title and report type; module, creator, context and paper settings keep
        /// their defaults, such as CreatedByPersonID -1 and DataContext 1.
        /// </summary>
        internal static ROReportItem NewROReportItem(ReportItem reportItem)
        {
            ROReportItem roReportItem = new ROReportItem();
            roReportItem.SetID(reportItem.ID);
            roReportItem.mTitle = reportItem.Title;
            roReportItem.mReportType = reportItem.ReportType;
            return roReportItem;
        }

        /// <summary>
        /// Twelve columns in the order the ordinal branch of Fetch reads them, 0 through 11; the
        /// Context column fills DataContext.
        /// </summary>
        public static FieldCollection GetSelectProperties()
        {
            FieldCollection mFieldCollection = new FieldCollection();

            mFieldCollection.Add(new Field(new string[] { "ReportItem.ID" }));
            mFieldCollection.Add(new Field(new string[] { "ReportItem.ModuleKey" }));
            mFieldCollection.Add(new Field(new string[] { "ReportItem.ReportType" }));
            mFieldCollection.Add(new Field(new string[] { "ReportItem.Title" }));
            mFieldCollection.Add(new Field(new string[] { "ReportItem.CreatedByPersonID" }));
            mFieldCollection.Add(new Field(new string[] { "ReportItem.Context" }));

            mFieldCollection.Add(new Field(new string[] {"ReportItem.PaperKind"}));
            mFieldCollection.Add(new Field(new string[] {"ReportItem.PaperName"}));
            mFieldCollection.Add(new Field(new string[] {"ReportItem.PaperWidth"}));
            mFieldCollection.Add(new Field(new string[] {"ReportItem.PaperHeight"}));

            mFieldCollection.Add(new Field(new string[] {"ReportItem.ReportUnit"}));
            mFieldCollection.Add(new Field(new string[] {"ReportItem.Landscape"}));

            return mFieldCollection;
        }

        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            if (textBased)
            {
                SetID(reader.GetInt32("ID"));
                // Integers are cast to the enums with no range check, so an undefined number
                // becomes an enum value with no name.
                mModuleKey = (ModuleKey)reader.GetInt32("ModuleKey");
                mReportType = (ReportType)reader.GetInt32("ReportType");
                mTitle = reader.GetString("Title");
                mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
                mDataContext = reader.GetInt32("Context");

                mPaperKind = reader.GetInt32("PaperKind");
                mPaperName = reader.GetString("PaperName");
                mPaperWidth = reader.GetInt32("PaperWidth");
                mPaperHeight = reader.GetInt32("PaperHeight");

                mReportUnit = reader.GetInt32("ReportUnit");
                mLandscape = reader.GetBoolean("Landscape");
                return;
            }

            // Ordinal branch: positions follow GetSelectProperties, from ID at 0 to Landscape at
            // 11.
            SetID(reader.GetInt32(0));
            mModuleKey = (ModuleKey)reader.GetInt32(1);
            mReportType = (ReportType)reader.GetInt32(2);
            mTitle = reader.GetString(3);
            mCreatedByPersonID = reader.GetInt32(4);
            mDataContext = reader.GetInt32(5);

            mPaperKind = reader.GetInt32(6);
            mPaperName = reader.GetString(7);
            mPaperWidth = reader.GetInt32(8);
            mPaperHeight = reader.GetInt32(9);

            mReportUnit = reader.GetInt32(10);
            mLandscape = reader.GetBoolean(11);
        }
        #endregion

        /// <summary>
        /// Resolves through FullName to the title.
        /// </summary>
        public string FriendlyName
        {
            get { return FullName; }
        }
    }
}
