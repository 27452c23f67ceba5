/*
 * Holds a document's actions as a child collection and answers questions about how complete and
 * how overdue they are. Add and Remove first consult Contains, which relies on Equals, so Add
 * never inserts an action that is already present. The overdue checks compare each incomplete
 * action's target date with the current UTC date. Loading builds a Criteria from the parent
 * document's ID, and the fetch adds one action per row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	[Serializable()]
	public class DocumentActionsCollection : BacchusBusinessCollectionBase
	{
		#region Collection

		public DocumentAction this[int index]
		{
			get
			{ return List[index] as DocumentAction; }
		}

		/// <summary>
		/// An action that is already present (by Equals) is ignored silently.
		/// </summary>
		public void Add(DocumentAction item)
		{
			if (!Contains(item))
			{
				List.Add(item);
			}
		}

		public DocumentAction AddNewDocumentAction()
		{
			DocumentAction newItem = DocumentAction.NewDocumentAction();
			Add(newItem);
			return newItem;
		}

		public void Remove(DocumentAction item)
		{
			if (Contains(item))
			{
				List.Remove(item);
			}
		}

		/// <summary>
		/// Removes only the first action with that ID. Breaking straight after the removal also
		/// keeps List from changing while the foreach is still running over it.
		/// </summary>
		public void Remove(int id)
		{
			foreach (DocumentAction item in List)
			{
				if (item.ID.Equals(id))
				{
					Remove(item);
					break;
				}
			}
		}
		#endregion

		#region business methods
		/// <summary>
		/// Returns an empty string when the parent is missing or is not a Document.
		/// </summary>
		internal string GetRevisionReference()
		{
			Document rev = Parent as Document;
			if (rev != null)
				return rev.RevisionReference;

			return string.Empty;
		}

		/// <summary>
		/// The result is whatever CopyTo reports for copying into the given collection.
		/// </summary>
		internal bool UpdateDocumentActions(DocumentActionsCollection reviewsCollection)
		{
			return CopyTo(reviewsCollection);
		}

		internal Document GetParentDocument()
		{
			if (Parent != null)
			{
				return Parent as Document;
			}
			else
				return null;
		}

		// this function returns the largest action number in the context of all the current DocumentAction's of a document
		// returns -1 if no actions in the collection
		internal int GetLargestActionNumber()
		{
			// Starting at -1 means an empty collection returns -1. Actions numbered 3, 7 and 5
			// give 7.
			int actionNumber = -1;
			foreach (DocumentAction da in this)
			{
				int daActionNumber = da.Number;
				if (daActionNumber > actionNumber)
					actionNumber = daActionNumber;
			}
			return actionNumber;
		}

		public bool Contains(DocumentAction item)
		{
			foreach (DocumentAction action in List)
			{
                if (action.Equals(item))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Matches on ID, whereas Contains(DocumentAction) uses Equals.
		/// </summary>
		public bool Contains(int id)
		{
			foreach (DocumentAction action in List)
			{
				if (action.ID.Equals(id))
					return true;
			}

			return false;
		}

		public bool ContainsDeleted(DocumentAction item)
		{
			foreach (DocumentAction action in deletedList)
			{
                if (action.Equals(item))
					return true;
			}

			return false;
		}

		public bool ContainsDeleted(int id)
		{
			foreach (DocumentAction action in deletedList)
			{
				if (action.ID.Equals(id))
					return true;
			}

			return false;
		}
		#endregion

		#region Constructors

		private DocumentActionsCollection()
		{
			// limit availability to the DataPortal
			this.AllowSort = true;
			this.AllowFind = true;
			MarkAsChild();
		}
		#endregion

		#region Warnings
		/// <summary>
		/// The warning is active only when at least one action is overdue, and its message includes
		/// the count.
		/// </summary>
		public void CheckWarnings(Warnings warnings)
		{
			int overdueItems = OutstandingActionsCount;
			warnings.Assert("OutstandingActions", string.Format("This document has {0} outstanding actions", overdueItems),
				"DocumentActions",
				overdueItems > 0);
		}

		/// <summary>
		/// An action is counted only when it is incomplete and its target date is strictly before
		/// today. Only the UTC dates are compared, so an action due today is not counted; one due
		/// yesterday is.
		/// </summary>
		public int OutstandingActionsCount
		{
			get
			{
				int count = 0;
				foreach (DocumentAction action in List)
				{
					if (!action.IsCompleted)
					{
						if (DateTime.UtcNow.Date > action.TargetDateTime.Date)
							count++;
					}
				}

				return count;
			}
		}

		/// <summary>
		/// Uses the same test as OutstandingActionsCount but stops at the first overdue action.
		/// </summary>
		public bool HasOutstandingActions()
		{
			foreach (DocumentAction action in List)
			{
				if (!action.IsCompleted)
				{
					if (DateTime.UtcNow.Date > action.TargetDateTime.Date)
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Counts every incomplete action, whatever its target date.
		/// </summary>
		public int IncompleteActionsCount
		{
			get
			{
				int count = 0;
				foreach (DocumentAction action in List)
				{
					if (!action.IsCompleted)
					{
						count++;
					}
				}

				return count;
			}
		}

		public bool HasIncompleteActions
		{
			get
			{
				foreach (DocumentAction action in List)
				{
					if (!action.IsCompleted)
					{
						return true;
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Builds a new list on each call, so adding to or removing from it does not change the
		/// collection.
		/// </summary>
		public List<DocumentAction> IncompleteActions
		{
			get
			{
                List<DocumentAction> actions = new List<DocumentAction>();
				foreach (DocumentAction action in List)
				{
					if (!action.IsCompleted)
					{
						actions.Add( action );
					}
				}

				return actions;
			}
		}
		#endregion

		#region factory methods

		internal static DocumentActionsCollection NewDocumentActionsCollection()
		{
			return new DocumentActionsCollection();
		}

		internal static DocumentActionsCollection GetDocumentActionsCollection(Document parent)
		{
			return OblaVo.CSLAUtils.Session.Session2.Instance().GetList(new Criteria(parent.ID)) as DocumentActionsCollection;
		}

		#endregion

		#region DataPortal connections
		[Serializable]
		private class Criteria : CriteriaBase
		{
			public int ParentID = -1;
			public Criteria(int parentID) : base(typeof(DocumentActionsCollection))
			{
				ParentID = parentID;
			}
		}

		protected override void DataPortal_Fetch(Object criteria)
		{
			Criteria docActionsCriteria = (Criteria)criteria;
			Fetch(docActionsCriteria.ParentID);
		}

		private void Fetch(Document parent)
		{
			Fetch(parent.ID);
		}

		/// <summary>
		/// The document's ID is passed as the revision ID to the stored procedure. Actions are
		/// added in the order the reader returns them. No checksum is computed here.
		/// </summary>
		private void Fetch(int parentID)
		{
			using (IDbConnection connection = CreateConnection())
			{
				// open connection
				connection.Open();
				try
				{
					// create command object
					AdoHelper helper = AdoHelper.CreateHelper(Provider);

					// fill the business child collection
					using (SafeDataReader reader = new SafeDataReader
						(helper.ExecuteReader
						(connection, "SelectDocumentActionsByRevisionIDOnRevisionID", new object[] { parentID })))
					{
						try
						{
							// iterate through the data
							while (reader.Read())
							{
								List.Add(DocumentAction.GetDocumentAction(reader));
							}
						}
						finally
						{
							reader.Close();
						}
					}
				}
				finally
				{
					connection.Close();
				}
			}
		}
		#endregion
	}
}
