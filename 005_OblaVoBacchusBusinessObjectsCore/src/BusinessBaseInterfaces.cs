/*
 * Declares the shared enums and interface contracts that the business object layer codes against,
 * spread over three namespaces. Editable objects are split into an item contract and a list
 * contract that point at each other. IBacchusGenericBusinessBase exposes its ParentCollection and
 * IBacchusBusinessListBase its Parent, and both add validation, rollback, observer registration
 * and edit levels. The read-only item and list pair mirrors this arrangement. Further contracts
 * cover attachments and their stored procedure names, a save helper that reports outcomes through
 * events, and chunked content upload and download. The rest cover module settings, assigned
 * reference items, and folders with their related objects and publish targets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using OblaVo.Bacchus.BusinessObjects.Common;
using System.Runtime.Remoting.Messaging;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Observer;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
	#region Enumerators

	/// <summary>
	/// Members carry no explicit values, so they number from None = 0 up to OccurrenceIncidents = 7
	/// in declaration order, and inserting a member shifts every later value.
	/// </summary>
	public enum SignatureRecordType
	{
		None,
		CAPA,
		Audit,
		Document,
		Asset,
		People,
		TrainingEvent,
		OccurrenceIncidents
	}

	public enum DurationUnit
	{
		Hours	= 1,
		Days	= 2,
		Months	= 3,
		Years	= 4
	}

	public enum UpdateSnapshotState
	{
		Clean	= 0,
		Dirty	= 1,
		New		= 2,
		Deleted	= 3
	}

	public enum StorageOptionsDefinition
	{
		NotSet			= 0,
		AdminSpecified	= 1,
		UserSpecified	= 2
	}

	public enum FileStorageType
	{
		Linked				= 1,
		SystemManagedEmbed	= 2,
		SystemManagedLinked	= 3,
		Referenced			= 4
	}

	/// <summary>
	/// By declaration order Delete = 0, Insert = 1 and Modify = 2.
	/// FolderPublishedToItem.GetParametersCollection branches on these members.
	/// </summary>
	public enum BusinessBaseUpdateType
	{
		Delete,
		Insert,
		Modify
	}

	/// <summary>
	/// This is the type of IBusinessObjectSaveHelper.ConcurrencyHandler, and its three values are
	/// fixed at 0 to 2.
	/// </summary>
	public enum ConcurrencyManagement
	{
		DoNothing			= 0,
		ShowDialog			= 1,
		AlwaysKeepMyChanges	= 2
	}

	public enum FolderStatus
	{
		Private		= 1,
		Published	= 2
	}

	/// <summary>
	/// Only two distinct values exist, because every alias below equals Virtual (1). Comparisons
	/// and the integer cast in FolderObjectsList.UpdateCriteria cannot tell the aliases apart, so
	/// every non-search folder type filters on 1 and Search filters on 2.
	/// </summary>
	public enum FolderType
	{
		Virtual	= 1,
		Search	= 2,

		// The names the modules give their own (non-search) folders.
		Private = Virtual,
		Personal = Virtual,
		PersonalFolder = Virtual,
		User = Virtual,
		Static = Virtual,
		RelatedObject = Virtual,
		RelatedObjects = Virtual,
		ReadOnly = Virtual,
		Public = Virtual,
		Normal = Virtual,
		All = Virtual,
		Equipment = Virtual,
		DynamicFolder = Virtual,
		DynamicSharedFolder = Virtual,
		DocumentVirtualFolder = Virtual,
		Distribution = Virtual,
		Document = Virtual
	}

	public enum SystemFolderCategory
	{
		UnCategorised = 1
	}

	public enum SystemIncidentStatus
	{
		Open	= 1,
		Closed	= 2,
		Pending	= 3
	}
	#endregion

	#region Base Business Interfaces

	// This interface defines the functionality provided by combination of
	// BacchusGenericBusinessCollectionBase & BacchusBusinessListBase
	public interface IBacchusBusinessListBase : ISecurable, IList
	{
		#region IBusinessBase compatibility interface

		// Public Methods
		void Delete();
		void SetNew();
		void SetOld();
		void SetUnDeleted();
		bool CopyFrom(IBacchusBusinessListBase list);

		// Public Properties
		bool IsDirty { get; }
		bool IsValid { get; }
		bool ContainsWarnings { get; }

		void ClearAllRules();
		void RollBack();

		/// <summary>
		/// Parent is settable here, while an item's ParentCollection is read-only, so the
		/// assignable link between a child list and its owning object lives on the list side.
		/// </summary>
		IBacchusGenericBusinessBase Parent { get; set;}

		#endregion // End of IBusinessBase compatibility interface

		#region Additional Methods

		void CompleteLazyLoad(IBacchusGenericBusinessBase parent);

		int IndexOfID(int ID);

		void AddUpdatedObject(UpdatedObject updatedObj);

		void UpdateChannels(IBacchusBusinessListBase tempList);

		ArrayList GetChannelRegistrations();

		#endregion // End of Additional Methods
	}

	#endregion // End of Base Business Interfaces

	#region Base Business Generic (hetrogeneous) Interfaces

	// This interface defines generic Bacchus functionality that is required for
	// heterogeneous collections
	public interface IBacchusGenericBusinessBase : ISecurable
	{
		#region IBusinessBase compatibility interface

		// Public Methods
		void SetUnDeleted();
		void SetNew();
		void SetOld();

		// Public Properties
		bool IsDirty { get; }
		bool IsValid { get; }
		bool IsNew { get; }
		bool IsDeleted { get; }
		bool ContainsWarnings { get; }

		/// <summary>
		/// Both methods take a collection to add into rather than returning one, so broken rules
		/// and warnings from several objects can be gathered into one BrokenRulesCollection.
		/// </summary>
		void AddMyBrokenRules(Csla.Validation.BrokenRulesCollection rulesCollection);
		void AddMyWarnings(Csla.Validation.BrokenRulesCollection warningsColl);

		void RollbackObject(); // Rolls back a whole object graph

		#endregion // End of IBusinessBase compatibility interface

		#region Additional Methods

		/// <summary>
		/// These are untyped Hashtables, and this contract fixes neither their keys nor their
		/// values, so callers must cast the entries they read.
		/// </summary>
		Hashtable OwnedCollections { get; }
		Hashtable OwnedObjects { get; }

		bool CheckAllRules();
		void ClearAllRules();
		bool CheckAllWarnings();
		void ClearAllWarnings();
		Csla.Validation.BrokenRulesCollection GetAllBrokenRules();
		Csla.Validation.BrokenRulesCollection BrokenRulesCollection { get;}
		Csla.Validation.BrokenRulesCollection GetAllWarnings();
		Csla.Validation.BrokenRule GetConcurrencyRule();

		void RemoveRule(Csla.Validation.BrokenRule rule);

		void Delete();

		void Register(IObserver observer);
		void Unregister(IObserver observer);

		// Editable object methods
		int EditLevel { get; }
		/// <summary>
		/// This mirrors CSLA's n-level undo, where each BeginEdit is paired with exactly one
		/// ApplyEdit or CancelEdit and EditLevel reports the current depth.
		/// </summary>
		void BeginEdit();
		void ApplyEdit();
		void CancelEdit();

		#endregion // End of Additional Methods

		/// <summary>
		/// Clone returns the interface type, so callers cast the copy back to the concrete class.
		/// </summary>
		IBacchusGenericBusinessBase Clone();
		bool CopyFrom(IBacchusGenericBusinessBase item);
		int ID { get; }
		int ParentID { get; }
		string FriendlyName { get; }
		bool IsReadOnly { get; }

		void AddUpdatedObject(UpdatedObject obj);

		/// <summary>
		/// This is the read-only link from an item to the list holding it, the counterpart of
		/// IBacchusBusinessListBase.Parent.
		/// </summary>
		IBacchusBusinessListBase ParentCollection
		{
			get;
		}
		SignatureData SignatureData
		{
			get; 
		}

		Csla.Validation.BrokenRule GetAllSignatureRules();
		ArrayList ManagedDeletePaths {get;}
	}

	#endregion // End of Base Generic Business Interfaces

	#region User Defined Interfaces

	// This interface defines an editable object that allows Associated Attachments
	// to be stored with the object

	public interface ISupportAttachment
	{
		AttachmentsCollection GetAttachmentsCollection();
		ArrayList DeletableManagedAttachments { get; }
		void LoadAttachments();
	}


	// This interface defines an editable object that allows Associated Attachments
	// to be stored with the object

	// Some explanation below is required to really understand what is going on.
	// Each of the branches of this interface, with the exception of AttachmentSProcs
	// is an object that is capable of passing the interface upwards and also to
	// determine in what completion state the object is in. So the Criteria object
	// i is passed to the BacchusAttachmentBusiness obj which selects a Stored Proc
	// by using the sproc qualifier. So if this interface is implemented in an object
	// that is part of a collection the select stored proc names will have names like
	//// Fetch<Name><PropertyName>
	public interface ISupportAttachmentItems
	{
		AttachmentItemsCollection AttachmentItems{get;}
		IAttachmentSProcProvider SProcNames{get;}
		void	SetConcurrencyError();
	}

	// This interface defines the concrete stored procedure names, and how they are
	// mapped to actual sprocs in the datafiles. The mechanism is through the definition
	// of the sproc "Qualifier"
	public interface IAttachmentSProcProvider
	{
		/// <summary>
		/// All nine names are read-only strings. They cover fetch, insert, update and delete for
		/// attachments and for attachment items, plus a file-data fetch by primary key.
		/// </summary>
		string FetchAttachmentsByID{get;}
		string FetchAttachmentItemsByID{get;}
		string UpdateAttachmentByID{get;}
		string UpdateAttachmentItemsByID{get;}
		string InsertAttachment{get;}
		string InsertAttachmentItem{get;}
		string DeleteAttachmentByPK{get;}
		string DeleteAttachmentItemByPK{get;}
		string FetchFileDataByPK{get;}
	}

	// This interface defines an editable object that allows Associated Singular Attachment
	// to be stored with the object
	internal interface ISupportSingleAttachment
	{
		/// <summary>
		/// The interface is internal, so only code in this assembly can implement or call it,
		/// including OnAttachmentNameChanged.
		/// </summary>
		SingleAttachment Attachment { get; }
		string AttachmentName { get; }
		void OnAttachmentNameChanged();
	}

	#region Business Object Save Helper

	/// <summary>
	/// SaveBusinessObject returns a bool, and ProcessSavedObject receives wasNew and wasDeleted as
	/// separate arguments instead of reading them from the object. Save outcomes are signalled
	/// through the events below.
	/// </summary>
	public interface IBusinessObjectSaveHelper
	{
		bool SaveBusinessObject(IBacchusGenericBusinessBase busObj);
		ConcurrencyManagement ConcurrencyHandler
		{
			get; set;
		}
		bool ProcessSavedObject(IBacchusGenericBusinessBase busObj, bool wasNew, bool wasDeleted);
		event BusinessObjectEventHandler ObjectDeleted;
		event BusinessObjectEventHandler SaveFailure;
		event BusinessObjectEventHandler SaveSuccess;
		event BusinessObjectEventHandler SignatureRequired;
		/// <summary>
		/// BeforeSave and ConcurrencyErrorDetected have their own delegate and argument types.
		/// SaveStarted, ChangesDiscarded and DialogCloseRequired carry plain EventArgs.
		/// </summary>
		event BeforeSaveEventHandler BeforeSave;
		event EventHandler SaveStarted;
		event EventHandler ChangesDiscarded;
		event EventHandler DialogCloseRequired;
		event ConcurrencyEventHandler ConcurrencyErrorDetected;
	}

	/// <summary>
	/// All four object-level save events share this delegate, so a handler gets a
	/// BusinessObjectSaveEventArgs whichever of them fired.
	/// </summary>
	public delegate void BusinessObjectEventHandler(
		object sender,
		BusinessObjectSaveEventArgs e);

	public delegate void ConcurrencyEventHandler(
		object sender,
		ConcurrencyErrorEventArgs e);

	public delegate void BeforeSaveEventHandler(
		object sender,
		BeforeSaveEventArgs e);
    
	#endregion

	/// <summary>
	/// IndexOf(int) overloads IList.IndexOf(object). An int literal binds here, but an int held in
	/// an object variable binds to the IList overload.
	/// </summary>
	public interface IBacchusRootListBase : IList 
	{
		// Public Methods

		// Useful method
		int IndexOf(int itemID);
	}

	public interface IBacchusManagedListBase : IBacchusRootListBase
	{
		IEditableReferenceItem AddNewItem();

		IEditableReferenceItem AddNewItem(int initialID);

		IEditableReferenceItem ReferenceItemByID(int id);

		/// <summary>
		/// FetchChildren takes a parent ID and returns another managed list, so a hierarchy is
		/// loaded one parent at a time.
		/// </summary>
		IBacchusManagedListBase FetchChildren(int parentID);
	}

	/// <summary>
	/// This is the read-only counterpart of the item contract. Parent points to an
	/// IBacchusReadOnlyListBase, whose own Parent points back to an item, mirroring the editable
	/// pair.
	/// </summary>
	public interface IBacchusReadOnlyBase
	{
		int ID { get; }

		void Register(IObserver observer);

		IBacchusReadOnlyListBase Parent { get; }

		bool HasSecurableCommand(SecurableCommandID cmd);
	}

	public interface IBacchusReadOnlyListBase : ISecurable, IList
	{
		bool CopyFrom(IBacchusReadOnlyListBase list);

		IBacchusReadOnlyBase ROItemByID(int ID);

		void AppendToList(IBacchusReadOnlyListBase page);

		IBacchusReadOnlyBase Parent { get; }
	}

	// Interface of any object that has associated IReferenceItems
	public interface IReferenceItem
	{
		int ID{get;}
		string Name{get;}
		string FullName{get;}
		/// <summary>
		/// IsHierarchical, ParentID and HasChildren describe a tree of items.
		/// IEditableReferenceItem makes ParentID settable and adds the two delete variants.
		/// </summary>
		bool IsHierarchical{get;}
		bool UseDynamicKey{get;}
		int ParentID{get;}
		bool HasChildren{get;}

		/// <summary>
		/// The source is typed as the interface, so values can be copied from any IReferenceItem
		/// implementation.
		/// </summary>
		void		ApplyValues(IReferenceItem fromItem);
	}

	public interface ISortableReferenceItem : IEditableReferenceItem, IReferenceItem
	{
		// Public Properties
		int SortOrder{get;set;}

	}

	public interface IEditableReferenceItem : IReferenceItem, IBacchusGenericBusinessBase
	{
		// Public Properties

		int ID { get; }
		/// <summary>
		/// Name and ParentID are redeclared with new to add setters. Through an IReferenceItem
		/// reference they remain read-only.
		/// </summary>
		new string Name{get;set;}
		new int		ParentID{get;set;}
		new bool	IsVisible{get;set;}

		// Public methods

		void DeletePromoteChildren();

		void DeleteWithChildren();
	}


	#region IDocumentRevisionReferencer

	/// <summary>
	/// NoDecision is 0 by declaration order, so a default-initialised Response reads as NoDecision.
	/// </summary>
	public enum Response
	{
		NoDecision,
		Accepted,
		Rejected
	}

	public interface IDocumentRevisionReferencer
	{
		int AssociatedDocumentID { get; set;}
		string AssociatedDocumentDescription { get; set; }
		ReferencedDocumentRevisionStatus DocumentStatus { get; set; }
	}

	#endregion

	#region ICustomFieldFriendlyValueProvider

	public interface ICustomFieldFriendlyValueProvider
	{
		object FriendlyValue { get; set; }
	}
	#endregion

	#region IContentProvider

	public interface IContentProvider
	{
		/// <summary>
		/// OneWay is the .NET Remoting attribute, so a remote caller does not wait for a progress
		/// report to finish and receives no exceptions from it.
		/// </summary>
		[OneWay]
		void OneWayProgress(int percent, string currentTask);
		/// <summary>
		/// PrepareContent hands back the IStreamableContent that an upload draws portions from. Its
		/// StreamSize is an int, so sizes above int.MaxValue cannot be reported, whereas the
		/// writer's FileSize is a long.
		/// </summary>
		IStreamableContent PrepareContent(string fileName);
		void StartUpload();
		void UploadComplete();
	}

	public interface IStreamableContent
	{
		int StreamSize { get; }
		DateTime ModifiedDate { get; }
		byte[] GetNextPortion(int portionSize);
	}

	#endregion

	#region IContentReceiver

	public interface IContentReceiver
	{
		event EventHandler<ContentReceivedEventArgs> ContentReceived;
		event EventHandler<StreamCreatingEventArgs> StreamCreating;
		ContentMode Mode { get; }
		IStreamableContentWriter PrepareDownload(int attachmentItemID, string itemFilePath, long itemFileSize, DateTime modifiedDate);
		IStreamableContentWriter GetStreamWriter();
		void AddError(string errorMessage);
	}

	/// <summary>
	/// The writer takes chunks through SetNextPortion with a long portionIndex. It is IDisposable,
	/// so whoever obtains it from PrepareDownload or GetStreamWriter should dispose it.
	/// </summary>
	public interface IStreamableContentWriter : IDisposable
	{
		event EventHandler StreamingComplete;
		event EventHandler<ContentChunkReceivedEventArgs> ChunkReceived;
		long FileSize { get; set; }
		void StreamComplete();
		void SetNextPortion(byte[] portionData, int portionSize, long portionIndex);
	}

	#endregion

	/// <summary>
	/// The int key passed to the Add methods matches the key type of LastViews and
	/// LastSearchConditions. AddLastViewAndSearchCondition takes both a view and a condition under
	/// one key.
	/// </summary>
	public interface IGenericModuleSettings
	{
		ArrayList LastView { get; }

		void AddLastView(int key, ArrayList view);

		Condition LastSearchCondition { get; }

		void AddLastSearchCondition(int key, Condition condition);

		void AddLastViewAndSearchCondition(int key, ArrayList view, Condition condition);

		int LastRegister { get; set; }

		Dictionary<int, Condition> LastSearchConditions { get; }

		Dictionary<int, ArrayList> LastViews { get; }
	}

	public interface IModuleSignatureBuilder
	{
		void BuildSignatures(object saveObject, Object serverState, ListDictionary signaturePoints);
	}


	public interface INote
	{
		#region Attributes

		int ID
		{
			get;
		}


		string NoteSubject
		{
			get;
			set;
		}

		string NoteText
		{
			get;
			set;

		}

		int CreatedByPersonID
		{
			get;
			set;
		}

		string CreatedByPersonName
		{
			get;
			set;
		}

		/// <summary>
		/// DateCreated is a string rather than a DateTime, so any parsing or formatting is left to
		/// callers, as it is for IFolder.LastModifiedDate.
		/// </summary>
		string DateCreated
		{
			get;
			set;
		}
		#endregion
	}

	public interface IDynamicProxyBusinessObject
	{
		IBacchusGenericBusinessBase GetWrappedObject();
	}
}
#endregion

#region Assignment Interfaces
namespace OblaVo.Bacchus.BusinessObjects.Core.Assignment
{
	public interface IAssignedReferenceItem 
	{
		int ID {get;}
		string Description { get; }
	}

	/// <summary>
	/// Add takes an IReferenceItem while ItemAtIndex returns an IAssignedReferenceItem, so what is
	/// stored need not be the object that was added.
	/// </summary>
	public interface IAssignedReferenceItemsCollection : IList
	{
		void			Add(IReferenceItem refItem); 
		/// <summary>
		/// Remove and Contains take an ID and overload the IList members that take an object, so an
		/// int held in an object variable binds to the IList versions.
		/// </summary>
		void			Remove(int ID);

		bool			Contains(int ID);

		IAssignedReferenceItem	ItemAtIndex(int index);
	}
	public interface IContainsAssignedReferenceItems 
	{
		IAssignedReferenceItemsCollection	AssignedItems{get;}
		string AssignedTypeName {get;}
	}

}
#endregion

#region Folder Interfaces
namespace OblaVo.Bacchus.BusinessObjects.Core.Folders
{
	public interface IFolder : IBacchusGenericBusinessBase
	{
		string FolderCategoryName { get; }

		string Name { get;}

		FolderStatus FolderStatus
		{
			get;
			set;
		}

		string Comment
		{
			get;
		}

		int CreatedByPersonID
		{
			get;
		}

		string CreatedByPersonName
		{
			get;
		}

		string LastModifiedDate
		{
			get;
		}

		OblaVo.Filters.Conditions.Condition SearchCondition
		{
			get;
			set;
		}

		FolderType FolderType
		{
			get;
		}

		int RegisterViewType
		{
			get;
			set;
		}

		ArrayList ViewInfo
		{
			get;
			set;
		}

		/// <summary>
		/// FolderPublishedToItem.GetServerObject and FolderRelatedObject.GetServerObject treat
		/// their parent as an IFolder and search these two collections by ID.
		/// </summary>
		IFolderRelatedObjectsCollection FolderRelatedObjects
		{
			get;
		}

		IFolderPublishedToItemsCollection FolderPublishedToItems
		{
			get;
		}
	}

	public interface IFolderRelatedObject
	{
		int UniqueObjectID
		{
			get;
		}
	}

	/// <summary>
	/// Add, Remove and Contains take the related object's ID, which FolderRelatedObject stores as
	/// its own ID.
	/// </summary>
	public interface IFolderRelatedObjectsCollection : IList
	{
		void Add(int ID);

		void Remove(int ID);

		IBacchusGenericBusinessBase ItemByID(int ID);

		bool Contains(int ID);

		bool IsDirty
		{
			get;
		}
	}

	public interface IFolderPublishedToItemsCollection : IList
	{
		IBacchusGenericBusinessBase ItemByID(int ID);

		/// <summary>
		/// The arguments are an ID, a name and a flag saying whether the ID is a group.
		/// FolderPublishedToItemsCollection skips the add when that person or group is already
		/// present.
		/// </summary>
		void Add(int id, string name, bool isGroup);

		void Remove(int ID);
	}
}
#endregion
