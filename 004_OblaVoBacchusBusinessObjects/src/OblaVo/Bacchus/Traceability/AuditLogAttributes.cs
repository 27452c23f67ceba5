/*
 * Two attributes for auditing. One names, per class, the property that supplies a record's
 * friendly name. The other tags a property or field with an integer action subtype. Each may be
 * applied once per target; the class attribute is inherited by subclasses, while the member
 * attribute is not.
 */
using System;

namespace OblaVo.Bacchus.Traceability
{

    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public class AuditLogFriendlyNameAttribute : Attribute
    {
        private string mFriendlyNameProperty;

        public AuditLogFriendlyNameAttribute
            (string friendlyNameProperty)
        {
            // Stores the property name exactly as given; no check is made here that such a
            // property exists.
            mFriendlyNameProperty = friendlyNameProperty;
        }

        public string FriendlyNameProperty
        {
            get
            {
                return mFriendlyNameProperty;
            }
            
        }

    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    public class ActionSubTypeAttribute : Attribute
    {
        private int mActionSubType = -1;

        public ActionSubTypeAttribute(int subActionType)
        {
            mActionSubType = subActionType;
        }

        public int ActionSubType
        {
            get
            {
                return mActionSubType;
            }
        }

    }
}
