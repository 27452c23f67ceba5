using System;
using CSLA;
using CSLA.BrokenRules;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Traceability;
using OblaVo.CommonInterfaces;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	using Observer;
	using System.Collections;

	/// <summary>
	/// Contract for a controlled document record: header fields, dates, child collections with
	/// their load flags, approval state, CSLA validity and dirty state, and workflow actions.
	/// </summary>
	public interface IDocument :
		IBacchusEditableBusinessBase,
		ISecurable,
		ISelectionVisited
	{
		#region PROPERTIES

		#region PUBLIC

		#region Doco Header Properties

		int UniqueObjectID { get; }
		bool DocumentDeleted { get; }
		bool DoCheckIn { get; set; }

		
		int DocumentID { get; }

		[Visibility(VisibilityTargets.Grid)]
		string Number { get; set; }

		
		int DocumentTypeID { get; set; }

		/// <summary>
		/// The string in SystemKeyField must match the paired ID property's name exactly; renaming
		/// that property without updating the string breaks the pairing.
		/// </summary>
		[Visibility(VisibilityTargets.Grid)]
		[SystemKeyField("DocumentTypeID")]
		string DocumentTypeDescription { get; }


		// Retraining events
		bool RenewPeronTrainingEvents { get; set; }

        /// <summary>
        /// This is read together with RenewPeronTrainingEvents, which says whether training events
        /// are renewed.
        /// </summary>
        DateTime PersonTrainingEventRenewBy { get; set; }		

		// User Defined Fields.
		int UserDefinedField1ID { get; set; }

		[Visibility(VisibilityTargets.Grid)]
		[SystemKeyField("UserDefinedField1ID")]
		string UserDefinedField1Description { get; set; }

		int UserDefinedField2ID { get; set; }

		[Visibility(VisibilityTargets.Grid)]
		[SystemKeyField("UserDefinedField2ID")]
		string UserDefinedField2Description { get; set; }

		int UserDefinedField3ID { get; set; }

		[Visibility(VisibilityTargets.Grid)]
		[SystemKeyField("UserDefinedField3ID")]
		string UserDefinedField3Description { get; set; }

		int UserDefinedField4ID { get; set; }

		[Visibility(VisibilityTargets.Grid)]
		[SystemKeyField("UserDefinedField4ID")]
		string UserDefinedField4Description { get; set; }

		int UserDefinedField5PersonID { get; set; }

		[Visibility(VisibilityTargets.Grid)]
		[SystemKeyField("UserDefinedField5PersonID")]
		string UserDefinedField5PersonName { get; set; }

		/// <summary>
		/// Keep track of who owns the document.
		/// </summary>
		int OwnerPersonID { get; set; }

		[Visibility(VisibilityTargets.Grid)]
		[SystemKeyField("OwnerPersonID")]
		string OwnerPersonName { get; }

		/// <summary>
		/// Keep track of who "authored" or wrote the document.
		/// </summary>
		int AuthorPersonID { get; set; }

		[Visibility(VisibilityTargets.Grid)]
		[SystemKeyField("AuthorPersonID")]
		string AuthorPersonName { get; }

		[Visibility(VisibilityTargets.Grid)]
		string RevisionReference { get; set; }

		[Visibility(VisibilityTargets.Grid)]
		string Title { get; set; }

		
		#endregion

		#region Status Properties

		[Visibility(VisibilityTargets.Grid)]
		DocumentStatus StatusID { get; set; }
		string StatusName { get; }

		#endregion

		#region Doco Date Properties

		/// <summary>
		/// ReviewDate is the string form, and ReviewDateTime is its read-only DateTime counterpart,
		/// which carries the action sub-type.
		/// </summary>
		string ReviewDate { get; set; }

		/// <summary>
		/// ActionSubType takes an int, so the flags member is cast; the value here is 1 &lt;&lt; 2
		/// = 4.
		/// </summary>
		[ActionSubType((int)DocumentActionSubTypes.ReviewDateChanged)]
		[Visibility(VisibilityTargets.Grid)]
		DateTime ReviewDateTime { get; }

		string SubmissionDate { get; }

		

		/// <summary>
		/// ActiveDate and ActiveDateTime both have setters, so the string and DateTime forms can be
		/// set independently.
		/// </summary>
		string ActiveDate { get; set; }

		/// <summary>
		/// Tagged with ActiveDateChanged (1 &lt;&lt; 1 = 2).
		/// </summary>
		[ActionSubType((int)DocumentActionSubTypes.ActiveDateChanged)]
		[Visibility(VisibilityTargets.Grid)]
		DateTime ActiveDateTime { get; set; }

		#endregion
	    
        [Visibility(VisibilityTargets.Grid)]
		string ChangeDetails { get; set; }

		/// <summary>
		/// ImplementByDate is the settable string; ImplementByDateTime is read-only.
		/// </summary>
		string ImplementByDate { get; set; }

		[Visibility(VisibilityTargets.Grid)]
		DateTime ImplementByDateTime { get; }

		[Visibility(VisibilityTargets.Grid)]
		string Keywords { get; set; }

		DateTime SubmissionDateTime { get; }

		/// <summary>
		/// Whether or not the document record should be visible only to its author.
		/// </summary>
		bool IsOnlyVisibleToAuthor { get; set; }

		[Visibility(VisibilityTargets.Grid)]
		int CreatedByPersonID { get; set; }

		[Visibility(VisibilityTargets.Grid)]
		[Traverse]
		DocumentAttachment DocumentAttachment { get; }


		#region Related Document Change Request

		[Visibility(VisibilityTargets.Grid)]
		[Traverse]
		DocumentChangeAttachment DocumentChangeAttachment { get; }

		/// <summary>
		/// Property returns Name of SourceDocument specified in DocumentChangeAttachment
		/// </summary>
		string AttachmentName { get; }

		/// <summary>
		/// Property returns Name of ChangeAttachment specified in DocumentChangeAttachment
		/// </summary>
		string ChangeAttachmentName { get; }
		
		#endregion

		#region Attachment

		bool HasAttachedFiles { get; }

		bool HasCheckoutableAttachedFiles { get; }

		#endregion

		/// <summary>
		/// Reflects the # of revisions
		/// </summary>
		/// <value>Current Version of this DocumentData Object</value>
		long Version { get; }		

		#region Base System Properties

		#region Parent Revision Properties

		Document AffectedDocument { get; set; }

		#endregion

		#region Children Properties

		/// <summary>
		/// Each ...Loaded flag pairs with the collection that follows it, so callers can test
		/// whether the collection is loaded before reading it.
		/// </summary>
		bool ChangeRequestsCollectionLoaded { get; }

		[Visibility(VisibilityTargets.Grid)]
		ChangeRequestsCollection ChangeRequestsCollection { get; }

		bool CopyHoldersCollectionLoaded { get; }

		[Visibility(VisibilityTargets.Grid)]
		CopyHoldersCollection CopyHoldersCollection { get; }

		bool ApprovalCyclesCollectionLoaded { get; }

		[Visibility(VisibilityTargets.Grid)]
		ApprovalCyclesCollection ApprovalCyclesCollection { get; }

		#region approval properties

		bool CurrentApprovalCycleLoaded { get; }
		/// <summary>
		/// The current cycle is exposed with the same collection type as the full
		/// ApprovalCyclesCollection, not as a single item.
		/// </summary>
		ApprovalCyclesCollection CurrentApprovalCycle { get; }

		#endregion

		bool DocumentReviewsCollectionLoaded { get; }
		bool DocumentTagsCollectionLoaded { get; }

		[Visibility(VisibilityTargets.Grid)]
		DocumentReviewsCollection DocumentReviewsCollection { get; }

		[Visibility(VisibilityTargets.Grid)]
		DocumentTagsCollection DocumentTagsCollection { get; }

		bool DocumentNotesCollectionLoaded { get; }

		[Visibility(VisibilityTargets.Grid)]
		DocumentNotesCollection DocumentNotesCollection { get; }

		bool DocumentRelatedDocumentsCollectionLoaded { get; }

		[Visibility(VisibilityTargets.Grid)]
		[ChildCollectionName("Document")]
		DocumentRelatedDocumentsCollection DocumentRelatedDocumentsCollection { get; }

		bool DocumentRelatedProcessesCollectionLoaded { get; }

		[Visibility(VisibilityTargets.Grid)]
		[ChildCollectionName("Process")]
		DocumentRelatedProcessesCollection DocumentRelatedProcessesCollection { get; }

		bool DocumentRelatedDepartmentsCollectionLoaded { get; }

		[Visibility(VisibilityTargets.Grid)]
		[ChildCollectionName("Department")]
		DocumentRelatedDepartmentsCollection DocumentRelatedDepartmentsCollection { get; }

		bool DocumentRelatedStandardsCollectionLoaded { get; }

		[Visibility(VisibilityTargets.Grid)]
		[ChildCollectionName("AreaOfStandard")]
		DocumentRelatedStandardsCollection DocumentRelatedStandardsCollection { get; }

		#endregion
		
		/// <summary>
		/// FullyLoaded is separate from the per-collection ...Loaded flags.
		/// </summary>
		bool FullyLoaded { get; }

		RevisionsCollection RevisionsCollection { get; }
		bool CanDistribute { get; }
		bool CanAcknowledgeReceipt { get; }

		#endregion

		#region APPROVAL WORKFLOW PROPERTIES

		/// <summary>
		/// LastCycleStatusID is an int, not ApprovalCycleStatus; when comparing, cast with that
		/// enum's numbers (1 to 4).
		/// </summary>
		int LastCycleStatusID { get; }
		bool CanRespond { get; }

		#endregion

		#region Read-Only Properties

		int ApproversCount { get; }
		int ApproverNotesCount { get; }
		int CopyHoldersCount { get; }
		int ReviewsCount { get; }
		int TagsCount { get; }
		int ChangeRequestsCount { get; }

		/// <summary>
		/// Denotes if there is a Draft available for checkout
		/// We check for IsNew to determine if this is a valid revision or not
		/// if IsNew then this document is a Draft
		/// </summary>
		bool HasDraftRevision { get; }

		/// <summary>
		/// HasDraftText and IsUnderReviewText are display text alongside the boolean state
		/// properties.
		/// </summary>
		string HasDraftText { get; }

		string IsUnderReviewText { get; }

		/// <summary>
		/// Denotes if a document is checked out
		/// </summary>
		bool IsCheckedOut { get; }

		/// <summary>
		/// Denotes if a document is checked out by itself
		/// </summary>
		bool IsCheckedOutByMe { get; }

		bool HasTags { get; }

		string FriendlyName { get; }


		/// <summary>
		/// Denotes the ID of the Document's Related Department 
		/// </summary>
		string DocumentRelatedDepartmentID { get; }

		#endregion

		int SignatureCount { get; }

		/// <summary>
		/// Get the current signature list for this object.
		/// </summary>
		/// <value>Signature list</value>
		SignaturesList Signatures { get; }

		/// <summary>
		/// The ID of the parent if there is one.
		/// 0 if no parent.
		/// </summary>
		int ParentID { get; set; }

		/// <summary>
		/// Must be implemented in derived classes
		/// This is in case the object owns folders on disc that it is effectively
		/// an aggregate root for. We need to make sure it deletes its folders.
		/// </summary>
		/// <remarks>All derived classes must implement this interface
		/// items are added similar to this
		/// (folders owned by the removed item) + (internal array of this item, init'ed in this method))
		/// </remarks>
		ArrayList ManagedDeletePaths { get; set; }

		#endregion

		#region CSLA Interface Properties

		/// <summary>
		/// Gets a value indicating whether this <see cref="T:IsThisDirty"/> all child property are dirty.
		/// </summary>
		/// <value>
		/// 		<c>true</c> if this object is dirty otherwise, <c> false</c>.
		/// </value>
		/// <remarks>
		/// Implementation of <c>IsDirty</c> tha performs a check of all child objects.
		/// </remarks>
		bool IsThisDirty { get; }

		/// <summary>
		/// Gets a value indicating whether this object is valid.
		/// </summary>
		/// <value><c>true</c> if this object is valid; otherwise, <c>false</c>.</value>
		bool IsValid { get; }

		/// <summary>
		/// Returns <c>true</c> if this object's <see cref="WarningsCollection"/> contains warnings.
		/// </summary>
		bool ContainsWarnings { get; }

		/// <summary>
		/// Gets if the object is update by a parent.
		/// </summary>
		bool IsUpdating { get; }

		WarningsCollection WarningsCollection { get; }

		/// <summary>
		/// Gets the <see cref="SignatureData"/> for this document.
		/// </summary>
		/// <value>Signature to apply to the object when saving.</value>
		SignatureData SignatureData { get; }

		/// <summary>
		/// Denotes if there was a signature failure but the user was logged out before they could be told of the failure
		/// </summary>
		bool WasSignatureFailureUserLoggedOut { get; }

		/// <summary>
		/// Gets the updated list.
		/// </summary>
		/// <value>The updated list.</value>
		ArrayList UpdatedList { get; }

		/// <summary>
		/// Property returns if the object has been deleted
		/// </summary>
		bool IsDeleted { get; }

		bool IsSavable { get; }

		RulesCollection BrokenRulesCollection { get; }

		string BrokenRulesString { get; }

		#endregion

		#endregion
		#region METHODS

		#region PUBLIC METHODS

		// Use this to set document type (including User Defined Types)
		// instead of updating the appropriate fields directly.
		void SetDocumentType(IReferenceItem documentType);

		/// <summary>
		/// The parameterless overload sits beside SetDeleted(bool), which chooses between one
		/// revision and all revisions.
		/// </summary>
		void SetDeleted();

		/// <summary>
		/// Marks the object as deleted.
		/// If deletedAllRevisions is true, all rivisions are marked as deleted. Otherwise
		/// only the selected revision gets deleted.
		/// </summary>
		void SetDeleted(bool deleteAllRevisions);

		/// <summary>
		/// replace says whether the template replaces the existing copy holders or is added to
		/// them.
		/// </summary>
		void ApplyCopyHolderTemplate(CopyHolderListTemplate template, bool replace);
		void Distribute();
		void AcknowledgeCurrentUser();

		/// <summary>
		/// Attachment defaults depend on both the document type and the status passed in.
		/// </summary>
		void ApplyAttachmentDefaults(DocumentType documentType, DocumentStatus documentStatus);

		void RollbackObject();
		void ApplyValues(BusinessBase obj);
		BusinessBase Refresh();
		void AddUpdatedObject(UpdatedObject updatedObj);

		/// <summary>
		/// SetNew and SetOld switch the CSLA new/existing state, which decides whether a save
		/// inserts or updates.
		/// </summary>
		void SetNew();
		void SetOld();

		/// <summary>
		/// Marks the object as not deleted.
		/// </summary>
		void SetUnDeleted();

		#region IBacchusBase methods

		/// <summary>
		/// BeginUpdate and EndUpdate come as a pair; IsUpdating reports the state between them.
		/// </summary>
		void BeginUpdate();

		void EndUpdate();

		/// <summary>
		/// Each Get... rules method returns its own collection; the AddMy... methods instead add to
		/// a collection the caller supplies.
		/// </summary>
		RulesCollection GetAllConcurrencyRules();
		RulesCollection GetAllSignatureRules();
		RulesCollection GetAllBrokenRules();

		/// <summary>
		/// Adds all unfulfilled <see cref="Rule"/>s for this Item and its children to rulesCollection.
		/// </summary>
		/// <param name="rulesCollection">Collection of <see cref="Rule"/>s</param>
		void AddMyBrokenRules(ref RulesCollection rulesCollection);

		WarningsCollection GetAllWarnings();

		/// <summary>
		/// Adds all <see cref="WarningsBase"/>s for this Item and its children to warningsColl.
		/// </summary>
		/// <param name="warningsColl">Collection of <see cref="WarningsBase"/>s</param>
		void AddMyWarnings(ref WarningsCollection warningsColl);

		#endregion
		#region OBJECT STANDARD METHODS

		/// <summary>
		/// Object members are redeclared so they can be called through the interface type.
		/// </summary>
		string ToString();
		bool Equals(object obj);
		int GetHashCode();

		#endregion

		#region CSLA BusinessBase methods

		/// <summary>
		/// Gets all this objects (including children) <see cref="WarningsBase"/>s in a <see cref="WarningsCollection"/>
		/// </summary>
		/// <returns></returns>
		WarningsCollection GetWarningsCollection();

		/// <summary>
		/// Gets a multi-line formatted string representation of the broken rules
		/// in this collection.
		/// </summary>
		/// <returns></returns>
		string GetWarningsString();

		bool CheckAllRules();


		bool CheckAllWarnings();

		#endregion
		/// <summary>
		/// Allow this object access to all system security locations
		/// when the user is logged in and the Window is authorized for this role.
		/// </summary>
		void AllowAllSecurity();

		/// <summary>
		/// When a child is updated its parent can be set here to get the updates the child to the item
		/// </summary>
		void Update(BacchusBusinessBase parent, UpdateEventArgs updateArgs);

		#endregion
		#region CSLA METHODS

		/// <summary>
		/// Returns an Exception for the data portal failure described by the two arguments.
		/// </summary>
		Exception DataPortal_OnDataPortalException(DataPortalEventArgs args, DataPortalExceptionEventArgs exceptArgs);

		BusinessBase Save();

		#endregion
		#region OBSERVER METHODS

		/// <summary>
		/// Notification and ChannelNotification take different event types; observers are attached
		/// through Register and detached through Unregister.
		/// </summary>
		void Notification(EventBase evt);
		void ChannelNotification(ChannelEvent evt);

		#region ... OBSERVERS

		void Register(IObserver observer);
		void Unregister(IObserver observer);

		#endregion

		#endregion

		#region Standard BusinessBase methods

		void Dispose();

		void Delete();

		RulesCollection GetBrokenRulesCollection();
		string GetBrokenRulesString();
		/// <summary>
		/// ruleName must match the name the rule was added under.
		/// </summary>
		void RemoveRule(string ruleName);

		#endregion

		#endregion


		// INTERFACES
		/// <summary>
		/// Notifies translator of IsDirty
		/// </summary>
		event EventHandler IsDirtyChanged;
	}
}
