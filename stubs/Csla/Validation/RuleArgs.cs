// Stands in for CSLA .NET's Csla.Validation rule arguments and rule delegates, written from the calls this product makes.
using System;
using System.Collections.Generic;
using System.Text;

namespace Csla.Validation
{
    public enum RuleSeverity
    {
        Error,
        Warning,
        Information
    }

    /// <summary>
    /// A rule method: returns false when the rule is broken, after setting e.Description.
    /// </summary>
    public delegate bool RuleHandler(object target, RuleArgs e);

    public delegate bool RuleHandler<T, R>(T target, R e) where R : RuleArgs;

    /// <summary>
    /// The property a rule checks, and what the rule reports back.
    /// </summary>
    [Serializable]
    public class RuleArgs
    {
        private string mPropertyName;
        private string mPropertyFriendlyName;
        private string mDescription;
        private RuleSeverity mSeverity = RuleSeverity.Error;

        public RuleArgs(string propertyName)
        {
            mPropertyName = propertyName;
        }

        public RuleArgs(string propertyName, string friendlyName)
            : this(propertyName)
        {
            mPropertyFriendlyName = friendlyName;
        }

        public string PropertyName
        {
            get { return mPropertyName; }
            set { mPropertyName = value; }
        }

        public string PropertyFriendlyName
        {
            get { return mPropertyFriendlyName; }
            set { mPropertyFriendlyName = value; }
        }

        public string Description
        {
            get { return mDescription; }
            set { mDescription = value; }
        }

        public RuleSeverity Severity
        {
            get { return mSeverity; }
            set { mSeverity = value; }
        }

        /// <summary>
        /// The friendly name when there is one, else the property name.
        /// </summary>
        public static string GetPropertyName(RuleArgs e)
        {
            return string.IsNullOrEmpty(e.PropertyFriendlyName) ? e.PropertyName : e.PropertyFriendlyName;
        }

        public override string ToString()
        {
            return mPropertyName;
        }
    }

    /// <summary>
    /// Rule arguments carrying named values for the rule method.
    /// </summary>
    [Serializable]
    public class DecoratedRuleArgs : RuleArgs
    {
        private Dictionary<string, object> mDecorations = new Dictionary<string, object>();

        public DecoratedRuleArgs(string propertyName)
            : base(propertyName)
        {
        }

        public DecoratedRuleArgs(string propertyName, string friendlyName)
            : base(propertyName, friendlyName)
        {
        }

        public object this[string key]
        {
            get
            {
                object value;
                return mDecorations.TryGetValue(key, out value) ? value : null;
            }
            set { mDecorations[key] = value; }
        }

        /// <summary>
        /// The property name followed by the values, e.g. "Name?MaxLength=200": part of the rule's name.
        /// </summary>
        public override string ToString()
        {
            StringBuilder text = new StringBuilder(base.ToString());
            char separator = '?';
            foreach (KeyValuePair<string, object> item in mDecorations)
            {
                text.Append(separator).Append(Uri.EscapeDataString(item.Key)).Append('=').Append(item.Value == null ? string.Empty : Uri.EscapeDataString(item.Value.ToString()));
                separator = '&';
            }
            return text.ToString();
        }
    }
}
