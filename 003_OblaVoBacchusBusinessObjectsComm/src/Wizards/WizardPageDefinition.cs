/*
 * Models one wizard page, made up of a title, a description, a page number and its own collection
 * of field definitions. Every instance is marked as a child object. Loading runs from
 * GetWizardPageDefinition to Fetch, which reads the page columns and then loads the fields by page
 * ID before calling MarkOld. The property setters mark the object dirty with notification,
 * CheckSimpleRules requires a non-blank title, and GetParametersCollection builds the
 * stored-procedure parameters, while DoUpdateChildCollections passes updates on to the fields. The
 * copy constructor duplicates the fields as well; CopyValuesTo copies only the scalar values and
 * the parent ID.
 */
using System;
using System.Runtime.Serialization;
using System.Collections;
using System.Data;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using CSLA;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Common.Wizards {
	[Serializable()]
	public class WizardPageDefinition : BacchusBusinessBase {
		#region Delegates
		#endregion
		#region Private Ctors/Variables

		/// <summary>
		/// Starts as an empty collection in every constructor, and FetchChildren replaces it with
		/// the loaded fields.
		/// </summary>
		[AutoObserve]		[AutoDispose]		private WizardFieldDefinitionCollection mFieldDefinitions;
		private int mPageNumber;
		private string mTitle = string.Empty;
		private string mTitleDescription = string.Empty;

		public WizardPageDefinition() : base() {
			this.mFieldDefinitions = WizardFieldDefinitionCollection.NewWizardFieldDefinitionCollection();
			this.mSuspendIEditable = false;
			// Every constructor chains to this one, so each page is a child with a non-null field
			// collection.
			MarkAsChild();
		}

		public WizardPageDefinition(string title, string titleDescription) : this() {
			this.mTitle = title;
			this.mTitleDescription = titleDescription;
		}

		/// <summary>
		/// Copies title, description, page number and copies of the fields; the ID and parent are
		/// not taken from the source.
		/// </summary>
		public WizardPageDefinition(WizardPageDefinition existingPageDefinition) : this() {
			this.CopyFromExisting(existingPageDefinition);
		}
		#endregion
		#region Factory Methods
		internal static WizardPageDefinition GetWizardPageDefinition(SafeDataReader reader) {
			WizardPageDefinition wizardPageDefCol = new WizardPageDefinition();
			wizardPageDefCol.Fetch(reader);
			return wizardPageDefCol;
		}
		public static WizardPageDefinition NewWizardPageDefinition() {
			return new WizardPageDefinition();
		}
		/// <summary>
		/// The setters are used here, but only Title actually changes: the description is already
		/// empty and the page number already 0, so only Title raises MarkDirtyNotify.
		/// </summary>
		internal static WizardPageDefinition NewHiddenPageDefinition() {
			WizardPageDefinition wizardPageDefCol = new WizardPageDefinition();
			wizardPageDefCol.Title = "Hidden Values Page";
			wizardPageDefCol.TitleDescription = string.Empty;
			wizardPageDefCol.PageNumber = 0;
			return wizardPageDefCol;
		}
		#endregion
		#region System.Object overrides
		#endregion
		#region Server-side methods
		private void Fetch(SafeDataReader reader) {
			this.SetID(reader.GetInt32("PageID"));
			this.mTitle = reader.GetString("PageTitle");
			this.mTitleDescription = reader.GetString("PageDescription");
			this.mPageNumber = reader.GetInt32("PageNumber");
			// Must come after SetID, because the field criteria is built from this page's ID.
			this.FetchChildren();
			// Marks the object as existing data after loading, so it is not treated as new.
			this.MarkOld();
		}
		private void FetchChildren() {
			this.mFieldDefinitions = WizardFieldDefinitionCollection.GetWizardFieldDefinitionCollection(this);
		}
		public bool FieldsCollectionHasArchivedDefaultValues()
		{
		    return this.mFieldDefinitions.HasArchivedDefaultValues();
		}
		#endregion
		#region Private Methods

		#endregion
		#region Public Methods
		public bool ContainsFieldInGroup(string groupName) {
			return this.mFieldDefinitions.ContainsFieldInGroup(groupName);
		}
		#endregion
		#region Properties
		[VisibilityAttribute(VisibilityTargets.LocalDB)]
		public WizardFieldDefinitionCollection Fields {
			get {
				return this.mFieldDefinitions;
			}
		}

		[VisibilityAttribute(VisibilityTargets.LocalDB)]
		public string Title {
			get {
				return this.mTitle;
			}
			set {
				// Dirty marking and notification happen only when the value really changes;
				// assigning the same title does nothing.
				if(this.mTitle != value) {
					this.mTitle = value;
					this.MarkDirtyNotify("Title", this.mTitle, string.Empty);
				}
			}
		}

		[VisibilityAttribute(VisibilityTargets.LocalDB)]
		public string TitleDescription {
			get {
				return this.mTitleDescription;
			}
			set {
				if(this.mTitleDescription != value) {
					this.mTitleDescription = value;
					this.MarkDirtyNotify("TitleDescription", this.mTitleDescription, string.Empty);
				}
			}
		}

		public int PageNumber {
			get {
				return this.mPageNumber;
			}
			set {
				if(this.mPageNumber != value) {
					this.mPageNumber = value;
					this.MarkDirtyNotify("PageNumber", this.mPageNumber, string.Empty);
				}
			}
		}
		#endregion
		#region Auxilary Methods

		public void MoveBy(int offset) {
			// Parent must be a WizardPageDefinitionCollection; otherwise the cast gives null and
			// the call throws a NullReferenceException.
			WizardPageDefinitionCollection wizardPageDefinitions = this.Parent as WizardPageDefinitionCollection;
			wizardPageDefinitions.MovePage(this, offset);
		}

		internal void SetTempID(int value) {
			this.SetID(value);
		}
		#endregion
		#region ISerializable Members

		/// <summary>
		/// Writes version 1, the title, the description and the field collection; the page number
		/// and ID are not written.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context) {
			info.AddValue("Version", 1);
			info.AddValue("Title", this.mTitle);
			info.AddValue("TitleDescription", this.mTitleDescription);

			// Serialize Fields as well.
			info.AddValue("Fields", this.mFieldDefinitions);
		}

		#endregion
		#region Initialization
		private void CopyFromExisting(WizardPageDefinition pageDefinition) {
			this.mTitle = pageDefinition.Title;
			this.mTitleDescription = pageDefinition.TitleDescription;
			this.mPageNumber = pageDefinition.PageNumber;
			// The internal Add(collection) overload creates copies of the fields, so the two pages
			// do not share field objects.
			this.mFieldDefinitions.Add(pageDefinition.Fields);
		}
		#endregion

		#region Visitor design-pattern functions
		/// <summary>
		/// Does nothing if dbObj is not a page. The field collection is not copied here.
		/// </summary>
		protected override void CopyValuesTo(BacchusBusinessBase dbObj) {
			WizardPageDefinition pageDefinition = dbObj as WizardPageDefinition;
			if(pageDefinition != null) {
				pageDefinition.mTitle = this.mTitle;
				pageDefinition.mTitleDescription = this.mTitleDescription;
				pageDefinition.mPageNumber = this.mPageNumber;
				pageDefinition.SetParentID(this.ParentID);
			}
		}

		public override string FriendlyName {
			get { return "Wizard Page"; }
		}

		#endregion

		protected override void ReFetch() {
		}

		protected override CSLA.CriteriaBase NewCriteria() {
			return null; // No criteria
		}

		protected override void DoUpdateChildCollections(UpdateEventArgs args) {
			// Skipped when there is no field collection; otherwise the fields receive this page as
			// their parent along with the same args.
			if(this.mFieldDefinitions != null)
				this.mFieldDefinitions.Update(this, args);
		}

		protected internal override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject) {
			// Throws InvalidCastException if the parent server object is not a WizardTemplate, and
			// finds the matching page by this page's ID.
			WizardTemplate wizardServerObject = (WizardTemplate)parentServerObject;
			return wizardServerObject.Pages.ItemByID(this.ID);
		}

		protected override void CheckSimpleRules() {
			// The rule key does not depend on the title text. A null title throws on Trim here and
			// when the parameters are built.
			this.BrokenRules.Assert("NoTitleSpecified",
				"A Page Title must be specified", "Title",
				this.mTitle.Trim().Length == 0);
			// The title rule is evaluated before the base rules; a title of "   " trims to length
			// 0 and breaks the rule.
			base.CheckSimpleRules();
		}

		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType) {
			// For the enum's default value, the base class builds the parameters instead.
			if(updateType == default(BusinessBaseUpdateType)) {
				return base.GetParametersCollection(updateType);
			}
			ArrayList parametersCollection = new ArrayList();
			// Only a Modify update sends @ID; any other non-default type sends only the value
			// columns.
			if(updateType == BusinessBaseUpdateType.Modify) {
				parametersCollection.Add(DataAccess.ConnectionFactory.GetParameter("@ID", this.ID, -1, "Sql"));
			}
			parametersCollection.Add(DataAccess.ConnectionFactory.GetParameter("@Title", this.mTitle.Trim(), string.Empty, "Sql"));
			parametersCollection.Add(DataAccess.ConnectionFactory.GetParameter("@TitleDescription", this.mTitleDescription.Trim(), string.Empty, "Sql"));
			parametersCollection.Add(DataAccess.ConnectionFactory.GetParameter("@PageNumber", this.mPageNumber, -1, "Sql"));
			// The parent ID is sent as the owning wizard template's ID.
			parametersCollection.Add(DataAccess.ConnectionFactory.GetParameter("@WizardTemplateID", this.ParentID, -1, "Sql"));
			return (IDataParameter[])parametersCollection.ToArray(typeof(IDataParameter));
		}
	}
}
