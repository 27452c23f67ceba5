using System;
using System.ComponentModel;
using System.Collections;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA;
using CSLA.Data;
using System.Linq;
using Observer;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	/// <summary>
	/// Summary description for QuestionCollection.
	/// </summary>
	[Serializable]
	public class QuestionsCollection : BacchusBusinessCollectionBase
	{
		#region Internal data

		/// <summary>
		/// Not serialized, so after deserialization numbers are recalculated only when a later
		/// change sets the flag again.
		/// </summary>
		[NonSerialized()]
		private bool mCalculateNumbers;
		private bool mSetSort;

		#endregion


        public bool ContainsPredefinedResponseQuestion
        {
            get { return List.Cast<Question>().Any(q => q.UsePredefinedResponse); }
        }

		#region Managing Collection Contents

		/// <summary>
		/// Add a question to the question list
		/// </summary>
		/// <param name="item"></param>
		public void Add(Question item)
		{
			if (!this.Contains(item))
			{
				List.Add(item);
				// Renumbers and re-sorts straight away only outside a BeginUpdate/EndUpdate block;
				// inside one, the work is put off until EndUpdate.
				UpdateList();
			}
		}

		public void AddAtIndex(Question question, int index)
		{
			if (!this.Contains(question))
			{	
				List.Insert(index, question);
				UpdateList();
			}
		}

		/// <summary>
		/// Add a new Question obtained externally and insert it at the end of this list.
		/// </summary>
		public virtual Question AddNewQuestion()
		{
			return null;	
		}

		/// <summary>
		/// Add a new Question obtained externally and insert it at the end of this list.
		/// </summary>
		/// <param name="index">Index postion . Parameter is ignored for this operation</param>
		/// <remarks>
		/// Parameter is added purely for match of signature on interface IHierarchicalList.<br/>
		/// Parameter is ignored when using this base function.
		/// </remarks>
		public virtual Question AddNewQuestion(int index)
		{
			return null;
		}
		
		/// <summary>
		/// Add a new Question obtained externally and insert it at the end of this list.
		/// The question will belong to the current document
		/// </summary>
		/// <param name="index">Index postion . Parameter is ignored for this operation</param>
		/// <param name="level">The level of the new question</param>
		/// <remarks>
		/// Parameter is added purely for match of signature on interface IHierarchicalList.<br/>
		/// Parameter is ignored when using this base function.
		/// </remarks>
		public virtual Question AddNewQuestion(int index, int level)
		{
			return null;
		}

		/// <summary>
		/// Adds an existing Question to this list and inserts it at the end of this list.
		/// </summary>
		public virtual Question AddNewQuestion(Question question)
		{
			return null;
		}

		/// <summary>
		/// Adds an existing Question to this list at the specified index.
		/// </summary>
		public virtual Question AddNewQuestion(Question question, int index)
		{
			return null;
		}
		
		/// <summary>
		/// Adds an existing Question to this list at the specified index.
		/// </summary>
		/// <param name="question">The question to add</param>
		/// <param name="index">Index postion . Parameter is ignored for this operation</param>
		/// <param name="level">The level of the question to add</param>
		/// <remarks>
		/// The question will belong to the same document as this question list.
		/// Parameter is added purely for match of signature on interface IHierarchicalList.<br/>
		/// Parameter is ignored when using this base function.
		/// </remarks>
		public virtual Question AddNewQuestion(Question question, int index, int level)
		{
			return null;
		}
		
		/// <summary>
		/// Add a new Question obtained from another BankQuestion and insert it at the end of this list.
		/// </summary>
		public virtual Question AddNewQuestion(BankQuestion question)
		{
			return null;
		}

		/// <summary>
		/// Add a new Question obtained from another BankQuestion and insert it at the specified index.
		/// </summary>
		public virtual Question AddNewQuestion(BankQuestion question, int index)
		{
			return null;
		}

		/// <summary>
		/// Add a new Question obtained from another BankQuestion and insert it at the specified index.
		/// </summary>
		/// <param name="question">The Question to add</param>
		/// <param name="index">Index postion . Parameter is ignored for this operation</param>
		/// <param name="level">The level of the question to add</param>
		/// <remarks>
		/// The question will belong to the same document as this question list.
		/// Parameter is added purely for match of signature on interface IHierarchicalList.<br/>
		/// Parameter is ignored when using this base function.
		/// </remarks>
		public virtual Question AddNewQuestion(BankQuestion question, int index, int level)
		{
			return null;
		}

		internal virtual void Add(QuestionsCollection questionCollection)
		{
		}

		public void Remove(Question item)
		{
			if (this.Contains(item))
			{
				List.Remove(item);
				UpdateList();
			}
		}
		/// <summary>
		/// Only the first question with the ID is removed; the early return also stops the foreach
		/// once the list has changed.
		/// </summary>
		public void Remove(int ID)
		{
			foreach (Question question in this.List)
			{
				if (question.ID.Equals(ID))
				{
					Remove(question);
					return;
				}
			}
		}

		/// <summary>
		/// Add the item to the collection but do not recalculate the numbers and sort order.
		/// This method will be used during a Collection "Fetch"
		/// </summary>
		/// <param name="item">The question to add to the collection</param>
		private void AddDontCalculate(Question item)
		{
			if (!this.Contains(item))
			{
				List.Add(item);
			}
		}


		public Question QuestionByID(int ID)
		{
			foreach (Question question in this.List)
			{
				if (question.ID.Equals(ID))
				{
					return question;
				}
			}
			return null;
		}


		/// <summary>
		/// Get a question and its children
		/// </summary>
		/// <param name="question">The question to get</param>
		/// <returns>List of questions</returns>
		public ArrayList GetQuestionWithChildren(Question question)
		{
			// Get the list of indexes for this question and its direct children
			ArrayList questionWithChildren = new ArrayList();
			
			// A question's block runs from its own index up to the last following row with a
			// deeper level, so the result is the question and all its descendants.
			int startIndex = List.IndexOf(question), 
				stopIndex  = GetLastChildIndex(startIndex, question.Level);
			
			for(int i = startIndex; i <= stopIndex; i++)
			{
				questionWithChildren.Add(List[i] as Question);
			}

			return questionWithChildren;
		}

		#endregion

		#region Event Handling and notification

        /// <summary>
        /// UpdateList runs after the counter is lowered, so any sort and numbering held back during
        /// the batch is applied once the outermost update ends.
        /// </summary>
        public override void EndUpdate()
        {
			mUpdates--;
            UpdateList();

            OnListChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.Reset,0));
            
            if (mItemRemoved)
            {
                OnItemRemoved(EventArgs.Empty);
                // Remove the flag when the event has been raised.
                mItemRemoved = false; 
            }
        }

		/// <summary>
		/// When mUpdates is 0 the pending sort and numbering run now; otherwise only the flags are
		/// set. Sort orders are set first so the numbering walks the final order.
		/// </summary>
		private void UpdateList()
		{
			// test if we have reached the end of the update, enabling notifications
			if (mUpdates == 0)
			{
				if (mSetSort)
				{
					CalculateSortOrders();
				}
				if (mCalculateNumbers)
				{
					CalculateNumbers();
				}
			}
			else
			{
				// setup flags for end of update event
				mSetSort = true;
				mCalculateNumbers = true;
			}
		}

        protected override void OnNotification(EventBase evt)
        {
            SimpleEvent simple = evt as SimpleEvent;

            if(simple.Name.Equals("EndUpdate"))
            {
                NotifyEvent("IsDirty", IsDirty);
                OnListChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged,List.IndexOf(simple.Value)));
            }
        }
		#endregion

		#region Question Position methods

		/// <summary>
		/// A question can be demoted only under an earlier sibling at its level, which then becomes
		/// its parent.
		/// </summary>
		internal bool CanDemote(Question question)
		{
			return HasPreviousSibling(question);
		}

		internal bool CanMoveUp(Question question)
		{
			return HasPreviousSibling(question);
		}

		internal bool CanMoveDown(Question question)
		{
			return HasNextSibling(question);
		}

		public void Promote(Question question)
		{
			// Level 1 is the top of the hierarchy.
			if (question.Level == 1) // already at top level, cannot be promoted
				return;

			int index = List.IndexOf(question);
			
			if (index != -1)
			{
				// The question and all its descendants change level together, which keeps the tree
				// shape below it.
				ChangeLevel(index, question.Level, true);
			}
			
			BeginUpdate();

			CalculateNumbers(); // Question number changes

			EndUpdate();
		}

		public void Demote(Question question)
		{
			if (!CanDemote(question))
			{
				return;
			}

			int index = List.IndexOf(question);
			
			if (index != -1)
			{
				ChangeLevel(index, question.Level, false);
			}
			
			BeginUpdate();

			CalculateNumbers(); // Question number changes

			EndUpdate();
		}

		public void MoveUp(Question question)
		{
			if (!CanMoveUp(question))
				return;

			Move(question, true);
		}

		public void MoveDown(Question question)
		{
			if (!CanMoveDown(question))
				return;

			Move(question, false);
		}

		/// <summary>
		/// The block is copied out first because removing while indexing through List would shift
		/// the indexes still to be read.
		/// </summary>
		public void DeleteWithChildren(Question question)
		{
			int startIndex = List.IndexOf(question), 
				stopIndex  = GetLastChildIndex(startIndex, question.Level);

			ArrayList remove = new ArrayList();

			for(int i = startIndex; i <= stopIndex; i++)
			{
				remove.Add(List[i] as Question);
			}

			BeginUpdate();

			foreach (Question q in remove)
			{
				Remove(q);
			}

			EndUpdate();
		}

		/// <summary>
		/// Each descendant moves up one level before the parent is removed, so the children take
		/// its place in the tree; the whole change runs in a single update block.
		/// </summary>
		public void DeletePromoteChildren(Question question)
		{
			int startIndex = List.IndexOf(question), 
				stopIndex = GetLastChildIndex(startIndex, question.Level);
			
			BeginUpdate();

			for (int i = startIndex + 1; i <= stopIndex; i++)
			{
				Question q = List[i] as Question;
				q.Level = q.Level - 1;
			}

			Remove(question);

			EndUpdate();
		}

		/// <summary>
		/// Swaps this question's block with the adjacent sibling's block by shifting sort orders,
		/// then sorts on them. For example, moving up a 2-row block at sort orders 5-6 past a 3-row
		/// sibling at 2-4 gives 2-3 for ours and 4-6 for the sibling.
		/// </summary>
		private void Move(Question question, bool up)
		{
			int startIndex      = List.IndexOf(question), 
				endOfListIndex  = GetLastChildIndex(startIndex, question.Level),
				ourItems        = endOfListIndex - startIndex + 1;
			
			int otherStartIndex     = up ? GetPreviousSiblingIndex(startIndex, question.Level) : GetNextSiblingIndex(startIndex, question.Level), 
				otherEndOfListIndex = GetLastChildIndex(otherStartIndex, question.Level),
				otherItems          = otherEndOfListIndex - otherStartIndex + 1;

			ourItems = up ? ourItems : -ourItems;
			otherItems = up ? -otherItems : otherItems;

			// Update the sort orders
			for(int i = startIndex; i <= endOfListIndex; i++)
			{
				Question q = List[i] as Question;
				q.SortOrder = q.SortOrder + otherItems;
			}

			for(int i = otherStartIndex; i <= otherEndOfListIndex; i++)
			{
				Question q = List[i] as Question;
				q.SortOrder = q.SortOrder + ourItems;
			}

			BeginUpdate();
			// Apply the Sort order
			ApplySortOnSortOrder();

			CalculateNumbers();
			EndUpdate();
		}

		private void ChangeLevel(int index, int level, bool promote)
		{
			// Children of the question are the rows that follow it with a greater level, which is
			// the range changed here.
			int stopIndex  = GetLastChildIndex(index, level);
			// Update all the children as well in the list
			for (int i = index; i <= stopIndex; i++)
			{
				Question q = List[i] as Question;
				if (promote)
				{
					q.Level = q.Level - 1;
				}
				else
				{
					q.Level++;
				}
			}
		}

		/// <summary>
		/// Stops at the first later row at the same or a higher level; with no children the index
		/// passed in is returned.
		/// </summary>
		protected int GetLastChildIndex(int index, int level)
		{
			// Get the index of the last child at this level in the list
			int lastIndex = index;
			for (int i = index + 1; i < List.Count; i++)
			{
				Question q = List[i] as Question;
				if (q.Level <= level)
				{
					break;
				}
				else
				{
					lastIndex = i;
				}
			}

			return lastIndex;
		}

		/// <summary>
		/// Returns the index passed in when no sibling exists, meaning a parent is reached first or
		/// the start of the list; callers read "same index" as "none".
		/// </summary>
		private int GetPreviousSiblingIndex(int index, int level)
		{
			if (index != 0)
			{
				for (int i = index - 1; i > -1; i--)
				{
					Question q = List[i] as Question;
					if (q.Level < level)
					{
						return index;
					}
					else if (q.Level == level)
					{
						return i;
					}
				}
			}

			return index;
		}

		/// <summary>
		/// Also returns the index passed in when a parent-level row or the end of the list comes
		/// before a sibling.
		/// </summary>
		private int GetNextSiblingIndex(int index, int level)
		{
			if (index != List.Count)
			{
				for (int i = index + 1; i < List.Count; i++)
				{
					Question q = List[i] as Question;
					if (q.Level < level)
					{
						return index;
					}
					else if (q.Level == level)
					{
						return i;
					}
				}
			}

			return index;
		}
		private bool HasPreviousSibling(Question question)
		{
			int index = List.IndexOf(question);
			return !(index == 0 || GetPreviousSiblingIndex(index, question.Level) == index); // no switch when equal
		}

		private bool HasNextSibling(Question question)
		{
			int index = List.IndexOf(question);
			return GetNextSiblingIndex(index, question.Level) != index; // no switch when equal
		}

		#endregion

		#region for demo purposes only - to handle a collection fetch of objects

		/// <summary>
		/// Calculate question numbers for the full list
		/// </summary>
		protected void CalculateNumbers()
		{
			// A fresh generator makes the numbering restart from the top of the list every time.
			Utils.QuestionNumberGenerator generator = new Utils.QuestionNumberGenerator();
			foreach(Question question in this.List)
			{
				question.Number = generator.GetNextNumber(question.Level);
			}
			mCalculateNumbers = false;
		}

		/// <summary>
		/// Recalculate the Sort orders for the collection 
		/// according to the value of the iterator
		/// </summary>
		/// <remarks>Call this method after Fetch to recalculate the sortporders</remarks>
		protected void CalculateSortOrders()
		{
			for (int i = 0; i < this.List.Count; i++)
			{
				Question q = this.List[i] as Question;
				// Sort orders are 1-based and follow the current list position.
				q.SortOrder = i + 1;
			}
			mSetSort = false;
		}

		/// <summary>
		/// Apply a sort filter to the collection based on the sort orders
		/// </summary>
		public void ApplySortOnSortOrder()
		{
			// Sorting goes through IBindingList on the Question SortOrder property, so it depends
			// on the sort support of the base collection.
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(Question));
            
			PropertyDescriptor pd = props["SortOrder"];
            
			((IBindingList)this).ApplySort(pd, ListSortDirection.Ascending);
		}

		public void RemoveSortOnSortOrder()
		{
			((IBindingList)this).RemoveSort();
		}

		#endregion

		#region for test purposes only
		
		/// <summary>
		/// This method is meant to be use as a test routine only (Data driven test) to ensure that a
		/// collection fetch method calculates the sort order and question number on fetch completion
		/// for type Question and LooselyLinkedQuestion
		/// </summary>
		public void SetupSortAndNumberCalculationForTest()
		{
			// Forces the next UpdateList with no update open to recalculate both sort orders and
			// numbers.
			mSetSort = true;
			mCalculateNumbers = true;
		}

		#endregion
	}
}
