/*
 * Links a person to a job role as a read-only child row whose title, description and
 * responsibilities come from a JobRole or from a data reader. The job role's ID serves as this
 * object's ID, and the person's ID is the parent ID. Saving writes only that pair of IDs, and an
 * insert is skipped when the database already counts a link for the pair.
 */
using System;
using System.Collections;
using System.Data;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.DataProvider;
using OblaVo.Bacchus.Security.Common;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.Traceability;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    [Serializable()]
    [AuditLogFriendlyName("Title")]
    public class PersonJobRole : BacchusBusinessBase2
    {
        string mTitle = string.Empty;        
        string mDescription = string.Empty;
        string mResponsibilities = string.Empty;

        /// <summary>
        /// Private, so only the factories below create instances; MarkAsChild ties saving to the
        /// parent.
        /// </summary>
        private PersonJobRole() : base()
        {
            MarkAsChild();
        }

        private PersonJobRole(JobRole role) : this()
        {
            // The job role's own ID becomes this link's ID, so the link has no separate
            // identifier.
            SetID(role.ID);
            mTitle = role.Title;
            mDescription = role.Description;
            mResponsibilities = role.Responsibilities;
        }

        public string Description
        {
            get { return mDescription; }
        }

        public string Responsibilities
        {
            get { return mResponsibilities; }
        }

        public string Title
        {
            get { return mTitle; }
        }

        internal static PersonJobRole NewPersonJobRole(JobRole role)
        {
            return new PersonJobRole(role);
        }

        internal static PersonJobRole GetPersonJobRole(SafeDataReader reader)
        {
            PersonJobRole p = new PersonJobRole();
            p.Fetch(reader, true);
            return p;
        }

        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            // The JobRoleID column supplies the ID and PersonID the parent; AfterFetch runs only
            // after every field is set.
            SetID(reader.GetInt32("JobRoleID"));
            SetParentID(reader.GetInt32("PersonID"));
            mTitle = reader.GetString("Title");
            mDescription = reader.GetString("Description");
            mResponsibilities = reader.GetString("Responsibilities");
            AfterFetch();
        }

        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // Counts existing links for (ParentID, ID); the cast expects the procedure to return
            // an int.
            int count = (int)helper.ExecuteScalar(
                args.Transaction,
                "CountPersonJobRoles",
                new object[] { ParentID, ID });
        
            // Only a count of 0 inserts, so saving a link that already exists does nothing instead
            // of adding a second row.
            if (count == 0)
            {
                base.DoInsertUpdate(helper, args);
            }
        }

        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            // Finds the server copy of this link by ID in the server Person's JobRoles; null when
            // there is no server parent.
            return parentServerObject == null ? null : (parentServerObject as Person).JobRoles.ItemByID(ID);
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Every update type sends the same two IDs, since the link is identified by the pair
            // alone.
            ArrayList arrList = new ArrayList();
            arrList.Add(ConnectionFactory.GetParameter("@PersonID", ParentID, -1, DataProviders.Sql));
            arrList.Add(ConnectionFactory.GetParameter("@JobRoleID", ID, -1, DataProviders.Sql));
            return (IDataParameter[])arrList.ToArray(typeof(System.Data.IDataParameter));
        }

        protected override void ApplySecurity ()
        {
            base.ApplySecurity();

			// Viewing is always allowed, whatever the base security set.
			mCanView = true;
        }

        // A child link: nothing is reloaded after an update.
        protected override void ReFetch()
        {
        }
    }
}
