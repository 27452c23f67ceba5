/*
 * Concrete signature point business object. The list loader builds each instance from a reader row
 * through GetSignaturePoint. After a save, the stored name, meaning and active flag are pushed to
 * the application server. Audit entries for saves are tagged as signature configuration changes,
 * and view rights are granted unconditionally.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Traceability;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	[Serializable]
    public class SignaturePoint : SignaturePointBase
    {
        private SignaturePoint() { /* require use of factory method */ }

        private SignaturePoint(int id)
        {
            SetID(id);
        }

        /// <summary>
        /// Passes false, so Fetch reads columns by position; the row must follow the order of
        /// GetSelectProperties: ID, Name, Meaning, Module, IsActive, Version.
        /// </summary>
        internal static SignaturePoint GetSignaturePoint(SafeDataReader reader)
        {
			SignaturePoint signaturePoint = new SignaturePoint();
			signaturePoint.Fetch(reader, false);
			return signaturePoint;
		}

        protected override void DoAfterUpdate(UpdateEventArgs args)
        {
            // The base update runs first, so the server is told about values that have already
            // been saved.
            base.DoAfterUpdate(args);
            // The module value is not part of the SignaturePointInfo sent to the server.
            ApplicationServerClientProxy.DefaultInstance().UpdateSignaturePoint(IdentityUtils.GetCurrentUserConnectionID(), new Bacchus.Security.Common.SignaturePointInfo(ID, mName, mMeaning, mIsActive));
        }

        #region Properties

        protected override void ApplySecurity()
        {
            // Sets view rights without checking the current user.
            mCanView = true;
		}

		#endregion

        #region Standard Members

        protected override Bacchus.Security.Common.SecurableObjectType ObjectType
        {
            get { return Bacchus.Security.Common.SecurableObjectType.SignaturePoints; }
        }

        protected override CommonTypes.ModuleKey Module
        {
            get { return CommonTypes.ModuleKey.Admin; }
        }

        protected override void PopulateAuditLogEntry(UpdateEventArgs args, AuditLogEntry logEntry)
        {
            base.PopulateAuditLogEntry(args, logEntry);
            // ORs the flag into the existing sub types, so flags set by the base call are kept.
            logEntry.ActionSubTypes |= (int)AdminActionSubTypes.SignatureConfigurationChanged;
        }

        #endregion
    }
}
