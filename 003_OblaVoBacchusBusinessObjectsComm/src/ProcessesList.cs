/*
 * Holds an editable list of Process objects fetched through the Session2 singleton and registered
 * on the Process channel. The base class uses the overrides here to read rows into Process
 * objects, pick select fields, create fresh lists and load the children of a parent by building a
 * condition on the parent ID path.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
    using CSLA;
    using CSLA.Data;
    using CSLAUtils.Session;
    using Filters.Conditions;
    using OblaVo.Filters.Conditions;
    using OblaVo.QueryBuilder;
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;

    [Serializable]
    public class ProcessesList : ManagedListBase
    {
        private ProcessesList()
        {
        }

        public void Add(Process item)
        {
            base.Add(item);
        }

        public bool Contains(Process item)
        {
            return base.Contains(item);
        }

        protected override IList DoFetchChildren(IReferenceItem parentItem)
        {
            return GetProcessesList(new SimpleCondition(base.GetParentIDPath(), "=", new object[] { parentItem.ID }));
        }

        protected override ManagedListBase DoFetchChildren(int parentID)
        {
            // A parentID of -1 selects processes whose parent is null; any other value, say 7,
            // builds the condition parent path = 7.
            if (parentID == -1)
            {
                return GetProcessesList(new SimpleCondition(base.GetParentIDPath(), Operator.IsNull));
            }
            return GetProcessesList(new SimpleCondition(base.GetParentIDPath(), "=", new object[] { parentID }));
        }

        public static ProcessesList GetProcessesList()
        {
            // Passes a null condition, which goes into DefaultCriteria unchanged.
            return GetProcessesList(null);
        }

        public static ProcessesList GetProcessesList(Condition condition)
        {
            ProcessesList list = Session2.Instance().GetList(new DefaultCriteria(condition, typeof(ProcessesList))) as ProcessesList;
            // Registration happens after each fetch, so every list from this factory is on the
            // Process channel.
            list.RegisterToChannel("Process");
            return list;
        }

        protected override string GetFetchContext()
        {
            return "Process";
        }

        protected override FieldCollection GetSelectFields()
        {
            return Process.GetSelectProperties();
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return Process.GetProcess(reader);
        }

        public static ProcessesList NewProcessesList()
        {
            ProcessesList list = new ProcessesList();
            list.RegisterToChannel("Process");
            return list;
        }

        public override ManagedListItemBase AddNew()
        {
            // Returns a new Process; this method itself does not insert it into the list.
            return Process.NewProcess();
        }

        protected override BacchusRootCollectionBase2 GetNewList()
        {
            // Goes through NewProcessesList, so the fresh list is also registered on the channel.
            return NewProcessesList();
        }

        public void Remove(Process item)
        {
            base.Remove(item);
        }

        public Process this[int index]
        {
            get
            {
                return (base.List[index] as Process);
            }
        }
    }
}
