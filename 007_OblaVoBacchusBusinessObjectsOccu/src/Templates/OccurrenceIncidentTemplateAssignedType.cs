/*
 * Represents one report type assigned to an occurrence incident template, held as a child item
 * inside OccurrenceIncidentTemplateAssignedTypesCollection. A new item is built from an
 * ROReportType, taking its ID and FullName, and a stored item is filled from a data reader row.
 * The item's ID is the report type's ID, and ParentID is the template's ID. On insert it first
 * runs an association check and stops with a concurrency exception on a bad result; otherwise it
 * writes the assignment and raises an AssociatedToTemplate event. Delete unassigns by ID and
 * raises DisassociateFromTemplate.
 */
using System;
using System.Data;
using System.Collections.ObjectModel;
using Csla;
using Csla.Data;
using Csla.Validation;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Core.Exceptions;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Core.Assignment;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Templates
{
    [Serializable()]
    public class OccurrenceIncidentTemplateAssignedType : BacchusBusinessBase<OccurrenceIncidentTemplateAssignedType>, IAssignedReferenceItem
    {
        #region variables

        private string mTypeDescription = string.Empty;

        #endregion

        #region constructors

        private OccurrenceIncidentTemplateAssignedType()
        {
            // Marked as a child so it is saved through its parent collection, not on its own.
            MarkAsChild();
        }

        private OccurrenceIncidentTemplateAssignedType(ROReportType reportType)
            : this()
        {
            // The item reuses the report type's ID as its own, and DoInsertUpdate later sends that
            // ID as ReportTypeID.
            SetID(reportType.ID);
            mTypeDescription = reportType.FullName;
        }

        #endregion

        #region IAssignedReferenceItem Methods

        public OccurrenceIncidentTemplate GetParentTemplate()
        {
            // Parent is the owning collection, so this returns null while the item is not in a
            // collection.
            if (Parent != null)
                return ((OccurrenceIncidentTemplateAssignedTypesCollection)Parent).GetParentTemplate();
            else
                return null;
        }

        #endregion // IAssignedReferenceItem Methods

        #region properties

        public string Description
        {
            get { return mTypeDescription; }
        }

        #endregion

        #region factory methods

        public static OccurrenceIncidentTemplateAssignedType NewOccurrenceIncidentTemplateAssignedType(ROReportType reportType)
        {
            return new OccurrenceIncidentTemplateAssignedType(reportType);
        }

        /// <summary>
        /// The reader must be positioned on a row with ID, OccurrenceIncidentTemplateID and
        /// Description columns.
        /// </summary>
        internal static OccurrenceIncidentTemplateAssignedType GetOccurrenceIncidentTemplateAssignedType(SafeDataReader reader)
        {
            OccurrenceIncidentTemplateAssignedType assignedType = new OccurrenceIncidentTemplateAssignedType();
            assignedType.Fetch(reader, true);

            return assignedType;
        }

        #endregion

        #region db methods

        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            SetID(reader.GetInt32("ID"));
            SetParentID(reader.GetInt32("OccurrenceIncidentTemplateID"));

            mTypeDescription = reader.GetString("Description");

            base.Fetch(reader, textBased);
        }

        protected override void DoDeleteUpdate(UpdateEventArgs args)
        {
            // The assignment is removed by this item's ID, which is the report type ID.
            DatabaseHelper.ExecuteNonQuery("UnassignTemplateFromReportTypeByID", ConnectionFactory.GetParameter("ID", ID, -1), ConnectionID);
            args.AddEvent("ReportType", "DisassociateFromTemplate", this);
        }

        protected override void DoInsertUpdate(UpdateEventArgs args)
        {
            int result = -1;

            // Reads the current association for this report type, taking the first column of the
            // first row as the result.
            using (SafeDataReader result_Reader = new SafeDataReader(DatabaseHelper.ExecuteReader("CheckReportTypeOccurrenceIncidentTemplateAssociation", ConnectionFactory.GetParameter("ID", ID, -1), ConnectionID)))
            {
                if (result_Reader.Read())
                    result = result_Reader.GetInt32(0);
                else
                    result = int.MinValue;
            }

            // Example: no row gives the deleted message, a result of 3 gives the already-assigned
            // message, and 0 adds no rule, so the insert can go ahead.
            if (result == int.MinValue)
                ValidationRules.CheckRule(CommonRuleFactory.GetAssertErrorRule("ObjectConcurrency", Strings.SReportTypeDeleted));
            else if (result > 0)
                ValidationRules.CheckRule(CommonRuleFactory.GetAssertErrorRule("ObjectConcurrency", Strings.SReportTypeOccurrenceIncidentTemplateAssigned));

            // IsValid also counts any other broken rule, so any failure ends in
            // BacchusConcurrencyException and nothing is inserted.
            if (IsValid)
            {
                Collection<IDataParameter> Params = new Collection<IDataParameter>();
                Params.Add(ConnectionFactory.GetParameter("ReportTypeID", ID, -1));
                Params.Add(ConnectionFactory.GetParameter("TemplateID", ParentID, -1));

                DatabaseHelper.ExecuteNonQuery("AssignTemplateToReportType", Params, ConnectionID);
                args.AddEvent("ReportType", "AssociatedToTemplate", this);
            }
            else
                throw new Bacchus.Core.Exceptions.BacchusConcurrencyException();
        }

        #endregion

        protected override OccurrenceIncidentTemplateAssignedType GetServerObject(IBacchusGenericBusinessBase parentServerObject)
        {
            // Looks the item up by ID in the parent template's AssignedTypes. With no parent
            // server object it returns null.
            return parentServerObject == null ? null : (parentServerObject as OccurrenceIncidentTemplate).AssignedTypes.ItemByID(ID);
        }

        protected override void ReFetch()
        {
        }
    }
}
