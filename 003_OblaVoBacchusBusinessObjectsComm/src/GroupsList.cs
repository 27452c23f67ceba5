/*
 * Defines a root collection of editable Group objects. The factory methods load it through the
 * session's GetList, either synchronously or via the BeginGetGroupsList/EndGroupsList pair, using
 * DefaultCriteria with an optional Condition. Each method then registers the list to the "Group"
 * channel. When the channel reports "Added", the group is appended here before the base handler
 * runs. ApplyList merges another GroupsList into this one inside a BeginUpdate/EndUpdate pair and
 * then disposes the source.
 */
using System;
using CSLA;
using OblaVo.Filters.Conditions;
using Observer;
using Session = OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable]
    public class GroupsList : BacchusRootCollectionBase2
    {
        
         #region Business Methods

        public Group this[int index]
        {
            get
            {
                return List[index] as Group;
            }
        }

        public void Add(Group group)
        {
            // Duplicates are detected with Equals, so a group already in the list is not added
            // twice.
            if (!Contains(group))
            {
                List.Add(group);                
            }
        }

        public void Remove(Group group)
        {
            if (Contains(group))
            {
                List.Remove(group);
            }
        } 
      
        public bool Contains(Group item)
        {
            foreach (Group g in this.List)
            {
                if (g.Equals(item))
                {
                    return true;
                }
            }

            return false;
        }

        public bool Contains(int ID)
        {
            foreach (Group g in this.List)
            {
                if (g.ID.Equals(ID))
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region Constructors
        private GroupsList()
        { /* Require use of factory method */
        }
        
        #endregion

        #region Factory Methods


        public override void ApplyList(RootCollectionBase coll)
        {
            GroupsList listCopy;
            // Any other collection type is ignored and is not disposed.
            if(!(coll is GroupsList))
                return;

            listCopy = coll as GroupsList;

            try
            {
                BeginUpdate();
                foreach (Group g in listCopy)
                {
                    // Add skips groups this list already contains. The source list is disposed in
                    // the finally block whatever happens, but groups copied before that stay in
                    // this list.
                    Add(g);
                }
                EndUpdate();
            }
            finally
            {
                listCopy.Dispose();
            }
        }

        /// <summary>
        /// Create a new GroupsList object.
        /// </summary>
        /// <returns>A reference to the newly created <see cref="GroupsList"/> object.</returns>
        public static GroupsList NewGroupsList()
        {
            GroupsList list = new GroupsList();
            list.RegisterToChannel("Group");
            return list;
        }
       
        public static GroupsList GetGroupsList()
        {
            // A null condition means no filter, so all groups are loaded.
            return GetGroupsList(null);
        }

        /// <summary>
        /// Retrieve the list of groups
        /// </summary>
        /// <returns>A reference to the <see cref="GroupsList"/></returns>
        public static GroupsList GetGroupsList(Condition condition)
        {
            GroupsList list = Session.Session2.Instance().GetList(
                new DefaultCriteria(condition, typeof(GroupsList))) as GroupsList;
            list.RegisterToChannel("Group");
            return list;
        }

        /// <summary>
        /// Starts retrieving the list of groups asynchronously.
        /// </summary>
        public static IAsyncResult BeginGetGroupsList(Condition condition, AsyncCallback callback, object state)
        {
            return Session.Session2.Instance().BeginGetList(
                new DefaultCriteria(condition, typeof(GroupsList)),
                callback, state);
        }

        public static GroupsList EndGroupsList(IAsyncResult ar)
        {
            // The asynchronous path ends with the same channel registration as the synchronous
            // factories.
            GroupsList list = (GroupsList)Session.Session2.Instance().EndGetList(ar);
            list.RegisterToChannel("Group");
            return list;
        }

        #endregion

        #region Data Access

        protected override QueryBuilder.FieldCollection GetSelectFields()
        {
            return Group.GetSelectProperties();
        }

        protected override BacchusBusinessBase2 PopulateObject(CSLA.Data.SafeDataReader reader)
        {
             return Group.GetGroup(reader);
        }

        protected override BacchusRootCollectionBase2 GetNewList()
        {
            return NewGroupsList();
        }

        protected override string GetFetchContext()
        {
            return "Group";
        }

        protected override void OnChannelNotification(EventBase evt)
        {
            ChannelEvent e = evt as ChannelEvent;
            // Only "Added" events change this list directly. Every event, including "Added", is
            // still passed on to the base handler.
            if (e.Name.Equals("Added"))
                Add((Group)e.Value);

            base.OnChannelNotification(evt);
        }
        #endregion
    }
}
