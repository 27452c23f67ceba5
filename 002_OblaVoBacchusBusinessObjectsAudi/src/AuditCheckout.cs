/*
 * Records that a person has checked out an audit, as a child object of that Audit. It holds the
 * person, the checkout date and a key string. A new checkout gets the current time and a fresh
 * GUID key, while a fetched one takes both from its row. The key is what
 * AuditCheckoutCollection.GetCheckoutByIdentifier matches on. Inserts use parameters built in
 * GetParametersCollection, and deletes call a stored procedure by ID.
 */
using System;
using System.Data;
using System.Collections;

using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;

using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using System.Linq;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable]
    public class AuditCheckout: BacchusBusinessBase
    {
        #region Properties & Methods

        #region Privates
        
        /// <summary>
        /// Stays -1 on an object from the private constructor until Fetch or the personID
        /// constructor sets it.
        /// </summary>
        int mPersonID = -1;
        string mPersonName = string.Empty;
        SmartDate mCheckoutDate = new SmartDate(true);
        /// <summary>
        /// A new GUID string is made for every new instance. Fetch overwrites it with the stored
        /// identifier.
        /// </summary>
        string mCheckoutKey = Guid.NewGuid().ToString();
        #endregion
        
        #region Business Properties

        /// <summary>
        /// There is no separate audit field; the ID comes from the parent ID, which Fetch sets from
        /// the AuditID column.
        /// </summary>
        public int AuditID
        {
            get { return ParentID; }
        }

        public int PersonID
        {
            get { return mPersonID; }
        }

        public string PersonName
        {
            get { return mPersonName; }
        }

        /// <summary>
        /// The getter applies the date format before returning the text. The setter marks the
        /// object dirty only when the new text differs from the current text.
        /// </summary>
        public string CheckoutDate
        {
            get
            {
                DateFormat.ApplyFormat(mCheckoutDate);
                return mCheckoutDate.Text;
            }
            set
            {
                if (value != mCheckoutDate.Text)
                {
                    mCheckoutDate.Text = value;
                    MarkDirtyNotify("CheckoutDate", mCheckoutDate, "");
                }
            }
        }

        /// <summary>
        /// Returns the underlying date, without the text formatting the CheckoutDate getter
        /// applies.
        /// </summary>
        public DateTime CheckoutDateTime
        {
            get { return mCheckoutDate.Date; }
        }

        public string CheckoutKey
        {
            get { return mCheckoutKey; }
        }

        #endregion

        #region Override Actions

        public override string FriendlyName
        {
            get { return string.Empty; }
        }

        #endregion

        #endregion

        #region Factory Methods


        private AuditCheckout()
            : base()
        {
            MarkAsChild();
        }

        private AuditCheckout(int personID)
            : this()
        {
            mPersonID = personID;
        }
        /// <summary>
        /// The object initializer sets the date through the CheckoutDate setter, so a new checkout
        /// starts dirty and holds the current local time as text.
        /// </summary>
        internal static AuditCheckout NewAuditCheckout(int personID)
        {
            var checkout = new AuditCheckout(personID)
                {
                    CheckoutDate = DateTime.Now.ToString()
                };
            return checkout;
        }

        internal static AuditCheckout GetAuditCheckout(SafeDataReader reader)
        {
            AuditCheckout auditCheckout = new AuditCheckout();
            auditCheckout.Fetch(reader);
            return auditCheckout;
        }
        #endregion

        #region Data Access

        #region Fetch

        /// <summary>
        /// Reads the ID, person, audit, date and key from the row. MarkOld then treats the object
        /// as already stored, not as a new insert.
        /// </summary>
        private void Fetch(SafeDataReader reader)
        {
            SetID(reader.GetInt32("ID"));
            mPersonID = reader.GetInt32("PersonID");
            mPersonName = reader.GetString("PersonName");
            SetParentID(reader.GetInt32("AuditID"));
            mCheckoutDate = reader.GetSmartDate("CheckedOutDateTime");
            mCheckoutKey = reader.GetString("CheckoutIdentifier");
            
            // check user's authorization to edit this object
            ApplySecurity();
            this.MarkOld();
        }
        #endregion

        #region DeleteSelf

        /// <summary>
        /// Only sets mCanView to true.
        /// </summary>
        private void ApplySecurity()
        {
            

            mCanView = true;
        }
        #endregion

        

        #region Update

        /// <summary>
        /// Deletes the stored row by this checkout's ID inside the update's transaction.
        /// </summary>
        protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            helper.ExecuteNonQuery(args.Transaction, "DeleteAuditCheckoutByID", this.ID);
        }
        #endregion



        #region ParentServerObject

        /// <summary>
        /// Finds this checkout in the parent Audit's checkout collection by ID. It returns null
        /// when there is no parent.
        /// </summary>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null) //do not try to cast null to Audit
                return ((Audit)parentServerObject).AuditCheckoutsCollection.ItemByID(this.ID);
            else
                return null;
        }
        #endregion

        #region CopyValuesTo Overrides

        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            Auditee auditee = dbObj as Auditee;
            if (auditee != null)
            { }
        }
        #endregion

        #region Simple Rules
        
        protected override void CheckSimpleRules()
        {
        }
        #endregion

        #region Parameters

        /// <summary>
        /// A Modify update uses the base parameters. Any other update type gets four parameters:
        /// person, audit, the date's database value and the checkout key.
        /// </summary>
        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            //Default behaviour for updating
            if (updateType == BusinessBaseUpdateType.Modify)
            {
                return base.GetParametersCollection(updateType);
            }

            ArrayList parameters = new ArrayList();
            IDataParameter idparameter;

            idparameter = ConnectionFactory.GetParameter("@PersonID", mPersonID, -1, "Sql");
            parameters.Add(idparameter);

            idparameter = ConnectionFactory.GetParameter("@AuditID", AuditID, -1, "Sql");
            parameters.Add(idparameter);

            idparameter = ConnectionFactory.GetParameter("@CheckedOutDateTime", mCheckoutDate.DBValue, null, "Sql");
            parameters.Add(idparameter);

            idparameter = ConnectionFactory.GetParameter("@CheckoutIdentifier", mCheckoutKey, string.Empty, "Sql");
            parameters.Add(idparameter);

            return (IDataParameter[])parameters.ToArray(typeof(IDataParameter));
        }
        #endregion
        #endregion

        #region Meta Properties

        protected override void ReFetch()
        {
        }

        #endregion

        #region Criteria
        // This class is used to get an AuditCheckout from the db.
        [Serializable()]
        private class Criteria : CriteriaBase
        {
            int mAuditID = -1;
            int mPersonID = -1;

            private int AuditID
            {
                get { return mAuditID; }
                set { mAuditID = value; }
            }
            private int PersonID
            {
                get { return mPersonID; }
                set { mPersonID = value; }
            }

            public Criteria(int auditID, int personID)
                :
                base(typeof(Auditee))
            {
                this.AuditID = auditID;
                this.PersonID = personID;
            }
        }

        protected override CriteriaBase NewCriteria()
        {
            return new Criteria(AuditID, ID);
        }
        #endregion
    }
}
