/*
 * Models one electronic signature as a CSLA child object that can be inserted but never updated or
 * deleted. Signatures are built by the internal NewSignature factories, held in
 * SignaturesCollection and saved with their parent. DoBeforeUpdate first records which kind of
 * parent record is being signed and that record's ID. DoUpdateThis then inserts the row unless the
 * signature was marked invalid and, when the audit logger is installed, writes an e-signature
 * audit entry in the same transaction. The record type chosen in DoBeforeUpdate also picks the
 * audit module through the Module property.
 */
namespace OblaVo.Bacchus.BusinessObjects.Core
{
	using System;
    using System.Collections.ObjectModel;
    using System.Data;
    using Csla;
    using Csla.Data;
    using OblaVo.Bacchus.Security.Common;
    using OblaVo.Bacchus.Traceability;
    using OblaVo.Bacchus.BusinessObjects.Security;
    using OblaVo.Bacchus.BusinessObjects.Common;
    using OblaVo.Bacchus.BusinessObjects.CommonTypes;
    using OblaVo.Bacchus.DataAccess;
    using OblaVo.Utilities;

[Serializable]
 public class Signature : BacchusBusinessBase<Signature>
{
    #region Factory Methods

        /// <summary>
        /// Copies the given values into a new signature, and signatureName becomes Details, which
        /// is also the friendly name and part of HashValue. Record type, record ID and signer are
        /// left for the save path to fill in.
        /// </summary>
        internal static Signature NewSignature(int versionID, string signatureName, string fullSignedItemName, string signedItem, string meaning, int actionSubTypes) {
            Signature aReturn = new Signature();
            aReturn.mDetails = signatureName;
            aReturn.mSignedItem = signedItem;
            aReturn.mMeaning = meaning;
            aReturn.mVersionID = versionID;
            aReturn.mActionSubTypes = actionSubTypes;
            aReturn.mFullSignedItemName = fullSignedItemName;

            return aReturn;
           
        }

        internal static Signature NewSignature(int versionId, string signatureName, string fullSignedItemName, string signedItem, string meaning, int actionSubTypes, string completedDate)
        {
            var aReturn = NewSignature(versionId, signatureName, fullSignedItemName, signedItem, meaning, actionSubTypes);

            // The SmartDate parses this text; without this overload the completed date stays
            // empty.
            aReturn.mCompletedDate.Text = completedDate;

            return aReturn;
        }

        private Signature() {
            // Marked as a child so it is saved through its parent collection and not on its own,
            // and given a new ID at once.
            MarkAsChild();
            SetID(NewID);
        }   
    #endregion

    #region Fields

        private SignatureRecordType   mRecordType;

        private string mDetails = string.Empty;
        private string mSignedItem = string.Empty;

        private string mFullSignedItemName = string.Empty;

        private string mMeaning = string.Empty;
        /// <summary>
        /// Stays -1 until DoBeforeUpdate copies the parent's ID into it.
        /// </summary>
        private int    mRecordID = -1;

        /// <summary>
        /// Set to the current user ID by AssignServerDefaults; it is -1 until then.
        /// </summary>
        private int    mSignerPersonID = -1;

        private int    mVersionID = -1;

        private int    mActionSubTypes = -1;

        /// <summary>
        /// Cleared by SetInvalid. When false, the row insert is skipped but the audit entry is
        /// still written and marked unsuccessful.
        /// </summary>
        private bool mSignatureValid = true;
        /// <summary>
        /// Built with true, which in CSLA makes an empty date count as the smallest date.
        /// </summary>
        private SmartDate mCompletedDate = new SmartDate(true);

    #endregion

    #region Business Properties and Methods

        public string Details {
            get { return mDetails; }
        }

        public string SignedItem {
            get { return mSignedItem; }
        }

        public string Meaning {
            get { return mMeaning; }
        }



        public string CompletedDate {
            get { return mCompletedDate.Text; }
            set { mCompletedDate.Text = value; }
        }

        public int HashValue {
            get {
                // Hashes the text "Details/VersionID", so details "Approve" with version 3 hash
                // "Approve/3". Two signatures with equal details and version give the same value,
                // and SignaturesCollection adds these values into one total.
                return string.Concat(this.mDetails,"/",this.mVersionID.ToString()).GetHashCode();
            }
        }

        internal void SetInvalid()
        {
            mSignatureValid = false;
        }

    #endregion

    #region Overrides

        protected override Csla.CriteriaBase NewCriteria() {

            throw new NotImplementedException();
        }

        public override string FriendlyName {
            get { return Details; }
        }


        protected override void ReFetch() {

            throw new NotImplementedException();
        }

       

    #endregion

    #region Auditing

        /// <summary>
        /// Maps the record type set in DoBeforeUpdate to an audit module, for example Asset to
        /// Equipment and CAPA to Incidents. Any type not listed gives ModuleKey.None.
        /// </summary>
        private ModuleKey Module
        {
            get 
            {
                ModuleKey aReturn = ModuleKey.None;

                switch (this.mRecordType)
                {
                    case SignatureRecordType.Audit:
                        aReturn = ModuleKey.Audits;
                        break;

                    case SignatureRecordType.Asset:
                        aReturn = ModuleKey.Equipment;
                        break;

                    case SignatureRecordType.CAPA:
                        aReturn = ModuleKey.Incidents;
                        break;

                    case SignatureRecordType.Document:
                        aReturn = ModuleKey.Documents;
                        break;

                    case SignatureRecordType.People:
                        aReturn = ModuleKey.People;
                        break;

                    case SignatureRecordType.TrainingEvent:
                        aReturn = ModuleKey.Training;
                        break;

                    case SignatureRecordType.OccurrenceIncidents:
                        aReturn = ModuleKey.OccurrenceIncidents;
                        break;

                    default:
                        break;
                }

                return aReturn;
          
            }
        }


        /// <summary>
        /// Left empty, so no concurrency check is made when a signature is saved.
        /// </summary>
        protected override void CheckConcurrency(IBacchusGenericBusinessBase parent, Signature serverState) {
        }

        protected override void AssignServerDefaults() {

            mSignerPersonID = IdentityUtils.GetCurrentUserID();           
        }

        protected override void DoBeforeUpdate(UpdateEventArgs args) {
            base.DoBeforeUpdate(args);

            SignatureRecordType saveRecordType = SignatureRecordType.None;

            // Matches on the parent's class name alone, without its namespace, and a name not
            // listed leaves the type as None. For example, an Incident parent gives CAPA.
            switch (args.Parent.GetType().Name)
            {
                case "Incident":
                    saveRecordType = SignatureRecordType.CAPA;
                    break;
                case "Audit":
                    saveRecordType = SignatureRecordType.Audit;
                    break;
                case "Document":
                    saveRecordType = SignatureRecordType.Document;
                    break;
                case "Person":
                    saveRecordType = SignatureRecordType.People;
                    break;
                case "TrainingEvent":
                    saveRecordType = SignatureRecordType.TrainingEvent;
                    break;
                case "EquipmentItem":
                    saveRecordType = SignatureRecordType.Asset;
                    break;
                case "OccurrenceIncident":
                    saveRecordType = SignatureRecordType.OccurrenceIncidents;
                    break;
            }

            mRecordType = saveRecordType;
            // This has to run before DoUpdateThis, which uses this ID and the record type in the
            // audit entry.
            mRecordID = args.Parent.ID;
        }

        

        protected override void DoUpdateThis(UpdateEventArgs args)  
        {
            BusinessObjectAuditLogger auditEngine = new BusinessObjectAuditLogger(IdentityUtils.GetCurrentUserConnectionID());

            // When the audit logger is installed, the insert and the audit entry share one
            // transaction, so a failure in either one is rolled back and the exception is thrown
            // again.
            try
            {
                if (auditEngine.Installed)
                {
                    auditEngine.BeginTransaction();
                }

                if (mSignatureValid)
                {
                    base.DoUpdateThis(args);
                }


                if (auditEngine.Installed) {

                    // Populate Log Entry
                    auditEngine.PopulateLogEntry(IdentityUtils.GetCurrentUserSessionID(),
                                                 this.ID, Module, mFullSignedItemName, SecurableObjectType.Signature, args.ServerObject, this, new XmlChangeSetGenerator());

                    auditEngine.LogEntry.ActionType = ActionType.ESignature;

                    // The details read "signed item - (result)", and the result text depends on
                    // whether the signature is still valid.
                    auditEngine.LogEntry.Details = String.Format("{0} - ({1})", this.SignedItem, (mSignatureValid) ? Strings.SSignatureSuccessful : Strings.SSignatureUnsuccessful);
                    auditEngine.LogEntry.ModuleID = (int)(this.Module);
                    auditEngine.LogEntry.RecordID = this.mRecordID;
                    auditEngine.LogEntry.ActionSubTypes = this.mActionSubTypes;

                   
                    auditEngine.CommitTransaction();
              }
            }
            catch (Exception)
            {
                auditEngine.RollbackTransaction();
                throw;
            }
        }

    #endregion

    #region DAL

        protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType) {

            // Signatures can only be inserted, so any update or delete request throws here.
            if (updateType != BusinessBaseUpdateType.Insert) {
                throw new System.InvalidOperationException("Cannot update or delete a signature");
            }

            Collection<IDataParameter> parameterCollection = new Collection<IDataParameter>();

            parameterCollection.Add(ConnectionFactory.GetParameter("Details", mDetails, String.Empty, "Sql"));
            parameterCollection.Add(ConnectionFactory.GetParameter("SignedItem", mSignedItem, String.Empty, "Sql"));
            parameterCollection.Add(ConnectionFactory.GetParameter("SignerPersonID", mSignerPersonID, -1, "Sql"));
            parameterCollection.Add(ConnectionFactory.GetParameter("RecordType", (int)mRecordType, -1, "Sql"));
            parameterCollection.Add(ConnectionFactory.GetParameter("RecordID", mRecordID, -1, "Sql"));
            parameterCollection.Add(ConnectionFactory.GetParameter("@CompletedDate", mCompletedDate.DBValue, null, "Sql"));

            return parameterCollection;
        }

        #endregion
}
}
