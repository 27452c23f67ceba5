using System;
using System.Collections.Generic;
using Observer;

namespace CSLA.Tests
{
    // Small business objects in the product's style: an order (root) with its lines (child list).
    [Serializable]
    public class Order : ActiveBusinessBase
    {
        /// <summary>
        /// Static, so it gathers portal calls from every Order in the process; the portal test
        /// clears it before reading it.
        /// </summary>
        public static readonly List<string> PortalCalls = new List<string>();

        private string mName = "";
        /// <summary>
        /// The undo test expects CancelEdit to leave this field at its edited value.
        /// </summary>
        [NotUndoable]
        public int Marker;
        public int Updates;
        /// <summary>
        /// Through this field the tests expect a change in one line to mark the order dirty and
        /// raise its IsDirty event.
        /// </summary>
        [AutoObserve]
        private OrderLines mLines = OrderLines.NewLines();

        private Order()
        {
            // Registered in the constructor so the rule exists on orders made by both Create and
            // Fetch.
            BrokenRules.AddRule("Name", CheckName);
            RegisterToObjects();
        }

        public static Order NewOrder()
        {
            return (Order)DataPortal.Create(new Criteria(0));
        }

        public static Order GetOrder(int id)
        {
            return (Order)DataPortal.Fetch(new Criteria(id));
        }

        public string Name
        {
            get { return mName; }
            set
            {
                mName = value;
                MarkDirtyNotify("Name", value, "Name");
            }
        }

        public OrderLines Lines
        {
            get { return mLines; }
        }

        /// <summary>
        /// Folds in the lines, so an order changed only through its lines is still dirty and
        /// savable.
        /// </summary>
        public override bool IsDirty
        {
            get { return base.IsDirty || mLines.IsDirty; }
        }

        public override bool IsValid
        {
            get { return base.IsValid && mLines.IsValid; }
        }

        private void CheckName()
        {
            // Broken while the name is empty; DataPortal_Create runs this check, so a new order
            // starts invalid.
            BrokenRules.Assert("NameRequired", "A name is required", "Name", mName.Length == 0);
        }

        protected override void DataPortal_OnDataPortalInvoke(DataPortalEventArgs e)
        {
            PortalCalls.Add("Invoke " + e.Operation);
        }

        protected override void DataPortal_Create(object criteria)
        {
            CheckName();
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            int id = ((Criteria)criteria).ID;
            // A negative id fails the fetch; the test expects the portal to wrap this exception
            // twice.
            if (id < 0)
                throw new InvalidOperationException("No order " + id);
            mName = "Order " + id;
            mLines.Add(OrderLine.GetLine("a"));
            mLines.Add(OrderLine.GetLine("b"));
            // The fetched order ends neither new nor dirty; its lines were already marked old by
            // GetLine.
            MarkOld();
        }

        protected override void DataPortal_Update()
        {
            Updates++;
            MarkOld();
        }

        [Serializable]
        private class Criteria : CriteriaBase
        {
            public int ID;

            public Criteria(int id) : base(typeof(Order))
            {
                ID = id;
            }
        }
    }

    [Serializable]
    public class OrderLines : ActiveBusinessCollectionBase
    {
        private OrderLines()
        {
            MarkAsChild();
        }

        internal static OrderLines NewLines()
        {
            return new OrderLines();
        }

        public OrderLine this[int index]
        {
            get { return (OrderLine)List[index]; }
        }

        public void Add(OrderLine line)
        {
            List.Add(line);
        }

        public void Remove(OrderLine line)
        {
            List.Remove(line);
        }

        /// <summary>
        /// Counts removed lines held for undo: removing an old line adds one, and CancelEdit puts
        /// it back.
        /// </summary>
        public int DeletedCount
        {
            get { return deletedList.Count; }
        }
    }

    [Serializable]
    public class OrderLine : ActiveBusinessBase
    {
        private string mProduct;

        private OrderLine(string product)
        {
            mProduct = product;
            // As a child, a line cannot be saved or deleted on its own; the tests expect
            // NotSupportedException from both.
            MarkAsChild();
        }

        public static OrderLine NewLine(string product)
        {
            return new OrderLine(product);
        }

        internal static OrderLine GetLine(string product)
        {
            OrderLine line = new OrderLine(product);
            // Old, so removing it from a list marks it deleted instead of dropping it.
            line.MarkOld();
            return line;
        }

        public string Product
        {
            get { return mProduct; }
            set
            {
                mProduct = value;
                MarkDirtyNotify("Product", value);
            }
        }
    }

    // A read-only object whose fetch fails, with the product's exception handler.
    [Serializable]
    public class Report : ReadOnlyBase
    {
        protected override void DataPortal_Fetch(object criteria)
        {
            throw new InvalidOperationException("Database down");
        }

        public Exception DataPortal_OnDataPortalException(DataPortalEventArgs args, DataPortalExceptionEventArgs exceptArgs)
        {
            // Error wraps the exception DataPortal_Fetch threw, so its InnerException holds
            // "Database down". The test expects the returned exception as the portal exception's
            // inner one.
            return new ApplicationException("Server error: " + exceptArgs.Error.InnerException.Message);
        }

        [Serializable]
        public class Criteria : CriteriaBase
        {
            public Criteria() : base(typeof(Report))
            {
            }
        }
    }

    [Serializable]
    public class Module : ReadOnlyBase
    {
        public Module(int flags, long key, bool enabled)
        {
            Flags = flags;
            Key = key;
            Enabled = enabled;
        }

        public int Flags { get; private set; }
        public long Key { get; private set; }
        public bool Enabled { get; private set; }
    }

    [Serializable]
    public class ModuleList : ReadOnlyCollectionBase
    {
        public ModuleList(params Module[] modules)
        {
            // Writable only while filling; afterwards AddModule throws NotSupportedException, as
            // the filter test expects.
            Locked = false;
            foreach (Module module in modules)
                List.Add(module);
            Locked = true;
        }

        public void AddModule(Module module)
        {
            List.Add(module);
        }
    }

    public class IncidentModulesList : FilterableCollectionBase
    {
        public IncidentModulesList(ModuleList modules) : base(modules)
        {
            // Keeps modules whose Flags share the bit of value 4: of flags 4, 5, 2 and 12, only 2
            // is dropped.
            Filters.Add(new BitwiseInComparer("Flags", 4));
        }
    }

    public class Watcher : IObserver
    {
        public readonly List<SimpleEvent> Events = new List<SimpleEvent>();

        public void Notification(EventBase evt)
        {
            // Any event that is not a SimpleEvent throws InvalidCastException here.
            Events.Add((SimpleEvent)evt);
        }
    }
}
