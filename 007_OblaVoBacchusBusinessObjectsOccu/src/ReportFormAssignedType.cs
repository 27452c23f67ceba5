/*
 * Represents one report type assigned to a report form, as a child object saved through its
 * parent. A new instance is built from a ROReportType, taking its ID and full name. A stored
 * instance is read from a data reader, which also supplies the form ID and the form's active and
 * archived flags. On insert, the association is checked first and then written. On delete, it is
 * removed. In both cases a "ReportType" event is added to the update arguments.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;
using Csla;
using Csla.Validation;
using System.Data;
using Csla.Data;

using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Core.Assignment;
using OblaVo.Bacchus.DataAccess;
using Microsoft.Win32;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
	[Serializable]
	public class ReportFormAssignedType : BacchusBusinessBase<ReportFormAssignedType>, IAssignedReferenceItem
	{
		/// <summary>
		/// MarkAsChild makes this object part of its parent's save rather than savable on its own.
		/// </summary>
		private ReportFormAssignedType()
		{
			//Prevent direct create
			MarkAsChild();
		}
        private ReportFormAssignedType(ROReportType reportType)
            : this()
        {
            SetID(reportType.ID);
            mTypeDescription = reportType.FullName;
        }


        bool mReportFormIsActive = false;
        bool mReportFormIsArchived = false;
        string mTypeDescription = String.Empty;


        public bool ReportFormIsArchived
        {
            get { return mReportFormIsArchived; }
        }
        public string Description
		{
			get 
			{
				return mTypeDescription;
			}
		}

        public bool ReportFormIsActive
        {
            get { return mReportFormIsActive; }
        }

        public static ReportFormAssignedType NewReportFormAssignedType(ROReportType reportType)
		{
			return new ReportFormAssignedType(reportType);
		}

		internal static ReportFormAssignedType GetReportFormAssignedType(SafeDataReader reader)
		{
			ReportFormAssignedType obj = new ReportFormAssignedType();
			obj.Fetch(reader, true);
			return obj;
		}


		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			SetID(reader.GetInt32("ID"));
			// The parent ID is the report form ID, later passed as the ReportFormID parameter when
			// associating.
			SetParentID(reader.GetInt32("ReportFormID"));
			mTypeDescription = reader.GetString("Description");
            this.mReportFormIsActive = reader.GetBoolean("ReportFormIsActive");
            this.mReportFormIsArchived = reader.GetBoolean("ReportFormIsArchived");

			// The base fetch runs after this type's own columns are read.
			base.Fetch(reader, textBased);
		}

		protected override void DoDeleteUpdate(UpdateEventArgs args)
		{
		    // Removes the type-form link by this object's ID, then records a DisassociateFromForm
		    // event with this object as its value.
		    DatabaseHelper.ExecuteNonQuery("DisassociateReportTypeReportForm", ConnectionFactory.GetParameter("ID", ID, -1, "Sql"), ConnectionID);

            args.AddEvent("ReportType", "DisassociateFromForm", this);
		}

		protected override void DoInsertUpdate(UpdateEventArgs args)
		{
		    // castID holds the first column of the check's row. int.MinValue marks that no row
		    // came back.
		    int castID = -1;
		    using (SafeDataReader rdr = new SafeDataReader(DatabaseHelper.ExecuteReader("CheckReportTypeReportFormAssociation", ConnectionFactory.GetParameter("ID", ID, -1, "Sql"), ConnectionID)))
		    {
		        if (rdr.Read())
		            castID = rdr.GetInt32(0);
		        else
		        {
		            castID = int.MinValue;
		        }
		    }

		    // No row means the report type no longer exists. A positive value means it is already
		    // assigned, for example a returned 3 fails with the assigned message. Zero or a
		    // negative value passes.
		    if (castID == int.MinValue)
		    {
		        ValidationRules.CheckRule(CommonRuleFactory.GetAssertErrorRule("ObjectConcurrency", Strings.SReportTypeDeleted));
		    }
		    else if (castID > 0)
		    {
		        //Not related to a concurrency exception as the field cannot be edited.
		        ValidationRules.CheckRule(CommonRuleFactory.GetAssertErrorRule("ObjectConcurrency", Strings.SReportTypeReportFormAssigned));
		    }

		    // A failed rule from either check leaves IsValid false, so the insert throws
		    // BacchusConcurrencyException instead of writing.
		    if (IsValid)
		    {

                Collection<IDataParameter> parameters = new Collection<IDataParameter>();
                parameters.Add(ConnectionFactory.GetParameter("ID", this.ID, -1, "Sql"));
                // ParentID supplies the form the type is linked to.
                parameters.Add(ConnectionFactory.GetParameter("ReportFormID", this.ParentID, -1, "Sql"));
                DatabaseHelper.ExecuteNonQuery("AssociateReportTypeReportForm", parameters, ConnectionID, null);

                args.AddEvent("ReportType", "AssociatedToForm", this);
            }
            else
                throw new OblaVo.Bacchus.Core.Exceptions.BacchusConcurrencyException();
		}


		/// <summary>
		/// Finds the matching item by ID in the parent ReportForm's AssignedTypes, or returns null
		/// when there is no parent.
		/// </summary>
		protected override ReportFormAssignedType GetServerObject(IBacchusGenericBusinessBase parentServerObject)
		{
			if (parentServerObject != null)
				return (parentServerObject as ReportForm).AssignedTypes.ItemByID(this.ID);

			return null;
		}


		protected override void ReFetch()
		{
		}
	}
}
