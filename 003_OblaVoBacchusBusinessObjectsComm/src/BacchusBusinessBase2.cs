/*
 * Extends the shared business base with an ID-based default criteria, create and fetch handlers
 * for the data portal, and field validation helpers. The data portal passes a DefaultCriteria to
 * DataPortal_Create or DataPortal_Fetch. Create just adopts the criteria's ID. Fetch opens a
 * connection, runs the fetch stored procedure with that ID, and hands the first row to the
 * reader-based Fetch overload that derived classes override. The two check methods add or clear
 * broken rules keyed by field name.
 */
using System;
using System.Data;

using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Security.Common;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

using GotDotNet.ApplicationBlocks.Data;
using CSLA.Data;

using OblaVo.Bacchus.ServiceClient;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable]
    public abstract class BacchusBusinessBase2 : BacchusBusinessBase
    {
        #region consts

        /// <summary>
        /// Shared maximum lengths that derived classes can pass to CheckStringLength.
        /// </summary>
        protected const int ShortTextLength = 200;
        protected const int LongTextLength = 2000;

        #endregion

        #region overrides


        /// <summary>
        /// Passes the runtime type rather than this base type, so the criteria points the data
        /// portal at the concrete subclass.
        /// </summary>
        protected override CriteriaBase NewCriteria()
        {
            return new DefaultCriteria(ID, this.GetType());
        }

        protected override void DataPortal_Create(object criteria)
        {
            if (criteria is DefaultCriteria)
            {
                DefaultCriteria c = (DefaultCriteria)criteria;
                // Creating a new object only takes over the criteria's ID; no database work
                // happens here.
                SetID(c.mID);
            }
            else
            {
                // Null criteria gets ArgumentNullException; any other criteria type gets
                // ArgumentException naming that type.
                if(criteria == null)
                    throw new ArgumentNullException("criteria", BOStrings.GetResourceString("SNullCriteriaNotSupported"));
                else
                    throw new ArgumentException(string.Format(BOStrings.GetResourceString("SCriteriaNotSupported"), criteria.GetType().Name), "criteria");
            }

        }

        protected override void DataPortal_Fetch(object criteria)
        {
            if (criteria is DefaultCriteria)
            {
                DefaultCriteria c = (DefaultCriteria)criteria;
                // Reads the ID through the property, which returns the same field that
                // DataPortal_Create reads directly.
                Fetch(c.ID);
            }
            else
                if (criteria == null)
                throw new ArgumentNullException("criteria", BOStrings.GetResourceString("SNullCriteriaNotSupported"));
            else
                throw new ArgumentException(string.Format(BOStrings.GetResourceString("SCriteriaNotSupported"), criteria.GetType().Name), "criteria");
        }

        /// <summary>
        /// Fetch the business object from the database based on the given fetch id
        /// </summary>
        protected virtual void Fetch(Int32 fetchID)
        {
            // Set before the query runs, so it keeps the requested ID even when no row is found.
            mOID = fetchID;

            using(IDbConnection connection = CreateConnection())
            {
                connection.Open();

                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);

                    // The stored procedure named by FetchSProcName receives the ID as its only
                    // parameter.
                    using(SafeDataReader dataReader = new SafeDataReader(helper.ExecuteReader(connection, FetchSProcName, new object[] { fetchID })))
                    {
                        try
                        {
                            // Only the first row is used. If there are no rows the ID becomes -1:
                            // fetching 42 when it does not exist leaves mOID at 42 and ID at -1.
                            if (dataReader.Read())
                            {
                                Fetch(dataReader, true);
                            }
                            else
                                SetID(-1);
                        }
                        finally
                        {
                            // The reader and the connection are closed explicitly in finally
                            // blocks as well as being disposed by their using blocks.
                            dataReader.Close();
                        }
                    }
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Fetch the data for this object from the database
        /// </summary>
        /// <param name="reader">A populated SafeDataReader object ready for reading</param>
        protected virtual void Fetch(SafeDataReader reader, Boolean textBased)
        {
            // No code required by default...override as required in the derived class
        }


        /// <summary>
        /// Brings mOID in line with ID and clears the new flag, so a later save is treated as an
        /// update rather than an insert. Security is applied after that.
        /// </summary>
        protected virtual void AfterFetch()
        {
            mOID = ID;
            this.MarkOld();
            ApplySecurity();
        }


        public override string FriendlyName
        {
            get
            {
                // For example, a subclass named Order with ID 42 yields "Order(42)".
                return string.Format("{0}({1})", this.GetType().Name, ID.ToString());
            }
        }

        protected virtual void ApplySecurity()
        {
        }

        /// <summary>
        /// Only objects implementing ISupportAttachment2 that report at least one deletable
        /// attachment path record those paths. A null or empty list leaves ManagedDeletePaths
        /// unchanged.
        /// </summary>
        public override void SetDeleted()
        {
            ISupportAttachment2 mgd = this as ISupportAttachment2;
            if (mgd != null)
            {
                System.Collections.ArrayList deletePaths = mgd.DeletableManagedAttachments;
                if(deletePaths != null && deletePaths.Count > 0)
                    this.ManagedDeletePaths = deletePaths;
            }
            base.SetDeleted();
        }

        #endregion


        #region checks

        /// <summary>
        /// The rule "&lt;field&gt;LengthExceeded" is broken when the trimmed length exceeds
        /// maxLength. For example, "abc  " with a limit of 3 passes, because trimming leaves 3
        /// characters.
        /// </summary>
        protected void CheckStringLength(string valueToCheck, Int32 maxLength, string fieldName)
        {
            BrokenRules.Assert(
                string.Format("{0}LengthExceeded", fieldName),
                string.Format("The {0} has exceeded the maximum length of {1}",
                                    fieldName, maxLength),
                fieldName,
                (valueToCheck.Trim().Length > maxLength)
                );
        }

        /// <summary>
        /// Blank or whitespace strings, empty SmartDates and the int -1 count as missing. Any other
        /// type is never broken, so its "&lt;field&gt;Required" rule is always cleared.
        /// </summary>
        protected void MandatoryCheck(object valueToCheck, string fieldName)
        {
            bool isBroken = false;
            if (valueToCheck is string)
            {
                isBroken = (valueToCheck.ToString().Trim().Length == 0);
            }
            else if (valueToCheck is SmartDate)
            {
                isBroken = (((SmartDate)valueToCheck).IsEmpty);
            }
            else if (valueToCheck is int)
            {
                // -1 is treated as unset, the same value DefaultCriteria uses for an ID it was not
                // given.
                isBroken = ((int)valueToCheck) == -1;
            }

            BrokenRules.Assert(
                string.Format("{0}Required", fieldName),
                string.Format("A {0} must be specified for the record", fieldName),
                fieldName,
                isBroken
                );
        }


        #endregion checks


        /// <summary>
        /// Hook for derived classes that load data on demand; it does nothing by default.
        /// </summary>
        protected virtual void DoGetLazyLoadData()
        {
            // no code required by default
        }


        #region Class Criteria

        /// <summary>
        /// Carries the object ID and the type to build. The public field and the ID property expose
        /// the same value.
        /// </summary>
        [Serializable]
        protected class DefaultCriteria : CriteriaBase
        {
            public Int32 mID = -1;

            public DefaultCriteria(Int32 ID, Type type)
                : base(type)
            {
                mID = ID;
            }

            public Int32 ID
            {
                get
                {
                    return mID;
                }
            }

        }

        #endregion Class Criteria

    }


}
