using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading;
using Csla.Validation;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Core.Assignment;
using OblaVo.Bacchus.BusinessObjects.Core.NumberSequences;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Observer;
using Xunit;
using Bacchus.Tests;
using OblaVo.Bacchus.Server;

namespace OblaVo.Bacchus.BusinessObjects.Core.Tests
{
	/// <summary>
	/// An order with lines, written as the product's business objects are: the list passes the
	/// IsDirty/IsValid of its lines on, and the order passes the list's on to its own observers.
	/// </summary>
	[Serializable]
	public class Order : BacchusBusinessBase<Order>
	{
		private string mTitle = string.Empty;
		/// <summary>
		/// The order subscribes to its lines, so a line's change reaches the order's observers.
		/// </summary>
		[RegisterNotify] private OrderLines mLines = OrderLines.NewOrderLines();

		/// <summary>
		/// Field initializers run before the constructor body, so mLines already exists when
		/// RegisterAndSubscribe runs.
		/// </summary>
		private Order() { SetID(NewID); RegisterAndSubscribe(); }

		public static Order GetOrder(string title, params string[] lines)
		{
			Order order = new Order();
			order.mTitle = title;
			foreach (string line in lines)
				order.mLines.Add(OrderLine.GetOrderLine(line));
			// Called after the lines are added, so the order starts out clean.
			order.AfterFetch();
			return order;
		}

		public string Title
		{
			get { return mTitle; }
			// Nothing is raised unless the value really changes.
			set { if (value != mTitle) { mTitle = value; PropertyHasChanged("Title"); } }
		}

		public OrderLines Lines { get { return mLines; } }

		protected override void AddClientSideRules()
		{
			ValidationRules.AddRule(CommonRules.StringRequired, "Title");
		}

		protected override void ReFetch() { }
	}

	[Serializable]
	[RegisterNotify]
	public class OrderLines : BacchusBusinessListBase<OrderLines, OrderLine>
	{
		private OrderLines() { }
		internal static OrderLines NewOrderLines() { return new OrderLines(); }
	}

	[Serializable]
	public class OrderLine : BacchusBusinessBase<OrderLine>
	{
		private string mProduct = string.Empty;

		private OrderLine() { MarkAsChild(); SetID(NewID); }

		internal static OrderLine GetOrderLine(string product)
		{
			OrderLine line = new OrderLine();
			line.mProduct = product;
			line.AfterFetch();
			return line;
		}

		public string Product
		{
			get { return mProduct; }
			set { if (value != mProduct) { mProduct = value; PropertyHasChanged("Product"); } }
		}

		protected override void AddClientSideRules()
		{
			ValidationRules.AddRule(CommonRules.StringRequired, "Product");
		}

		protected override void ReFetch() { }
	}

	[Serializable]
	public class InvoiceSequence : NumberSequence<InvoiceSequence>
	{
		private InvoiceSequence(int id) { SetID(id); }
		public static InvoiceSequence NewInvoiceSequence(int id) { return new InvoiceSequence(id); }
		/// <summary>
		/// A suffix makes Suffix required alongside Prefix.
		/// </summary>
		public override bool HasSuffix { get { return true; } }
		public override void LoadReferencedItems() { }
		public override IAssignedReferenceItemsCollection ReferencedItems { get { return null; } }
	}

	/// <summary>What each test class here starts from: the application server's stand-in and the observer's purge loop.</summary>
	public abstract class StandInTests
	{
		static StandInTests()
		{
			// The first weak delegate starts the observer's purge loop; started on a plain thread,
			// without xunit's SynchronizationContext that would wait for the endless worker.
			var t = new Thread(() => new WeakMulticastDelegate());
			t.Start();
			// Joined so that the loop has started before any test runs.
			t.Join();
		}

		protected StandInTests()
		{
			// Set on every test, before StandIn.Start().
			ApplicationServer.DbType = "Sql";
			StandIn.Start();
		}
	}

	public class JobTests : StandInTests
	{
		private class Recorder : IObserver
		{
			public readonly List<string> Events = new List<string>();
			public void Notification(IObservable sender, ObserverEventArgs e) { Events.Add(e.Name + "=" + e.Value); }
		}

		[Fact]
		public void Order_LineEdited_EchoesDirtyAndValidToTheOrdersObservers()
		{
			Order order = Order.GetOrder("Spares", "Bolt", "Nut");
			var recorder = new Recorder();
			order.Register(recorder);
			Assert.False(order.IsDirty);

			order.Lines[1].Product = "Washer";

			// A line edit reaches the order's observers as IsDirty, then IsValid.
			Assert.Equal(new[] { "IsDirty=True", "IsValid=True" }, recorder.Events);
			Assert.True(order.IsDirty);
			// The order's own fields are unchanged; IsDirty is true only because of the edited
			// line.
			Assert.False(order.IsThisDirty);
			Assert.Equal("Washer", order.Lines[1].Product);

			order.Lines[0].Product = "";
			order.Title = "";
			Assert.False(order.CheckAllRules());
			Assert.False(order.IsValid);
			// Two broken rules: the order's Title and the first line's Product. GetAllBrokenRules
			// includes the children's.
			Assert.Equal(2, order.GetAllBrokenRules().Count);
		}

		[Fact]
		public void NumberSequence_FormatsPrefixAndSuffix_AndRequiresThem()
		{
			var sequence = InvoiceSequence.NewInvoiceSequence(5);
			sequence.Prefix = "INV";
			sequence.Suffix = "A";
			Assert.True(sequence.CheckAllRules());
			// Shown as Prefix#Suffix, a space, then a marker that is empty except for the default
			// sequence: "INV#A " against "DOC#B (Default)".
			Assert.Equal("INV#A ", sequence.DisplayValue);
			var standard = InvoiceSequence.NewInvoiceSequence(NumberSequenceConstants.DefaultID);
			standard.Prefix = "DOC";
			standard.Suffix = "B";
			Assert.Equal("DOC#B (Default)", standard.DisplayValue);

			sequence.Prefix = "";
			sequence.Suffix = "";
			Assert.False(sequence.CheckAllRules());
			// Sorted because the order of the broken rules is not fixed.
			Assert.Equal(new[] { "Prefix", "Suffix" }, sequence.BrokenRulesCollection.Select(r => r.Property).OrderBy(p => p));
			// The counter-only ID shows "<Counter only>" even though no prefix or suffix is set.
			Assert.Equal("<Counter only>", InvoiceSequence.NewInvoiceSequence(NumberSequenceConstants.CounterOnlyID).DisplayValue);
		}

		[Fact]
		public void Attachment_FolderAdded_ItemsNamedRelativeToIt_BarredAndDuplicateFilesReported()
		{
			string dir = Path.Combine(Path.GetTempPath(), "att" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(dir, "sub"));
			File.WriteAllText(Path.Combine(dir, "a.txt"), "alpha");
			File.WriteAllText(Path.Combine(dir, "sub", "b.txt"), "bravo!");
			File.WriteAllText(Path.Combine(dir, "run.exe"), "x");
			try
			{
				Attachment attachment = AttachmentsCollection.NewAttachmentsCollection().AddNewAttachment();
				// Files ending in .exe are barred.
				var processor = new AttachmentItemsProcessor(".exe");
				var reported = new List<string>();
				processor.InvalidFileExtensionDetected += (s, e) => reported.Add("barred " + e.FileName);
				processor.DuplicateFileDetected += (s, e) => reported.Add("duplicate " + e.FileName);

				// true takes in sub as well. run.exe is reported and never added.
				processor.AddFolder(attachment, dir, true, null);

				var items = attachment.AttachmentItems.OrderBy(i => i.DisplayFileName).ToList();
				Assert.Equal(new[] { "a.txt", "b.txt" }, items.Select(i => i.DisplayFileName));
				// A file at the top of the folder has an empty relative path.
				Assert.Equal(new[] { "", "sub" }, items.Select(i => i.RelativePath));
				// Byte sizes of "alpha" and "bravo!": 5 and 6.
				Assert.Equal(new[] { 5L, 6L }, items.Select(i => i.FileSize));
				Assert.Equal(".txt", items[1].Extension);
				Assert.Equal(new[] { "barred run.exe" }, reported);

				reported.Clear();
				// Adding a.txt again is reported as a duplicate, and the count stays at 2.
				processor.AddFiles(attachment, new[] { Path.Combine(dir, "a.txt") });
				Assert.Equal(new[] { "duplicate a.txt" }, reported);
				Assert.Equal(2, attachment.AttachmentItems.Count);
				// The attachment still lacks a Name.
				Assert.False(attachment.CheckAllRules());
				attachment.Name = "Drawings";
				Assert.True(attachment.CheckAllRules());
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void DatabaseHelper_RunsTheStoredProcedure_EndsAtTheDatabaseConnection()
		{
			// The reader fails at the connection, inside DatabaseHelper.ExecuteReader.
			var e = Assert.Throws<SqlException>(() => DatabaseHelper.ExecuteReader("SelectJobRoles", ConnectionFactory.GetParameter("ID", 3, -1, "Sql"), "Bacchus"));
			Assert.Contains("DatabaseHelper.ExecuteReader", e.StackTrace);

			var output = new SqlParameter("Total", SqlDbType.Int) { Direction = ParameterDirection.Output };
			var command = DatabaseHelper.GetCommand("select @ID", new Collection<IDataParameter> { ConnectionFactory.GetParameter("ID", 3), output }, "Bacchus");
			// Only the parameter named in the command text is kept, with "@" put in front of its
			// name; the Total output parameter is left out.
			Assert.Equal("@ID", command.Parameters.Cast<IDataParameter>().Single().ParameterName);
			Assert.Equal(7, command.CommandTimeout);
		}
	}
}
