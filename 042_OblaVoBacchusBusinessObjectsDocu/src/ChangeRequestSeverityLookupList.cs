/*
 * A flat, read-only lookup of change request severities, holding ROChangeRequestSeverity items in
 * a BacchusLookupCollectionBase. The base class loads it using the procedure name
 * SelectChangeRequestSeverities and the fetch context "ChangeRequestSeverity". Field selection and
 * row mapping are delegated to ROChangeRequestSeverity. The empty and unfiltered lists register on
 * the "ChangeRequestSeverity" channel, the same one the editable severity list uses.
 * NewROFromRootObject builds read-only entries from updated editable severities.
 */
#region Using Statements

using System;
using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.BusinessObjects.Documents;
using OblaVo.Bacchus.Security.Common;

using OblaVo.QueryBuilder;
using OblaVo.CSLAUtils.Session;

using OblaVo.Filters.Conditions;

#endregion

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    /// <summary>
    /// Summary description for ChangeRequestSeverityLookupList.
    /// </summary>
    [Serializable()]
    public class ChangeRequestSeverityLookupList : BacchusLookupCollectionBase
    {
        #region Business Methods
        public ROChangeRequestSeverity this[int index]
        {
            get
            {
                // Yields null when the item at that index is not an ROChangeRequestSeverity.
                return List[index] as ROChangeRequestSeverity;
            }
        }
        #endregion

        #region Factory Methods

        private ChangeRequestSeverityLookupList()
        { /* require use of factory methods */ }

        public static ChangeRequestSeverityLookupList NewChangeRequestSeverityLookupList()
        {
            ChangeRequestSeverityLookupList returnValue = new ChangeRequestSeverityLookupList();
            returnValue.RegisterToChannel("ChangeRequestSeverity");
            return returnValue;
        }

        public static ChangeRequestSeverityLookupList GetChangeRequestSeverityLookupList()
        {
            ChangeRequestSeverityLookupList returnValue = Session2.Instance().GetList(new DefaultCriteria(typeof(ChangeRequestSeverityLookupList))) as ChangeRequestSeverityLookupList;
            // Without a non-null result from the session, this registration call throws.
            returnValue.RegisterToChannel("ChangeRequestSeverity");
            return returnValue;
        }

        public static ChangeRequestSeverityLookupList GetChangeRequestSeverityLookupList(Condition condition)
        {
            // Unlike the unfiltered overload, this DynamicCriteria fetch is not registered on the
            // channel.
            return Session2.Instance().GetList(new DynamicCriteria(condition, typeof(ChangeRequestSeverityLookupList))) as ChangeRequestSeverityLookupList;
        }
        #endregion

        #region Overrides
        public override bool IsHierarchical
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region Data Access
        protected override FieldCollection GetSelectFields()
        {
            return ROChangeRequestSeverity.GetSelectProperties();
        }
        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            // textBased is passed through unchanged to the item factory.
            return ROChangeRequestSeverity.GetROChangeRequestSeverity(reader, textBased);
        }
        protected override string FetchContext
        {
            get
            {
                return "ChangeRequestSeverity";
            }
        }
        protected override string FetchSprocName
        {
            get
            {
                return "SelectChangeRequestSeverities";
            }
        }
        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
        {
            // A ChangeRequestSeverity is turned into a new ROChangeRequestSeverity built from it.
            // Any other business object yields null, so this method produces no read-only item for
            // it.
            if (updatedObject is ChangeRequestSeverity )
            {
                return ROChangeRequestSeverity.NewROChangeRequestSeverity(updatedObject as ChangeRequestSeverity );
            }
            return null;
        }

        #endregion

   }
}
