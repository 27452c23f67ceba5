/*
 * Serializable edit information for a field shown in a wizard. It adds a group name, a
 * system-required flag and a page number, held as a string, to what FieldEditInfo holds. These
 * start as empty strings and false.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
    [Serializable]
    public class WizardFieldEditInfo : FieldEditInfo
    {
        private string mGroupName = string.Empty;
        private bool mSystemRequired = false;
        private string mPageNumber = string.Empty;

        public string GroupName
        {
            get { return mGroupName; }
            set { mGroupName = value; }
        }
        public bool SystemRequired
        {
            get { return mSystemRequired; }
            set { mSystemRequired = value; }
        }
        public string PageNumber
        {
            get { return mPageNumber; }
            set { mPageNumber = value; }
        }
        public WizardFieldEditInfo() : base()
        {
        }

        public WizardFieldEditInfo(string fieldName): base(fieldName)
        {
        }

        /// <summary>
        /// Chains through the single-name constructor so the base receives the field name before
        /// the flag is set.
        /// </summary>
        public WizardFieldEditInfo
            (string fieldName, bool systemRequired)
            : this
            (fieldName)
        {
            SystemRequired = systemRequired;
        }
    }
}
