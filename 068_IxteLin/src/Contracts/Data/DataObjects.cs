using System;
using System.Data.SqlClient;
using Csla;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ServiceModel;
using System.Runtime.Serialization;
using System.Xml.Schema;


namespace IxteLin.Contracts.Data
{
	/// <summary>
	/// Change request
	/// </summary>
	[DataContract(Namespace = "http://www.lorbelia.com/IxteLin/v1.1/")]
	public class ChangeRequest
	{
		#region Properties
		
		/// <summary>
		/// Every member here uses EmitDefaultValue = false, so a zero, false, null or
		/// DateTime.MinValue value is left out of the message entirely. A receiver then sees the
		/// member's default, and cannot tell "not supplied" from an actual 0.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int DocumentID;
		
		/// <summary>
		/// A RaisedByPersonID of 0 is never sent, so 0 cannot be used as a real person ID through
		/// this contract.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int RaisedByPersonID;
		
		[DataMember(EmitDefaultValue = false)]
		public string RaisedByPersonName;
		
		[DataMember(EmitDefaultValue = false)]
		public int OwnerPersonID;
		
		[DataMember(EmitDefaultValue = false)]
		public string OwnerPersonName;
		
		/// <summary>
		/// ImplementedInRevisionID stays 0 on the receiving side until the request is implemented,
		/// because a 0 value is omitted on the wire and read back as 0.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int ImplementedInRevisionID;
		
		[DataMember(EmitDefaultValue = false)]
		public string ImplementedInRevisionReference;
		
		[DataMember(EmitDefaultValue = false)]
		public int ImplementedInStatusID;
		
		[DataMember(EmitDefaultValue = false)]
		public string ImplementedInStatusName;
		
		[DataMember(EmitDefaultValue = false)]
		public int RaisedAgainstRevisionID;
		
		[DataMember(EmitDefaultValue = false)]
		public string RaisedAgainstRevisionReference;
		
		[DataMember(EmitDefaultValue = false)]
		public string Number;
		
		[DataMember(EmitDefaultValue = false)]
		public string Details;
		
		[DataMember(EmitDefaultValue = false)]
		public int StatusID;
		
		[DataMember(EmitDefaultValue = false)]
		public string StatusName;
		
		/// <summary>
		/// RaisedDate travels as text next to RaisedDateTime. Each is omitted on its own terms: the
		/// string when null, the DateTime when it equals DateTime.MinValue.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public string RaisedDate;
		
		/// <summary>
		/// A non-nullable DateTime left at DateTime.MinValue is not serialized, so an unset date
		/// reaches the client as DateTime.MinValue rather than as null.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public System.DateTime RaisedDateTime;
		
		[DataMember(EmitDefaultValue = false)]
		public string TargetDate;
		
		/// <summary>
		/// Like RaisedDateTime, an unset target date arrives as DateTime.MinValue. Compare against
		/// that value, not null, to detect an absent date.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public System.DateTime TargetDateTime;
		
		[DataMember(EmitDefaultValue = false)]
		public string ResponseComment;
		
		[DataMember(EmitDefaultValue = false)]
		public int SeverityID;
		
		[DataMember(EmitDefaultValue = false)]
		public string SeverityName;
		
		[DataMember(EmitDefaultValue = false)]
		public int CreatedByPersonID;
		
		[DataMember(EmitDefaultValue = false)]
		public string DocumentNumber;
		
		[DataMember(EmitDefaultValue = false)]
		public string DocumentTitle;
		
		[DataMember(EmitDefaultValue = false)]
		public string DocumentTypeDescription;
		
		[DataMember(EmitDefaultValue = false)]
		public string FriendlyName;
		
		/// <summary>
		/// An ID of 0 is omitted, so a request that has not been stored yet carries no ID element
		/// at all.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int ID;
		

		#endregion
	}

	/// <summary>
	/// Classification
	/// </summary>
	[DataContract(Namespace = "http://www.lorbelia.com/IxteLin/v1.1/")]
	public class Classification
	{
		#region Properties
		
		/// <summary>
		/// These three strings are each omitted when null, so any subset of them may be present in
		/// a message.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public string ListName;
		
		[DataMember(EmitDefaultValue = false)]
		public string DisplayValue;
		
		[DataMember(EmitDefaultValue = false)]
		public string ClassificationPath;
		

		#endregion
	}

	/// <summary>
	/// Copy holder
	/// </summary>
	[DataContract(Namespace = "http://www.lorbelia.com/IxteLin/v1.1/")]
	public class CopyHolder
	{
		#region Properties
		
		/// <summary>
		/// Because zero values are dropped, RevisionID and PersonID both arrive as 0 when the
		/// server did not set them.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int RevisionID;
		
		[DataMember(EmitDefaultValue = false)]
		public int PersonID;
		
		[DataMember(EmitDefaultValue = false)]
		public string PersonName;
		
		[DataMember(EmitDefaultValue = false)]
		public string PersonDepartmentOrganisation;
		
		[DataMember(EmitDefaultValue = false)]
		public string CopyNumber;
		
		/// <summary>
		/// NotifiedDate is the text form and NotifiedDateTime the typed form of the same moment.
		/// Both are dropped independently when left at their defaults.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public string NotifiedDate;
		
		[DataMember(EmitDefaultValue = false)]
		public System.DateTime NotifiedDateTime;
		
		/// <summary>
		/// A false value is not emitted, so a copy holder who has not been notified carries no
		/// IsNotified element and reads as false on receipt.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public bool IsNotified;
		
		[DataMember(EmitDefaultValue = false)]
		public int CopyTypeID;
		
		[DataMember(EmitDefaultValue = false)]
		public string CopyTypeName;
		
		[DataMember(EmitDefaultValue = false)]
		public string Comment;
		
		[DataMember(EmitDefaultValue = false)]
		public int AcknowledgedByPersonID;
		
		[DataMember(EmitDefaultValue = false)]
		public string AcknowledgedByPersonName;
		
		[DataMember(EmitDefaultValue = false)]
		public string AcknowledgedDate;
		
		[DataMember(EmitDefaultValue = false)]
		public System.DateTime AcknowledgedDateTime;
		
		/// <summary>
		/// HasAcknowledged and CanAcknowledge are likewise absent whenever they are false.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public bool HasAcknowledged;
		
		[DataMember(EmitDefaultValue = false)]
		public int CreatedByPersonID;
		
		/// <summary>
		/// CanAcknowledge follows the same rule: it is absent whenever it is false.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public bool CanAcknowledge;
		
		[DataMember(EmitDefaultValue = false)]
		public string FriendlyName;
		
		[DataMember(EmitDefaultValue = false)]
		public int ID;
		

		#endregion
	}

	
	public class DateCondition
	{
		#region Properties
		
		/// <summary>
		/// Operator is a DatePeriodItem. It is omitted when it holds that type's default value.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public DatePeriodItem Operator;
		
		/// <summary>
		/// StartDate and EndDate are nullable, so either bound can be left open. A null bound is
		/// not serialized.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public System.DateTime? StartDate;
		
		[DataMember(EmitDefaultValue = false)]
		public System.DateTime? EndDate;
		

		#endregion
	}

	/// <summary>
	/// Department
	/// </summary>
	[DataContract(Namespace = "http://www.lorbelia.com/IxteLin/v1.1/")]
	public class Department
	{
		#region Properties
		
		/// <summary>
		/// A ParentID of 0 is omitted and reads back as 0, so a department whose parent is 0 looks
		/// the same as one with no parent given.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int ParentID;
		
		[DataMember(EmitDefaultValue = false)]
		public string DepartmentDescription;
		
		[DataMember(EmitDefaultValue = false)]
		public string DepartmentName;
		
		[DataMember(EmitDefaultValue = false)]
		public string FriendlyName;
		
		[DataMember(EmitDefaultValue = false)]
		public string Description;
		
		/// <summary>
		/// TargetID and SourceID are dropped when zero, like every other int in this contract.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int TargetID;
		
		[DataMember(EmitDefaultValue = false)]
		public int SourceID;
		
		[DataMember(EmitDefaultValue = false)]
		public int ID;
		

		#endregion
	}

	/// <summary>
	/// Document
	/// </summary>
	[DataContract(Namespace = "http://www.lorbelia.com/IxteLin/v1.1/")]
	public class Document
	{
		#region Properties
		
		/// <summary>
		/// Unlike the other contracts, Document uses nullable members. Null is omitted while false
		/// and 0 are still sent, so a partial update can carry only the members it sets.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public bool? DocumentDeleted;
		
		/// <summary>
		/// DoCheckIn is nullable. An explicit false is transmitted, whereas a missing value arrives
		/// as null.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public bool? DoCheckIn;
		
		/// <summary>
		/// DocumentID and ID are separate nullable members. Each one is present only when it is
		/// set.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int? DocumentID;
		
		[DataMember(EmitDefaultValue = false)]
		public string Number;
		
		[DataMember(EmitDefaultValue = false)]
		public int? DocumentTypeID;
		
		[DataMember(EmitDefaultValue = false)]
		public string DocumentTypeDescription;
		
		[DataMember(EmitDefaultValue = false)]
		public bool? RenewPeronTrainingEvents;
		
		/// <summary>
		/// A null PersonTrainingEventRenewBy is not sent. A set value is sent even when it is
		/// DateTime.MinValue, because the nullable's default is null.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public DateTime? PersonTrainingEventRenewBy;
		
		[DataMember(EmitDefaultValue = false)]
		public int? UserDefinedField1ID;
		
		[DataMember(EmitDefaultValue = false)]
		public string UserDefinedField1Description;
		
		[DataMember(EmitDefaultValue = false)]
		public int? UserDefinedField2ID;
		
		[DataMember(EmitDefaultValue = false)]
		public string UserDefinedField2Description;
		
		[DataMember(EmitDefaultValue = false)]
		public int? UserDefinedField3ID;
		
		[DataMember(EmitDefaultValue = false)]
		public string UserDefinedField3Description;
		
		[DataMember(EmitDefaultValue = false)]
		public int? UserDefinedField4ID;
		
		[DataMember(EmitDefaultValue = false)]
		public string UserDefinedField4Description;
		
		[DataMember(EmitDefaultValue = false)]
		public int? UserDefinedField5PersonID;
		
		[DataMember(EmitDefaultValue = false)]
		public string UserDefinedField5PersonName;
		
		[DataMember(EmitDefaultValue = false)]
		public int? OwnerPersonID;
		
		[DataMember(EmitDefaultValue = false)]
		public string OwnerPersonName;
		
		[DataMember(EmitDefaultValue = false)]
		public int? AuthorPersonID;
		
		[DataMember(EmitDefaultValue = false)]
		public string AuthorPersonName;
		
		[DataMember(EmitDefaultValue = false)]
		public LorbeLiaDataType<string> RevisionReference;
		
		[DataMember(EmitDefaultValue = false)]
		public string Title;
		
		/// <summary>
		/// Status is a nullable enum, so "no status given" (null) stays distinct from the enum's
		/// zero member, which is transmitted.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public DocumentStatusType? Status;
		
		[DataMember(EmitDefaultValue = false)]
		public string StatusName;
		
		[DataMember(EmitDefaultValue = false)]
		public System.DateTime? ReviewDateTime;
		
		[DataMember(EmitDefaultValue = false)]
		public System.DateTime? ActiveDateTime;
		
		[DataMember(EmitDefaultValue = false)]
		public string ChangeDetails;
		
		[DataMember(EmitDefaultValue = false)]
		public System.DateTime? ImplementByDateTime;
		
		[DataMember(EmitDefaultValue = false)]
		public string Keywords;
		
		[DataMember(EmitDefaultValue = false)]
		public System.DateTime? SubmissionDateTime;
		
		[DataMember(EmitDefaultValue = false)]
		public bool? IsOnlyVisibleToAuthor;
		
		[DataMember(EmitDefaultValue = false)]
		public LorbeLiaDataType<int> CreatedByPersonID;
		
		[DataMember(EmitDefaultValue = false)]
		public string AttachmentName;
		
		[DataMember(EmitDefaultValue = false)]
		public string ChangeAttachmentName;
		
		[DataMember(EmitDefaultValue = false)]
		public bool? HasAttachedFiles;
		
		[DataMember(EmitDefaultValue = false)]
		public int? AffectedDocumentID;
		
		/// <summary>
		/// A null array is omitted, but an empty array is not null and is still serialized. A
		/// receiver can therefore tell "not loaded" from "none".
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public ChangeRequest[] ChangeRequestsCollection;
		
		[DataMember(EmitDefaultValue = false)]
		public CopyHolder[] CopyHoldersCollection;
		
		[DataMember(EmitDefaultValue = false)]
		public DocumentReview[] DocumentReviewsCollection;
		
		[DataMember(EmitDefaultValue = false)]
		public Note[] DocumentNotesCollection;
		
		/// <summary>
		/// DocumentRelatedDocumentsIDs carries related documents by ID only, unlike the
		/// neighbouring collections, which carry whole objects.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int[] DocumentRelatedDocumentsIDs;
		
		[DataMember(EmitDefaultValue = false)]
		public Process[] DocumentRelatedProcessesCollection;
		
		[DataMember(EmitDefaultValue = false)]
		public Department[] DocumentRelatedDepartmentsCollection;
		
		[DataMember(EmitDefaultValue = false)]
		public DocumentStandard[] DocumentRelatedStandardsCollection;
		
		/// <summary>
		/// RevisionIDs follows the same array rule: null is omitted, while an empty array is sent.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int[] RevisionIDs;
		
		[DataMember(EmitDefaultValue = false)]
		public bool? CanDistribute;
		
		[DataMember(EmitDefaultValue = false)]
		public bool? CanAcknowledgeReceipt;
		
		[DataMember(EmitDefaultValue = false)]
		public int? LastCycleStatusID;
		
		[DataMember(EmitDefaultValue = false)]
		public bool? CanRespond;
		
		/// <summary>
		/// The count members are nullable, so a count of 0 is transmitted, and null means the count
		/// was not supplied.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int? ApproversCount;
		
		[DataMember(EmitDefaultValue = false)]
		public int? ApproverNotesCount;
		
		[DataMember(EmitDefaultValue = false)]
		public int? CopyHoldersCount;
		
		[DataMember(EmitDefaultValue = false)]
		public int? ReviewsCount;
		
		[DataMember(EmitDefaultValue = false)]
		public int? ChangeRequestsCount;
		
		[DataMember(EmitDefaultValue = false)]
		public bool? HasDraftRevision;
		
		[DataMember(EmitDefaultValue = false)]
		public string HasDraftText;
		
		[DataMember(EmitDefaultValue = false)]
		public bool? IsCheckedOut;
		
		[DataMember(EmitDefaultValue = false)]
		public string FriendlyName;
		
		[DataMember(EmitDefaultValue = false)]
		public string DocumentRelatedDepartmentID;
		
		/// <summary>
		/// The type is written as System.Int32?, which is the same type as int?.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public System.Int32? ID;
		
		/// <summary>
		/// BrokenRulesCollection is omitted when null, so a message with no element for it reads
		/// back as null, not as an empty array.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public BrokenRule[] BrokenRulesCollection;
		

		#endregion
	}

	
	/// <summary>
	/// Every filter is nullable or a string, so a null filter is not serialized. Only the criteria
	/// that were actually set appear in the query.
	/// </summary>
	public class DocumentQuery
	{
		#region Properties
		
		[DataMember(EmitDefaultValue = false)]
		public string Keywords;
		
		[DataMember(EmitDefaultValue = false)]
		public int? DocumentOwnerID;
		
		[DataMember(EmitDefaultValue = false)]
		public int? DocumentTypeID;
		
		[DataMember(EmitDefaultValue = false)]
		public int? CopyHolderID;
		
		/// <summary>
		/// DocumentStatus is nullable, so the zero member of DocumentStatusType can still be sent
		/// as a real criterion.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public DocumentStatusType? DocumentStatus;
		
		[DataMember(EmitDefaultValue = false)]
		public int? ApproverID;
		

		#endregion
	}

	/// <summary>
	/// Review
	/// </summary>
	[DataContract(Namespace = "http://www.lorbelia.com/IxteLin/v1.1/")]
	public class DocumentReview
	{
		#region Properties
		
		/// <summary>
		/// As in ChangeRequest, zero ints and DateTime.MinValue are omitted, so an unset
		/// ReviewedDateTime arrives as DateTime.MinValue.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int DocumentID;
		
		[DataMember(EmitDefaultValue = false)]
		public string RevisionReference;
		
		/// <summary>
		/// ReviewedDate is the text form of ReviewedDateTime. Each is omitted separately when left
		/// at its default.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public string ReviewedDate;
		
		[DataMember(EmitDefaultValue = false)]
		public System.DateTime ReviewedDateTime;
		
		[DataMember(EmitDefaultValue = false)]
		public int ReviewedByPersonID;
		
		[DataMember(EmitDefaultValue = false)]
		public string ReviewedByPersonName;
		
		[DataMember(EmitDefaultValue = false)]
		public int OutcomeID;
		
		[DataMember(EmitDefaultValue = false)]
		public string OutcomeName;
		
		[DataMember(EmitDefaultValue = false)]
		public string Comment;
		
		[DataMember(EmitDefaultValue = false)]
		public int CreatedByPersonID;
		
		[DataMember(EmitDefaultValue = false)]
		public string FriendlyName;
		
		[DataMember(EmitDefaultValue = false)]
		public int ID;
		

		#endregion
	}

	/// <summary>
	/// Document revision status
	/// </summary>
	[DataContract(Namespace = "http://www.lorbelia.com/IxteLin/v1.1/")]
	public class DocumentRevisionStatus
	{
		#region Properties
		
		/// <summary>
		/// When CanViewFile is false it is not sent, and the receiver reads false. The same holds
		/// for ActiveRevCanViewFile.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public bool CanViewFile;
		
		/// <summary>
		/// An ActiveRevisionID of 0 is omitted, so a status with no active revision carries no
		/// ActiveRevisionID element.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int ActiveRevisionID;
		
		[DataMember(EmitDefaultValue = false)]
		public string ActiveRevName;
		
		[DataMember(EmitDefaultValue = false)]
		public string ActiveRevTitle;
		
		[DataMember(EmitDefaultValue = false)]
		public string ActiveRevPath;
		
		/// <summary>
		/// Gets or sets the active rev reference.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public string ActiveRevReference;
		
		/// <summary>
		/// ActiveRevCanViewFile is a separate flag from CanViewFile, and each is omitted when
		/// false.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public bool ActiveRevCanViewFile;
		
		[DataMember(EmitDefaultValue = false)]
		public string CurrentRevisionReference;
		
		/// <summary>
		/// Gets or sets the revision ID.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int ID;
		

		#endregion
	}

	/// <summary>
	/// Document standard
	/// </summary>
	[DataContract(Namespace = "http://www.lorbelia.com/IxteLin/v1.1/")]
	public class DocumentStandard
	{
		#region Properties
		
		/// <summary>
		/// This contract has the same layout as Department, with DocumentID, TargetID and SourceID
		/// each dropped when zero.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int DocumentID;
		
		[DataMember(EmitDefaultValue = false)]
		public string StandardDescription;
		
		[DataMember(EmitDefaultValue = false)]
		public string StandardName;
		
		[DataMember(EmitDefaultValue = false)]
		public string FriendlyName;
		
		[DataMember(EmitDefaultValue = false)]
		public string Description;
		
		[DataMember(EmitDefaultValue = false)]
		public int TargetID;
		
		[DataMember(EmitDefaultValue = false)]
		public int SourceID;
		
		[DataMember(EmitDefaultValue = false)]
		public int ID;
		

		#endregion
	}

	/// <summary>
	/// EquipmentItem
	/// </summary>
	[DataContract(Namespace = "http://www.lorbelia.com/IxteLin/v1.1/")]
	public class EquipmentItem
	{
		#region Properties
		
		/// <summary>
		/// A ParentID of 0 is omitted, so an item with no parent and an item whose parent is 0
		/// cannot be told apart on the wire.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int ParentID;
		
		[DataMember(EmitDefaultValue = false)]
		public string EquipmentItemTypeDescription;
		
		[DataMember(EmitDefaultValue = false)]
		public string Number;
		
		[DataMember(EmitDefaultValue = false)]
		public string Description;
		
		[DataMember(EmitDefaultValue = false)]
		public string SerialNumber;
		
		[DataMember(EmitDefaultValue = false)]
		public string FriendlyName;
		
		[DataMember(EmitDefaultValue = false)]
		public int ID;
		

		#endregion
	}

	/// <summary>
	/// Cost
	/// </summary>
	[DataContract(Namespace = "http://www.lorbelia.com/IxteLin/v1.1/")]
	public class IncidentCost
	{
		#region Fields

		/// <summary>
		/// Gets or sets the cost.
		/// </summary>
		/// <value>The cost.</value>
		[DataMember]
		public decimal Cost;

		/// <summary>
		/// Gets or sets the name of the cost category.
		/// </summary>
		/// <value>The name of the cost category.</value>
		[DataMember]
		public string CostCategoryName;
		#endregion
	}

	/// <summary>
	/// Data field
	/// </summary>
	[DataContract(Namespace = "http://www.lorbelia.com/IxteLin/v1.1/")]
	public class DataField
	{
		/// <summary>
		/// Unique name for the data field
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public string Name;

		/// <summary>
		/// Description of the data field
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public string Description;

		/// <summary>
		/// Header to display on the tab page
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public string DisplayLabel;

		/// <summary>
		/// Value of the data field
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public string Value;

		/// <summary>
		/// Display value of a list item, if the property represents a
		/// list property and the value is not null or empty.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public string ListItemDisplayValue;

		/// <summary>
		/// Is not null if the property represents a fixed list property.
		/// Indicates that user should be able to select from a range of fixed values.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public FixedListItem[] FixedListItems;

		/// <summary>
		/// This should only apply with Reference Lists,
		/// When TRUE, multiple selections are allowed and value will be a | Delimited string of ListItemIDs
		/// When FALSE, only a single value is allowed (also only applies to Reference Lists, Fixed points to a single string)
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public bool MultipleValuesAllowed;

		/// <summary>
		/// Data type of the field
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public DataFieldType DataType;

		/// <summary>
		/// Name of the Reference list to be loaded as the value
		/// will only be included for Reference list data types
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public string ReferenceListName;

		/// <summary>
		/// List of data field validators
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public DataFieldValidator[] Validators;
	}

	/// <summary>
	/// Validators
	/// </summary>
	[DataContract(Namespace = "http://www.lorbelia.com/IxteLin/v1.1/")]
	public class DataFieldValidator
	{
		/// <summary>
		/// Describes specific types of data field validation
		/// </summary>
		[DataMember]
		public DataFieldValidatorType ValidatorType;

		/// <summary>
		/// Describes specific parameters for a validator, may be empty
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public string Parameter;
	}

	/// <summary>
	/// Fixed list item
	/// </summary>
	[DataContract(Namespace = "http://www.lorbelia.com/IxteLin/v1.1/")]
	public class FixedListItem
	{
		/// <summary>
		/// Gets or sets the display text.
		/// </summary>
		[DataMember]
		public string Value;
	}

	/// <summary>
	/// Incident
	/// </summary>
	[DataContract(Namespace = "http://www.lorbelia.com/IxteLin/v1.1/")]
	public class Incident
	{
		#region Properties
		/// <summary>
		/// ID
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int ID;

		/// <summary>
		/// Unique identifier used to help when answering enquiries over the phone.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public string Number;

		/// <summary>
		/// Closed By Person
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public string ClosedByPerson;

		/// <summary>
		/// Date incident was closed
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public System.DateTime ClosedDate;

		/// <summary>
		/// Currency in which the costs are defined.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public string Currency;

		/// <summary>
		/// Total of all costs expressed in Currency.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public decimal TotalCost;

		/// <summary>
		/// Total of Time which has been calculated for this Incident.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int TotalTime;

		/// <summary>
		/// Overall Target Date for completion of all Stages of this Incident.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public System.DateTime TargetDate;

		/// <summary>
		/// Date on which the Event occurred.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public System.DateTime EventDate;

		/// <summary>
		/// Date on which the Incident was entered/Created.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public System.DateTime DateCreated;

		/// <summary>
		/// Represents the Department (like Operations / Maintenance etc.) that's involved in this Incident
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public string Department;

		/// <summary>
		/// Indicates whether the report has a main occurance
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public bool HasMainOccurrence;

		/// <summary>
		/// Indicates whether the report is a mandatory report
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public bool IsMandatoryReport;

		/// <summary>
		/// Overdue
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public bool IsOverdue;
		
		/// <summary>
		/// The status of the Incident, i.e. all current tasks assigned to the current status
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public string Status;

		/// <summary>
		/// Person Name who has current reponsibility
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public string Owner;

		/// <summary>
		/// The name of the Report Type
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public string ReportTypeName;

		/// <summary>
		/// Date on which the Incident was sent
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public System.DateTime ReportSent;

		/// <summary>
		/// Incident Priority
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public string Priority;

		/// <summary>
		/// A Report Number given by a Regulator
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public string RegulatorNumber;
		#endregion

		/// <summary>
		/// Title
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public string Title;

		/// <summary>
		/// Occurrences for this incident
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public Occurrence[] Occurrences;

		/// <summary>
		/// OccurrenceIDs sits next to Occurrences. Either can be null, and a null one is omitted
		/// independently of the other.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int[] OccurrenceIDs;

		/// <summary>
		/// Classifications
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public Classification[] Classifications;

		/// <summary>
		/// Costs
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public IncidentCost[] Costs;

		/// <summary>
		/// Notes
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public Note[] Notes;

		/// <summary>
		/// Attachments
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public Attachment[] Attachments;

		/// <summary>
		/// Workflow Stages
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public IncidentStage[] Stages;

		/// <summary>
		/// Document Associated with Incident
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public DocumentRevisionStatus RelatedDocument;
	}

	/// <summary>
	/// IncidentQuery
	/// </summary>
	[DataContract(Namespace = "http://www.lorbelia.com/IxteLin/v1.1/")]
	public class IncidentQuery
	{
		#region Properties
		/// <summary>
		/// Each string criterion is omitted when null, so only the filters that were set are sent.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public string Number;

		[DataMember(EmitDefaultValue = false)]
		public string ReportTypeName;

		[DataMember(EmitDefaultValue = false)]
		public string StatusName;

		[DataMember(EmitDefaultValue = false)]
		public string PriorityName;

		[DataMember(EmitDefaultValue = false)]
		public string OwnerName;

		/// <summary>
		/// EventDateOnOrBefore and EventDateOnOrAfter are the upper and lower bounds. Setting both
		/// narrows the query to a date range, and a null bound is not sent.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public DateTime? EventDateOnOrBefore;

		/// <summary>
		/// This bound is inclusive by its name. A null value leaves the range open on this side.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public DateTime? EventDateOnOrAfter;

		/// <summary>
		/// IsMandatory is nullable, so null is omitted, while an explicit false is still
		/// transmitted as a value.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public bool? IsMandatory;

		/// <summary>
		/// Keywords
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public string Keywords;

		#endregion
	}
}
