/*
 * Represents one effective permission as a read-only value built from a securable command. The
 * factory methods store the command and copy its module, display name and description from
 * SecurableCommandUIInfo. They also take caller-supplied values for source, dynamic flag, licence
 * denial, state definition and securable object type. Equality and hashing depend only on the
 * permission name. HasRule and RuleString check the command's securable object type against the
 * same list of audit, document, objective, review, workplan and related types. RuleString also
 * reports whether a state definition is present.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
    /// <summary>
    /// DisplayName and Description both return the description field, and CommandID and
    /// SecurableCommand both return the command field.
    /// </summary>
    [System.Serializable]
    public class ROEffectivePermission : BacchusReadOnlyBase, IPermission
    {
        #region Business Methods

        private ModuleKey mAppliesToModuleID;
        private SecurableCommandID mSecurableCommand;
        private string mPermissionName;
        private string mSource;
        private string mDescription;
        private bool mIsDynamic;
        private bool mDeniedByLicenceType;
        private int mSecurableObjectTypeID;
        /// <summary>
        /// RuleString compares this against the empty string; both factories overwrite this default
        /// with the caller's value.
        /// </summary>
        private string mStateDef = string.Empty;

        /// <summary>
        /// Cannot be called from outside the class; the static factories below create instances.
        /// </summary>
        ROEffectivePermission()
        {
        }

        public ModuleKey AppliesToModuleID
        {
            get
            {
                return mAppliesToModuleID;
            }
        }

        /// <summary>
        /// Unlike most properties here it has a public setter; the first factory assigns through
        /// it.
        /// </summary>
        public int SecurableObjectTypeID
        {
            set
            {
                mSecurableObjectTypeID = value;
            }
            get
            {
                return mSecurableObjectTypeID;
            }
        }

        public string StateDef
        {
            get
            {
                return mStateDef;
            }
            set
            {
            }
        }

        public string DisplayName
        {
            get
            {
                return this.mDescription;
            }
        }

        public SecurableCommandID CommandID
        {
            get
            {
                return this.mSecurableCommand;
            }
        }

        public string PermissionName
        {
            get
            {
                return this.mPermissionName;
            }
        }

        /// <summary>
        /// Writable only inside the assembly; the shorter factory leaves it null.
        /// </summary>
        public string Source
        {
            get
            {
                return this.mSource;
            }
            internal set
            {
                mSource = value;
            }
        }

        public string Description
        {
            get
            {
                return this.mDescription;
            }
        }

        public bool IsDynamic
        {
            get
            {
                return this.mIsDynamic;
            }
        }

        public SecurableCommandID SecurableCommand
        {
            get
            {
                return this.mSecurableCommand;
            }
        }

        /// <summary>
        /// False unless the full factory overload received true or internal code sets it later.
        /// </summary>
        public bool IsDeniedByLicence
        {
            get
            {
                return this.mDeniedByLicenceType;
            }
            internal set
            {
                this.mDeniedByLicenceType = value;
            }
        }
        #endregion

        #region Criteria

        [Serializable()]
        private class Criteria : CSLA.CriteriaBase
        {
            public int ID = -1;

            public Criteria(int id)
                : base(typeof(ROEffectivePermission))
            {
                ID = id;
            }
        }
        #endregion

        public override string ToString()
        {
            return "EffectivePermission:/" + this.mPermissionName;
        }

        /// <summary>
        /// Compares permission names only, and these are display names looked up from the command,
        /// so two different commands with the same display name compare equal. A null or
        /// non-ROEffectivePermission argument returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null ||
                (obj as ROEffectivePermission) == null)
            {
                return false;
            }

            return ((this.PermissionName.Equals((obj as ROEffectivePermission).PermissionName)));
        }

        /// <summary>
        /// object.Equals returns true for two nulls and false when exactly one is null; otherwise
        /// it calls Equals above, so neither operand is dereferenced when null.
        /// </summary>
        public static bool operator ==(ROEffectivePermission itemA, ROEffectivePermission itemB)
        {
            return object.Equals(itemA, itemB);
        }

        public static bool operator !=(ROEffectivePermission itemA, ROEffectivePermission itemB)
        {
            return !(itemA == itemB);
        }

        /// <summary>
        /// Hashes the name with a fixed prefix, so instances that are equal under Equals get the
        /// same hash.
        /// </summary>
        public override int GetHashCode()
        {
            return ("EffectivePermission/" + mPermissionName).GetHashCode();
        }

        public override void ApplyValues(BacchusReadOnlyBase roObject)
        {
        }

        /// <summary>
        /// Full overload: besides the values looked up from the command, it records the source and
        /// licence denial; the shorter overload leaves these at null and false.
        /// </summary>
        internal static ROEffectivePermission GetROEffectivePermission(SecurableCommandID cmd, string source, bool isDynamic, bool denyBasedOnLicence, string stateDef, int securableObjectTypeID)
        {
            ROEffectivePermission newPermission = new ROEffectivePermission();
            newPermission.mSecurableCommand = cmd;
            // Module, name and description come from SecurableCommandUIInfo for the command, so
            // callers cannot supply them directly.
            newPermission.mAppliesToModuleID = SecurableCommandUIInfo.GetSecurableCommandModuleID(cmd);
            newPermission.mPermissionName = SecurableCommandUIInfo.GetSecurableCommandDisplayName(cmd);
            newPermission.mSource = source;
            newPermission.mDescription = SecurableCommandUIInfo.GetSecurableCommandDescription(cmd);
            newPermission.mIsDynamic = isDynamic;
            newPermission.mDeniedByLicenceType = denyBasedOnLicence;
            newPermission.mStateDef = stateDef;
            newPermission.SecurableObjectTypeID = securableObjectTypeID;
            return newPermission;
        }

        /// <summary>
        /// Shorter overload with no source or licence argument: Source stays null and
        /// IsDeniedByLicence false until internal code sets them.
        /// </summary>
        internal static ROEffectivePermission GetROEffectivePermission(SecurableCommandID cmd, bool isDynamic, string stateDef, int securableObjectType)
        {
            ROEffectivePermission newPermission = new ROEffectivePermission();
            newPermission.mSecurableCommand = cmd;
            newPermission.mAppliesToModuleID = SecurableCommandUIInfo.GetSecurableCommandModuleID(cmd);
            newPermission.mPermissionName = SecurableCommandUIInfo.GetSecurableCommandDisplayName(cmd);
            newPermission.mDescription = SecurableCommandUIInfo.GetSecurableCommandDescription(cmd);
            newPermission.mSecurableObjectTypeID = securableObjectType;
            newPermission.mIsDynamic = isDynamic;
            newPermission.mStateDef = stateDef;
            return newPermission;
        }

        /// <summary>
        /// True only when the command's securable object type is one of the 26 types listed. This
        /// list must match the one in RuleString, or the two properties will disagree.
        /// </summary>
        public bool HasRule
        {
            get
            {
                // The type is looked up again on every read, not stored.
                SecurableObjectType securableObject = SecurableCommandUIInfo.GetSecurableObjectType(this.mSecurableCommand);

                switch (securableObject)
                {
                    case SecurableObjectType.Audit:
                    case SecurableObjectType.AuditCorrectiveAction:
                    case SecurableObjectType.AuditNonConformance:
                    case SecurableObjectType.AuditObservation:
                    case SecurableObjectType.AuditResponse:
                    case SecurableObjectType.AuditSchedule:
                    case SecurableObjectType.AuditSummary:
                    case SecurableObjectType.AuditTrail:
                    case SecurableObjectType.Document:
                    case SecurableObjectType.Cockpit:
                    case SecurableObjectType.DocumentChangeManager:
                    case SecurableObjectType.DocumentProcess:
                    case SecurableObjectType.DocumentTrail:
                    case SecurableObjectType.DocumentVersion:
                    case SecurableObjectType.Email:
                    case SecurableObjectType.FileStore:
                    case SecurableObjectType.ObjectivePlan:
                    case SecurableObjectType.ObjectivePlanActionStep:
                    case SecurableObjectType.Objective:
                    case SecurableObjectType.ObjectiveAction:
                    case SecurableObjectType.ObjectiveTrail:
                    case SecurableObjectType.Review:
                    case SecurableObjectType.ReviewActionStep:
                    case SecurableObjectType.Workplan:
                    case SecurableObjectType.WorkplanActionStep:
                    case SecurableObjectType.WorkplanTrail:
                        {
                            return true;
                        }
                    default:
                        {
                            return false;
                        }
                }
            }
        }

        /// <summary>
        /// Returns n/a when the command's type is not one of the 26 types used by HasRule.
        /// Otherwise it returns Yes if mStateDef differs from the empty string and No if it equals
        /// it. Example: a Document command created with an empty stateDef gives No, the same
        /// command with a non-empty stateDef gives Yes, and a type outside the list gives n/a
        /// whatever the state definition.
        /// </summary>
        public string RuleString
        {
            get
            {
                bool valid = false;

                SecurableObjectType securableObject = SecurableCommandUIInfo.GetSecurableObjectType(this.mSecurableCommand);

                switch (securableObject)
                {
                    case SecurableObjectType.Audit:
                    case SecurableObjectType.AuditCorrectiveAction:
                    case SecurableObjectType.AuditNonConformance:
                    case SecurableObjectType.AuditObservation:
                    case SecurableObjectType.AuditResponse:
                    case SecurableObjectType.AuditSchedule:
                    case SecurableObjectType.AuditSummary:
                    case SecurableObjectType.AuditTrail:
                    case SecurableObjectType.Document:
                    case SecurableObjectType.Cockpit:
                    case SecurableObjectType.DocumentChangeManager:
                    case SecurableObjectType.DocumentProcess:
                    case SecurableObjectType.DocumentTrail:
                    case SecurableObjectType.DocumentVersion:
                    case SecurableObjectType.Email:
                    case SecurableObjectType.FileStore:
                    case SecurableObjectType.ObjectivePlan:
                    case SecurableObjectType.ObjectivePlanActionStep:
                    case SecurableObjectType.Objective:
                    case SecurableObjectType.ObjectiveAction:
                    case SecurableObjectType.ObjectiveTrail:
                    case SecurableObjectType.Review:
                    case SecurableObjectType.ReviewActionStep:
                    case SecurableObjectType.Workplan:
                    case SecurableObjectType.WorkplanActionStep:
                    case SecurableObjectType.WorkplanTrail:
                        {
                            valid = true;
                            break;
                        }
                }
                // Types outside the list fall through the switch with valid still false.
                if (!valid)
                {
                    return "n/a";
                }

                // A null state definition is not equal to the empty string, so it also yields Yes.
                if (mStateDef != "")
                {
                    return "Yes";
                }

                return "No";
            }
            set
            {
            }
        }
    }
}
