/*
 * Maps a tree of processes, and their links to documents, onto database tables through XPO. Each
 * Process points to its parent, and the same named association fills that parent's Children
 * collection. ProcessDocument rows join a Document to a Process under a composite key.
 */
using DevExpress.Xpo;


namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
	[Persistent("yProcess")]
	public class Process : XPLiteObject
	{
		private int fID;
		[Key(true)]
		public int ID
		{
			get { return fID; }
			set { SetPropertyValue<int>("ID", ref fID, value); }
		}

		private string fName;
		[Size(200)]
		public string Name
		{
			get { return fName; }
			set { SetPropertyValue<string>("Name", ref fName, value); }
		}

		private string fCalculatedPath;
		[Size(2000)]
		public string CalculatedPath
		{
			get { return fCalculatedPath; }
			set { SetPropertyValue<string>("CalculatedPath", ref fCalculatedPath, value); }
		}

		private Process fParent;
		[PersistentAttribute("ParentID"), Association("yProcessReferencesyProcess")]
		public Process Parent
		{
			get { return fParent; }
			set { SetPropertyValue<Process>("Parent", ref fParent, value); }
		}
		/// <summary>
		/// Evaluated through XPO's alias, so a root process with no parent yields -1 instead of a
		/// null that the int cast could not take.
		/// </summary>
		[PersistentAlias("Iif(Parent is null, -1, Parent.ID)")]
		public int ParentID
		{
			get { return (int)EvaluateAlias("ParentID"); }
		}

		/// <summary>
		/// Shares its association name with Parent so XPO pairs both ends of the self-reference.
		/// </summary>
		[Association("yProcessReferencesyProcess", typeof(Process))]
		public XPCollection<Process> Children
		{
			get { return GetCollection<Process>("Children"); }
		}

		public Process(Session session) : base(session) { }
	}

	public struct ProcessDocumentKey
	{
		[PersistentAttribute("DocumentID"), Association("DocumentProcessDocuments")]
		public Document Document { get; set; }
		[PersistentAttribute("ProcessID")]
		public Process Process { get; set; }
	}

	[Persistent("xProcessDocument")]
	public class ProcessDocument : XPLiteObject
	{
		/// <summary>
		/// Document and Process together form the key, stored as the DocumentID and ProcessID
		/// columns.
		/// </summary>
		[Key, Persistent]
		public ProcessDocumentKey Key;
		[PersistentAlias("Key.Document")]
		public Document Document
		{
			get { return (Document)EvaluateAlias("Document"); }
		}
		[PersistentAlias("Key.Process")]
		public Process Process
		{
			get { return (Process)EvaluateAlias("Process"); }
		}
		public ProcessDocument(Session session) : base(session) { }
	}
}
