/*
 * Provides a typed list of OtherSubject objects on top of ManagedListBase. It supplies the hooks
 * that base class uses to create, select, populate and re-create items and to fetch child lists.
 * Both public factories register the list on the "OtherSubject" channel before handing it out.
 * Loading goes through the session's GetList with a DefaultCriteria holding an optional filter
 * condition. Child fetches filter on the parent ID path, and a parent ID of -1 is turned into an
 * is-null test.
 */
using System;
using System.Collections;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable]
    public class OtherSubjectsList : ManagedListBase
    {
        #region Collection Business Methods and Properties
        private OtherSubjectsList()
        { }

        /// <summary>
        /// Uses an as cast, so an element that is not an OtherSubject comes back as null.
        /// </summary>
        public OtherSubject this[int index]
        {
            get
            {
                return List[index] as OtherSubject;
            }
        }

        /// <summary>
        /// Add an other subject to the list.
        /// </summary>
        public void Add(OtherSubject otherSubject)
        {
            base.Add(otherSubject);
        }

        /// <summary>
        /// Remove an other subject from the list.
        /// </summary>
        public void Remove(OtherSubject otherSubject)
        {
            base.Remove(otherSubject);
        }
        
        /// <summary>
        /// Determine if an other subject is in the list.
        /// </summary>
        public bool Contains(OtherSubject item)
        {
            return base.Contains(item);
        }
        #endregion

        #region Data Access

        #region Factory Methods

        /// <summary>
        /// GetNewList reuses this factory, so lists created by the base class are registered on the
        /// same channel as fetched ones.
        /// </summary>
        public static OtherSubjectsList NewOtherSubjectsList()
        {
            OtherSubjectsList list = new OtherSubjectsList();
            list.RegisterToChannel("OtherSubject");
            return list;
        }

        /// <summary>
        /// Passes null as the condition to the filtered overload.
        /// </summary>
        public static OtherSubjectsList GetOtherSubjectsList()
        {
            return GetOtherSubjectsList(null);
        }

        public static OtherSubjectsList GetOtherSubjectsList(Condition condition)
        {
            // Wraps the condition and this list type in a DefaultCriteria, asks the session for
            // the list, then registers it.
            OtherSubjectsList list = Session2.Instance().GetList(new DefaultCriteria(condition, typeof(OtherSubjectsList))) as OtherSubjectsList;
            list.RegisterToChannel("OtherSubject");
            return list;
        }
        #endregion

        #region Factory implementatiomns
        /// <summary>
        /// Creates a new OtherSubject through that class's own factory.
        /// </summary>
        public override ManagedListItemBase AddNew()
        {
            return OtherSubject.NewOtherSubject();
        }

        protected override FieldCollection GetSelectFields()
        {
            return OtherSubject.GetSelectProperties();
        }

        /// <summary>
        /// Each reader row becomes an OtherSubject via GetOtherSubject.
        /// </summary>
        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return OtherSubject.GetOtherSubject(reader);
        }

        
        
        protected override BacchusRootCollectionBase2 GetNewList()
        {
            return NewOtherSubjectsList();
        }

        /// <summary>
        /// Returns the same name used for channel registration.
        /// </summary>
        protected override string GetFetchContext()
        {
            return "OtherSubject";
        }

        /// <summary>
        /// Selects items whose parent ID path equals the given item's ID.
        /// </summary>
        protected override IList DoFetchChildren(IReferenceItem parentItem)
        {
            return OtherSubjectsList.GetOtherSubjectsList(new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
        }

        /// <summary>
        /// -1 stands for no parent and selects items whose parent ID is null; any other value, e.g.
        /// 7, selects items whose parent ID equals 7.
        /// </summary>
        protected override ManagedListBase DoFetchChildren(int parentID)
        {
            if (parentID == -1)
                return OtherSubjectsList.GetOtherSubjectsList(new SimpleCondition(GetParentIDPath(), Operator.IsNull));
            else
                return OtherSubjectsList.GetOtherSubjectsList(new SimpleCondition(GetParentIDPath(), "=", parentID));
        }
        #endregion 
        #endregion
    }
}
