/*
 * Holds the ordered field definitions of one wizard page and keeps each field's FieldIndex equal
 * to its position in the list. A page loads its fields by passing a Criteria with the page ID to
 * the session's GetList, which reaches DataPortal_Fetch and then Fetch. Fetch turns each row of
 * the stored procedure into a child through WizardFieldDefinition.GetWizardFieldDefinition. The
 * add, insert, remove and range methods rewrite FieldIndex after they change the list, so
 * membership should change through them rather than through List directly.
 */
using CSLA;
using System;
using System.Data;
using System.Linq;
using GotDotNet.ApplicationBlocks.Data;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Common.Wizards {
	[Serializable()]
	public class WizardFieldDefinitionCollection : BacchusBusinessCollectionBase {
		#region Delegates
		#endregion

		#region Private Ctors/Variables
		private WizardFieldDefinitionCollection() {
			this.AllowSort = true;
			this.AllowEdit = true;
		}
		#endregion

		#region Factory Methods
		internal static WizardFieldDefinitionCollection GetWizardFieldDefinitionCollection(WizardPageDefinition wizardPage) {
			// The as cast yields null if GetList returns anything other than this collection type.
			return CSLAUtils.Session.Session2.Instance().GetList(new Criteria(wizardPage.ID)) as WizardFieldDefinitionCollection;
		}
		public static WizardFieldDefinitionCollection NewWizardFieldDefinitionCollection() {
			return new WizardFieldDefinitionCollection();
		}
		#endregion

		#region System.Object overrides
		#endregion
		#region Server-side methods
		protected override void DataPortal_Fetch(object criteria) {
			Criteria c = (Criteria)criteria;
			this.Fetch(c);
		}

		private void Fetch(Criteria criteria) {
			using(IDbConnection dbConnection = base.CreateConnection()) {
				try {
					// The parent page's ID is the only procedure argument. Rows are appended
					// through List.Add rather than Add, so FieldIndex is not recomputed for loaded
					// fields and order follows the reader.
					using(SafeDataReader dataReader = new SafeDataReader(AdoHelper.CreateHelper(this.Provider).ExecuteReader(
						dbConnection, "SelectWizardFieldDefinitionsByPageID", new object[] { criteria.ParentID }))) {
						try {
							while(dataReader.Read()) {
								this.List.Add(WizardFieldDefinition.GetWizardFieldDefinition(dataReader));
							}
						}
						finally {
							dataReader.Close();
						}
					}
				}
				finally {
					dbConnection.Close();
				}
			}
		}

		#endregion
		#region Private Methods

		#endregion
		#region Public Methods

		public bool HasArchivedDefaultValues()
		{
			return this.List.Cast<WizardFieldDefinition>().Any(child => child.DefaultValueIsArchived);
		}

		public int Add(WizardFieldDefinition value) {
			// Only the new item needs reindexing, because appending leaves earlier positions
			// unchanged; adding to a three-item list gives it FieldIndex 3.
			int result = this.List.Add(value);
			this.UpdateFieldIndex(value);
			return result;
		}

		public void Remove(WizardFieldDefinition value) {
			this.List.Remove(value);
			// Removal shifts later items down, so every remaining item is reindexed; removing B
			// from [A, B, C] gives C a FieldIndex of 1.
			foreach(WizardFieldDefinition wizardField in this.List) {
				this.UpdateFieldIndex(wizardField);
			}
		}

		public void Insert(int index, WizardFieldDefinition value) {
			this.List.Insert(index, value);
			// Insertion shifts the item at index and all later items up by one, so the whole list
			// is reindexed.
			foreach (WizardFieldDefinition wizardField in this.List) {
				this.UpdateFieldIndex(wizardField);
			}
		}
		private void UpdateFieldIndex(WizardFieldDefinition value) {
			// If value is not in the list, IndexOf returns -1 and that becomes its FieldIndex.
			value.FieldIndex = this.IndexOf(value);
		}

		public bool Contains(WizardFieldDefinition value) {
			return this.List.Contains(value);
		}

		public int IndexOf(WizardFieldDefinition value) {
			return this.List.IndexOf(value);
		}

		#endregion
		#region Properties
		public WizardFieldDefinition this[int index] {
			get { return this.List[index] as WizardFieldDefinition; }
		}
		#endregion

		public virtual void AddRange(WizardFieldDefinitionCollection coll) {
			foreach(WizardFieldDefinition wizardField in coll) {
				this.Add(wizardField);
				this.UpdateFieldIndex(wizardField);
			}
		}

		public virtual void AddRange(WizardFieldDefinition[] coll) {
			foreach(WizardFieldDefinition wizardField in coll) {
				this.Add(wizardField);
				this.UpdateFieldIndex(wizardField);
			}
		}

		internal void Add(WizardFieldDefinitionCollection coll) {
			foreach(WizardFieldDefinition wizardField in coll) {
				// Each source field goes through the WizardFieldDefinition copy constructor, so
				// this collection receives new objects and not the source's own children.
				WizardFieldDefinition newWizardField = new WizardFieldDefinition(wizardField);
				this.Add(newWizardField);
				this.UpdateFieldIndex(newWizardField);
			}
		}

		public WizardFieldDefinition AddNewWizardFieldDefinition() {
			WizardFieldDefinition newWizardField = WizardFieldDefinition.NewWizardFieldDefinition();
			this.Add(newWizardField);
			this.UpdateFieldIndex(newWizardField);
			return newWizardField;
		}

		public bool ContainsFieldInGroup(string groupName) {
			bool retVal = false;
			foreach(WizardFieldDefinition wizardField in this.List) {
				// The match is case-sensitive, and the loop checks every field even after a hit; a
				// field with a null GroupName throws here.
				if(wizardField.GroupName.Equals(groupName)) {
					retVal = true;
				}
			}
			return retVal;
		}

		#region Criteria
		[Serializable()]
		private class Criteria : CSLA.CriteriaBase {
			/// <summary>
			/// Holds the owning page's ID, which Fetch passes to the stored procedure.
			/// </summary>
			public int ParentID;

			public Criteria(int id) : base(typeof(WizardFieldDefinitionCollection)) {
				this.ParentID = id;
			}
		}
		#endregion
	}
}
