/*
 * Persistent lookup record stored in table zCountry: a name, the person who created it, a creation
 * date, a visibility flag and a sort order. Every setter goes through SetPropertyValue, so XPO
 * records the change on the object before the session saves it.
 */
using System;
using DevExpress.Xpo;

namespace IxteLin.Core.XpoEntity.Common
{
    [PersistentAttribute("zCountry")]
    public class Country : OblaVo.Bacchus.Xpo.Common.BaseObject
    {
        #region member variables
        string mName;
        Common.Person mCreatedByPerson;
        DateTime mDateCreated;
        bool mIsVisible;
        int mSortOrder;
        #endregion

        public Country(Session session)
            : base(session)
        {
        }

        #region properties

        [Size(200)]
        public string Name
        {
            get { return mName; }
            set { SetPropertyValue("Name", ref mName, value); }
        }

        /// <summary>
        /// Stored as a foreign key in column CreatedByPersonID, with a database index named Person.
        /// </summary>
        [PersistentAttribute("CreatedByPersonID"), Indexed(Name = "Person")]
        public Common.Person CreatedByPerson
        {
            get { return mCreatedByPerson; }
            set { SetPropertyValue("CreatedByPerson", ref mCreatedByPerson, value); }
        }

        public DateTime DateCreated
        {
            get { return mDateCreated; }
            set { SetPropertyValue("DateCreated", ref mDateCreated, value); }
        }

        public bool IsVisible
        {
            get { return mIsVisible; }
            set { SetPropertyValue("IsVisible", ref mIsVisible, value); }
        }

        public int SortOrder
        {
            get { return mSortOrder; }
            set { SetPropertyValue("SortOrder", ref mSortOrder, value); }
        }

        #endregion
    }
}
