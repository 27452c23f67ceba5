using System;
using System.Collections;
using System.Data;

using CSLA;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.Traceability;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// An electronic signature given for a business object: written once, with the object's save,
    /// and logged in the audit log as successful or not.
    /// </summary>
    [Serializable]
    public class Signature : BacchusBusinessBase
    {
        #region Factory Methods

        internal static Signature NewSignature(int versionID, string signatureName, string fullSignedItemName, string signedItem, string meaning, int actionSubTypes)
        {
            Signature signature = new Signature();
            signature.mDetails = signatureName;
            signature.mSignedItem = signedItem;
            signature.mMeaning = meaning;
            signature.mVersionID = versionID;
            signature.mActionSubTypes = actionSubTypes;
            signature.mFullSignedItemName = fullSignedItemName;
            return signature;
        }

        internal static Signature NewSignature(int versionID, string signatureName, string fullSignedItemName, string signedItem, string meaning, int actionSubTypes, string completedDate)
        {
            Signature signature = NewSignature(versionID, signatureName, fullSignedItemName, signedItem, meaning, actionSubTypes);
            // The text goes through SmartDate, so SmartDate's parsing rules decide the stored
            // date.
            signature.mCompletedDate.Text = completedDate;
            return signature;
        }

        private Signature()
        {
            // A child is saved as part of its parent's save, never by itself.
            MarkAsChild();
            // The ID is assigned at creation, before any insert, and the audit entry is keyed by
            // it.
            SetID(OblaVo.CSLAUtils.Session.Session2.NewID);
        }

        #endregion

        #region Fields

        private SignatureRecordType mRecordType;
        private string mDetails = string.Empty;
        private string mSignedItem = string.Empty;
        private string mFullSignedItemName = string.Empty;
        private string mMeaning = string.Empty;
        /// <summary>
        /// The -1 defaults match the empty values passed for these fields when the insert
        /// parameters are built.
        /// </summary>
        private int mRecordID = -1;
        private int mSignerPersonID = -1;
        private int mVersionID = -1;
        private int mActionSubTypes = -1;
        /// <summary>
        /// Starts valid. SetInvalid is one-way, since nothing sets this back to true.
        /// </summary>
        private bool mSignatureValid = true;
        private SmartDate mCompletedDate = new SmartDate(true);

        #endregion

        #region Business Properties and Methods

        public string Details
        {
            get { return mDetails; }
        }

        public string SignedItem
        {
            get { return mSignedItem; }
        }

        public string Meaning
        {
            get { return mMeaning; }
        }

        public string CompletedDate
        {
            get { return mCompletedDate.Text; }
            set { mCompletedDate.Text = value; }
        }

        public int HashValue
        {
            // Combines name and version. For example, "Approve" and version 3 hash the string
            // "Approve/3". String.GetHashCode is not guaranteed stable across processes or
            // runtimes, so compare this value only within one run.
            get { return string.Concat(mDetails, "/", mVersionID.ToString()).GetHashCode(); }
        }

        internal void SetInvalid()
        {
            mSignatureValid = false;
        }

        #endregion

        #region Overrides

        protected override CriteriaBase NewCriteria()
        {
            // Signatures are only created in memory and inserted with their parent; nothing
            // reloads one.
            throw new NotSupportedException("A signature is never fetched");
        }

        public override string FriendlyName
        {
            get { return Details; }
        }

        protected override void ReFetch()
        {
            throw new NotSupportedException("A signature is never fetched");
        }

        #endregion

        #region Auditing

        private ModuleKey Module
        {
            get
            {
                // CAPA and Incident both map to the Incidents module. Any unmapped type, including
                // None, gives ModuleKey.None.
                switch (mRecordType)
                {
                    case SignatureRecordType.Audit:
                        return ModuleKey.Audits;
                    case SignatureRecordType.Asset:
                        return ModuleKey.Equipment;
                    case SignatureRecordType.CAPA:
                        return ModuleKey.Incidents;
                    case SignatureRecordType.Document:
                        return ModuleKey.Documents;
                    case SignatureRecordType.Person:
                        return ModuleKey.People;
                    case SignatureRecordType.TrainingEvent:
                        return ModuleKey.Training;
                    case SignatureRecordType.Incident:
                        return ModuleKey.Incidents;
                    default:
                        return ModuleKey.None;
                }
            }
        }

        protected override void AssignServerDefaults()
        {
            // The signer is always the user of the current connection.
            mSignerPersonID = IdentityUtils.GetCurrentUserID();
        }

        /// <summary>
        /// The record the signature is for is the parent being saved, its type taken from the
        /// parent's class name.
        /// </summary>
        protected override void DoBeforeUpdate(UpdateEventArgs args)
        {
            // The base step runs before the record type and ID are taken from the parent.
            base.DoBeforeUpdate(args);

            // Matches the simple class name without its namespace, so a subclass or another name
            // falls to None. An Incident parent is recorded as CAPA.
            switch (args.Parent.GetType().Name)
            {
                case "Incident":
                    mRecordType = SignatureRecordType.CAPA;
                    break;
                case "Audit":
                    mRecordType = SignatureRecordType.Audit;
                    break;
                case "Document":
                    mRecordType = SignatureRecordType.Document;
                    break;
                case "Person":
                    mRecordType = SignatureRecordType.Person;
                    break;
                case "TrainingEvent":
                    mRecordType = SignatureRecordType.TrainingEvent;
                    break;
                case "EquipmentItem":
                    mRecordType = SignatureRecordType.Asset;
                    break;
                default:
                    mRecordType = SignatureRecordType.None;
                    break;
            }
            // Set here so the insert parameters and the audit entry both carry the parent's ID.
            mRecordID = args.Parent.ID;
        }

        /// <summary>
        /// A valid signature is inserted; valid or not, the attempt is logged in the same audit
        /// transaction.
        /// </summary>
        protected override void DoUpdateThis(UpdateEventArgs args)
        {
            BusinessObjectAuditLogger auditEngine = new BusinessObjectAuditLogger(IdentityUtils.GetCurrentUserConnectionID());

            try
            {
                // Without audit installed, a valid signature is still inserted, but no transaction
                // starts and nothing is logged.
                if (auditEngine.Installed)
                {
                    auditEngine.BeginTransaction();
                }

                // An invalid signature is never inserted, but it is still logged below as
                // unsuccessful.
                if (mSignatureValid)
                {
                    base.DoUpdateThis(args);
                }

                if (auditEngine.Installed)
                {
                    auditEngine.PopulateLogEntry(IdentityUtils.GetCurrentUserSessionID(), this.ID, Module, mFullSignedItemName, SecurableObjectType.Signature, args.ServerObject, this, new XmlChangeSetGenerator());

                    auditEngine.LogEntry.ActionType = ActionType.ESignature;
                    auditEngine.LogEntry.Details = String.Format("{0} - ({1})", this.SignedItem,
                        BOStrings.GetResourceString(mSignatureValid ? "SSignatureSuccessful" : "SSignatureUnsuccessful"));
                    // Derived from the same record type as the module passed to PopulateLogEntry,
                    // so the two agree.
                    auditEngine.LogEntry.ModuleID = (int)(this.Module);
                    auditEngine.LogEntry.RecordID = this.mRecordID;
                    auditEngine.LogEntry.ActionSubTypes = this.mActionSubTypes;

                    auditEngine.CommitTransaction();
                }
            }
            catch (Exception)
            {
                auditEngine.RollbackTransaction();
                // Rethrows with the original stack, so the failure reaches the parent's save.
                throw;
            }
        }

        #endregion

        #region DAL

        /// <summary>
        /// Signatures are write-once: only the insert has parameters.
        /// </summary>
        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Signatures are write-once: an update or delete throws here before any parameter is
            // built.
            if (updateType != BusinessBaseUpdateType.Insert)
            {
                throw new InvalidOperationException("Cannot update or delete a signature");
            }

            ArrayList paramList = new ArrayList();
            paramList.Add(ConnectionFactory.GetParameter("@Details", mDetails, String.Empty, "Sql"));
            paramList.Add(ConnectionFactory.GetParameter("@SignedItem", mSignedItem, String.Empty, "Sql"));
            // Filled by AssignServerDefaults with the current user, not by the factory methods.
            paramList.Add(ConnectionFactory.GetParameter("@SignerPersonID", mSignerPersonID, -1, "Sql"));
            paramList.Add(ConnectionFactory.GetParameter("@RecordType", (int)mRecordType, -1, "Sql"));
            paramList.Add(ConnectionFactory.GetParameter("@RecordID", mRecordID, -1, "Sql"));
            paramList.Add(ConnectionFactory.GetParameter("@CompletedDate", mCompletedDate.DBValue, null, "Sql"));
            return (IDataParameter[])paramList.ToArray(typeof(IDataParameter));
        }

        #endregion
    }
}
