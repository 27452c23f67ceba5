/*
 * Supplies a read-only lookup list of processes built from ROProcess items. The static factories
 * obtain the list from the Session2 singleton, either with default criteria or with a filter
 * condition, or create an empty one, and each registers it on the Process channel. The overrides
 * give the base class the stored procedure name, fetch context, select fields and row reader, and
 * convert an updated Process into an ROProcess.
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
    using System.Runtime.CompilerServices;

    [Serializable]
    public class ProcessLookupList : BacchusLookupCollectionBase
    {
        private ProcessLookupList()
        {
        }

        protected override BacchusReadOnlyCollectionBase2 CreateNewList()
        {
            return new ProcessLookupList();
        }

        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
        {
            // Only Process objects are converted; any other type yields null.
            if (updatedObject is Process)
            {
                return ROProcess.NewROProcess(updatedObject as Process);
            }
            return null;
        }

        public static ProcessLookupList GetProcessLookupList()
        {
            // A direct cast, so a list of another type throws InvalidCastException here, whereas
            // the filtered overload uses as.
            ProcessLookupList list = (ProcessLookupList)Session2.Instance().GetList(new DefaultCriteria(typeof(ProcessLookupList)));
            list.RegisterToChannel("Process");
            return list;
        }

        public static ProcessLookupList GetProcessLookupList(Condition condition)
        {
            ProcessLookupList list = Session2.Instance().GetList(new DynamicCriteria(condition, typeof(ProcessLookupList))) as ProcessLookupList;
            list.RegisterToChannel("Process");
            return list;
        }

        public static ProcessLookupList NewProcessLookupList()
        {
            ProcessLookupList list = new ProcessLookupList();
            list.RegisterToChannel("Process");
            return list;
        }

        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            // textBased is passed through unchanged to ROProcess.GetROProcess.
            return ROProcess.GetROProcess(reader, textBased);
        }

        protected override FieldCollection GetSelectFields()
        {
            return ROProcess.GetSelectProperties();
        }

        public ROProcess this[int index]
        {
            get
            {
                // Null when the item at that index is not an ROProcess.
                return (base.List[index] as ROProcess);
            }
        }

        protected override string FetchContext
        {
            get
            {
                return "Process";
            }
        }

        protected override string FetchSprocName
        {
            get
            {
                return "SelectProcesses";
            }
        }
    }
}
