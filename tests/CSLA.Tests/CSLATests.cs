using System;
using System.Data;
using System.Linq;
using CSLA.Data;
using CSLA.Server;
using Xunit;

namespace CSLA.Tests
{
    public class CSLATests
    {
        [Fact]
        public void State_And_BrokenRules_Follow_Property_Changes()
        {
            Order order = Order.NewOrder();
            Assert.True(order.IsNew && order.IsDirty);
            // DataPortal_Create ran CheckName, so a new order starts with its name rule broken.
            Assert.False(order.IsValid);
            Assert.Equal("Name", order.BrokenRulesCollection[0].Property);

            Watcher watcher = new Watcher();
            order.Register(watcher);
            order.Name = "Widgets";
            Assert.True(order.IsValid);
            Assert.Empty(order.BrokenRulesCollection);
            // Becoming valid is pushed to registered observers as an IsValid event carrying true.
            Assert.Contains(watcher.Events, e => e.Name == "IsValid" && (bool)e.Value);

            order.Name = "";
            Assert.Equal("A name is required", order.BrokenRulesString);

            Order fetched = Order.GetOrder(2);
            // DataPortal_Fetch ends with MarkOld, so a fetched order is neither new nor dirty.
            Assert.False(fetched.IsNew || fetched.IsDirty);
            fetched.Name = "Changed";
            Assert.True(fetched.IsDirty && fetched.IsSavable);
        }

        [Fact]
        public void CancelEdit_Undoes_Object_And_Child_List_ApplyEdit_Keeps()
        {
            Order order = Order.GetOrder(1);
            // An old line, fetched through GetLine, so removing it keeps it in the deleted list.
            OrderLine removed = order.Lines[0];
            order.BeginEdit();
            order.Name = "Changed";
            order.Marker = 5;
            order.Lines.Add(OrderLine.NewLine("c"));
            order.Lines.Remove(removed);
            Assert.True(removed.IsDeleted);
            Assert.Equal(1, order.Lines.DeletedCount);

            order.CancelEdit();
            Assert.Equal("Order 1", order.Name);
            // Marker is NotUndoable, so CancelEdit keeps 5 while Name goes back.
            Assert.Equal(5, order.Marker);
            // Sorted so the check holds whatever order CancelEdit restores the lines in.
            Assert.Equal(new[] { "a", "b" }, Enumerable.Range(0, order.Lines.Count).Select(i => order.Lines[i].Product).OrderBy(p => p));
            Assert.Equal(0, order.Lines.DeletedCount);
            Assert.False(removed.IsDeleted || order.IsDirty);

            order.BeginEdit();
            order.Name = "Kept";
            order.Lines.Add(OrderLine.NewLine("c"));
            order.ApplyEdit();
            // ApplyEdit has committed the edit, so this empty BeginEdit and CancelEdit pair keeps
            // "Kept" and three lines.
            order.BeginEdit();
            order.CancelEdit();
            Assert.Equal("Kept", order.Name);
            Assert.Equal(3, order.Lines.Count);
        }

        [Fact]
        public void Child_Dirty_State_Reaches_Parent_Through_AutoObserve()
        {
            Order order = Order.GetOrder(1);
            Watcher watcher = new Watcher();
            order.Register(watcher);
            int changed = 0;
            order.IsDirtyChanged += delegate { changed++; };

            order.Lines[1].Product = "z";

            Assert.True(order.IsDirty);
            Assert.Contains(watcher.Events, e => e.Source == order && e.Name == "IsDirty" && (bool)e.Value);
            // One child change raises IsDirtyChanged on the order exactly once.
            Assert.Equal(1, changed);
        }

        private class TrackedReadOnlyList : ActiveReadOnlyCollectionBase
        {
            public bool Disposed;
            protected override void Dispose(bool disposing) { Disposed = true; base.Dispose(disposing); }
        }

        private class TrackedRootList : ActiveRootCollectionBase
        {
            public bool Disposed;
            protected override void Dispose(bool disposing) { Disposed = true; base.Dispose(disposing); }
        }

        private class TrackedList : ActiveBusinessCollectionBase
        {
            public bool Disposed;
            protected override void Dispose(bool disposing) { Disposed = true; base.Dispose(disposing); }
        }

        private class Holder : ActiveBusinessBase
        {
            [AutoDispose] public readonly TrackedReadOnlyList ReadOnlyList = new TrackedReadOnlyList();
            [AutoDispose] public readonly TrackedRootList RootList = new TrackedRootList();
            [AutoObserve] public readonly TrackedList Observed = new TrackedList();
        }

        [Fact]
        public void Dispose_Disposes_AutoDispose_Lists_Not_Merely_Observed_Ones()
        {
            Holder holder = new Holder();
            holder.Dispose();
            Assert.True(holder.ReadOnlyList.Disposed);
            Assert.True(holder.RootList.Disposed);
            // AutoObserve only watches a field; only AutoDispose fields are disposed with their
            // holder.
            Assert.False(holder.Observed.Disposed);
        }

        [Fact]
        public void ReadOnly_List_Filtered_By_FilterableCollectionBase()
        {
            ModuleList modules = new ModuleList(new Module(4, 1, true), new Module(5, 3, false),
                new Module(2, 3, true), new Module(12, 20, true));
            IncidentModulesList view = new IncidentModulesList(modules);
            // The filter on the bit of value 4 passes flags 4, 5 and 12 and drops flag 2.
            Assert.Equal(3, view.Count);

            AndComparer and = new AndComparer();
            view.Filters.Add(and);
            and.Filters.Add("Enabled", new BooleanEqualsComparer("Enabled", true));
            // The false argument adds the key filter switched off; setting Active later turns it
            // on.
            and.Filters.Add("Key", new LongInRangeComparer("Key", 2, 10), false);
            // Of the three left, the module with flags 5 is disabled, leaving keys 1 and 20.
            Assert.Equal(2, view.Count);
            and.Filters["Key"].Active = true;
            // Keys 1 and 20 both lie outside 2 to 10, so nothing passes.
            Assert.Empty(view);

            view.Filters.Clear();
            // With no filters the view shows all four modules again.
            Assert.Equal(4, view.Count);
            Assert.Throws<NotSupportedException>(() => modules.AddModule(new Module(1, 1, true)));
        }

        [Fact]
        public void DataPortal_Calls_Fetch_And_Update_And_Wraps_Failures()
        {
            Order.PortalCalls.Clear();
            Order order = Order.GetOrder(3);
            Assert.Equal("Order 3", order.Name);
            order.Name = "Saved";
            Assert.Same(order, order.Save());
            Assert.Equal(1, order.Updates);
            Assert.False(order.IsDirty);
            // One invoke notice per portal call, in call order; the list was cleared so calls from
            // other tests don't count.
            Assert.Equal(new[] { "Invoke Fetch", "Invoke Update" }, Order.PortalCalls);

            // The failure reaches the caller as DataPortalException holding an Order, with
            // CallMethodException around the thrown exception.
            DataPortalException failed = Assert.Throws<DataPortalException>(() => Order.GetOrder(-1));
            Assert.IsType<Order>(failed.BusinessObject);
            Assert.IsType<CallMethodException>(failed.InnerException);
            Assert.Equal("No order -1", failed.InnerException.InnerException.Message);

            failed = Assert.Throws<DataPortalException>(() => DataPortal.Fetch(new Report.Criteria()));
            // Report's own exception handler supplies the inner exception here.
            Assert.Equal("Server error: Database down", failed.InnerException.Message);
        }

        [Fact]
        public void Save_Refuses_Invalid_Edited_And_Child_Objects()
        {
            Order order = Order.NewOrder();
            // The new order is invalid, so Save throws ValidationException.
            Assert.Throws<ValidationException>(() => order.Save());
            order.Name = "Valid";
            order.BeginEdit();
            // Save is refused while an edit level is open.
            Assert.Throws<ApplicationException>(() => order.Save());
            order.ApplyEdit();

            OrderLine line = OrderLine.NewLine("x");
            order.Lines.Add(line);
            Assert.Throws<NotSupportedException>(() => line.Save());
            Assert.Throws<NotSupportedException>(() => line.Delete());
            // None of the refused saves reached DataPortal_Update.
            Assert.Equal(0, order.Updates);
        }

        [Fact]
        public void SafeDataReader_Reads_Nulls_As_Empty_Values()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Count", typeof(int));
            table.Columns.Add("When", typeof(DateTime));
            table.Rows.Add(DBNull.Value, DBNull.Value, DBNull.Value);
            table.Rows.Add("x", 3, new DateTime(2020, 1, 2));

            using (SafeDataReader reader = new SafeDataReader(table.CreateDataReader()))
            {
                reader.Read();
                // Null columns read as an empty string, zero and an empty SmartDate.
                Assert.Equal("", reader.GetString("Name"));
                Assert.Equal(0, reader.GetInt32("Count"));
                Assert.True(reader.GetSmartDate("When", true).IsEmpty);
                reader.Read();
                Assert.Equal("x", reader.GetString(0));
                Assert.Equal(new DateTime(2020, 1, 2), reader.GetSmartDate("When").Date);
            }
        }
    }
}
