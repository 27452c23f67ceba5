/*
 * Maps custom field definitions and their display labels with XPO. A CustomFieldInfo holds a path,
 * a localisation key and a module. It owns many CustomFieldLabel rows through the
 * "CustomFieldLabels" association, and each label carries text for one culture. Both classes store
 * values through SetPropertyValue.
 */
using DevExpress.Xpo;
using OblaVo.Bacchus.Xpo.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities
{
    public class CustomFieldInfo : BaseObject
    {
        public CustomFieldInfo(Session session) : base(session) { }

        private string mPath;
        private string mLocalisationKey;
        private ModuleKey mModule;

        /// <summary>
        /// Stored with a column length of 2000 characters; LocalisationKey below allows 200.
        /// </summary>
        [Size(2000)]
        public string Path
        {
            get { return mPath; }
            set { SetPropertyValue("Path", ref mPath, value); }
        }

        [Size(200)]
        public string LocalisationKey
        {
            get { return mLocalisationKey; }
            set { SetPropertyValue("LocalisationKey", ref mLocalisationKey, value); }
        }

        /// <summary>
        /// Stored in column ModuleKey rather than under the property name.
        /// </summary>
        [Persistent("ModuleKey")]
        public ModuleKey Module
        {
            get { return mModule; }
            set { SetPropertyValue("Module", ref mModule, value); }
        }

        [Association("CustomFieldLabels", typeof(CustomFieldLabel))]
        public XPCollection<CustomFieldLabel> Labels
        {
            get { return GetCollection<CustomFieldLabel>("Labels"); }
        }
    }

    public class CustomFieldLabel : BaseObject
    {
        public CustomFieldLabel(Session session) : base(session) { }

        private CustomFieldInfo mFieldInfo;
        private string mLabelText;
        private string mCulture;

        /// <summary>
        /// The many side of the association, stored in column CustomFieldInfoID.
        /// </summary>
        [Association("CustomFieldLabels"), Persistent("CustomFieldInfoID")]
        public CustomFieldInfo FieldInfo
        {
            get { return mFieldInfo; }
            set { SetPropertyValue("FieldInfo", ref mFieldInfo, value); }
        }

        [Size(2000)]
        public string LabelText
        {
            get { return mLabelText; }
            set { SetPropertyValue("LabelText", ref mLabelText, value); }
        }

        /// <summary>
        /// Holds at most 10 characters.
        /// </summary>
        [Size(10)]
        public string Culture
        {
            get { return mCulture; }
            set { SetPropertyValue("Culture", ref mCulture, value); }
        }
    }
}
