using System;
using System.Linq;

namespace OblaVo.Bacchus.Security.Common
{
    /// <summary>
    /// Securable Command ID enumeration which defines permission bits for assignment to Roles within the Security Subsystem
    /// </summary>
    [Flags]
    [Serializable]
    public enum SecurableCommandID : short
    {
        /// <summary>
        /// No Permission
        /// </summary>
        None,
        /// <summary>
        /// Authorization to access the Audit Log Viewer
        /// </summary>
        AuditLogViewer_Access = 3,
        /// <summary>
        ///  Authorization to access the Incident Module
        /// </summary>
        AccessIncidentModule = 100,
        /// <summary>
        /// Authorization to administer the Incident Module
        /// </summary>
        AdministerIncidentModule = 101,
        /// <summary>
        /// Authorization to Create an Incident via the New Incident File Menu option
        /// </summary>
        CreateIncidentViaNew = 102,
        /// <summary>
        /// Authorization to Create an Incident via the Incident Wizard
        /// </summary>
        CreateIncidentViaWizard = 103,
        /// <summary>
        /// Authorization to manage Incident wizards
        /// </summary>
        ManageIncidentWizards = 104,
        /// <summary>
        /// Authorization to manage Incident templates
        /// </summary>
        ManageIncidentTemplates = 105,
        /// <summary>
        /// Authorization to print Incident data
        /// </summary>
        PrintIncidentData = 106,
        /// <summary>
        /// Authorization to access Incident FDA functions
        /// </summary>
        IncidentFDAAccess = 107,
        /// <summary>
        /// Authorization to edit the security groups of other users
        /// </summary>
        IncidentGroupEdit = 108,
        /// <summary>
        /// Authorization to manage mandatory field sets
        /// </summary>
        ManageIncidentMandatoryFieldSets = 109,

        /// <summary>
        /// Authorization to read an incident
        /// </summary>
        Incident_Read = 121,
        /// <summary>
        /// Authorization to delete an incident
        /// </summary>
        Incident_Delete = 122,
        /// <summary>
        /// Authorization to complete an incident
        /// </summary>
        Incident_Complete = 123,
        /// <summary>
        /// Authorization to add stages to an incident
        /// </summary>
        Incident_AddStage = 124,
        /// <summary>
        /// Authorization to re-open an incident
        /// </summary>
        Incident_ReopenIncident = 125,
        /// <summary>
        /// Authorization to edit the batches of an incident via the editor
        /// </summary>
        Incident_EditBatches = 126,
        /// <summary>
        /// Authorization to Attach, edit and delete incidents attachments
        /// </summary>
        Incident_EditAttachments = 127,
        /// <summary>
        /// Authorization to edit equipment
        /// </summary>
        Incident_EditEquipmentItems = 128,
        /// <summary>
        /// Authorization to edit supplied items
        /// </summary>
        Incident_EditSuppliedItems = 129,
        /// <summary>
        /// Authorization to edit incident duration costs
        /// </summary>
        Incident_EditDurationCosts = 130,
        /// <summary>
        /// Authorization to edit other incident fields
        /// </summary>
        Incident_EditUserDefineds = 131,
        /// <summary>
        /// Authorization to create a note in an incident
        /// </summary>
        Incident_CreateNote = 132,
        /// <summary>
        /// Authorization to delete a note in an incident
        /// </summary>
        Incident_Note_Delete = 133,
        /// <summary>
        /// Authorization to edit a note in an incident
        /// </summary>
        Incident_Note_Edit = 134,
        /// <summary>
        /// Authorization to edit the resolution to an incident
        /// </summary>
        Incident_EditResolution = 135,
        /// <summary>
        /// Authorization to edit the basic details of an incident
        /// </summary>
        Incident_Edit = 136,
        /// <summary>
        /// Authorization to Design Reports from an incident window
        /// </summary>
        Incident_DesignReports = 137,
        /// <summary>
        /// Authorization to edit Incident Key fields and dates such as Status, Severity and Initial Receipt date
        /// </summary>
        Incident_EditKeyFields = 138,
        /// <summary>
        /// Authorization to view equipment linked to an incident
        /// </summary>
        Incident_Equipment_Read = 139,
        /// <summary>
        /// Authorization to open a linked document
        /// </summary>
        Incident_Document_Launch = 140,
        /// <summary>
        /// Unlike its neighbours this member has no summary. Its value is the last in the incident
        /// record block 121-141; 142-150 are unused before the stage block starts at 151.
        /// </summary>
        Incident_EditStandards = 141,
        
        /// <summary>
        /// Authorization to edit an incident stage
        /// </summary>
        Incident_Stage_Edit = 151,
        /// <summary>
        /// Authorization to complete an incident stage
        /// </summary>
        Incident_Stage_Complete = 152,
        /// <summary>
        /// Authorization to re-open and incident stage
        /// </summary>
        Incident_Stage_Reopen = 153,
        /// <summary>
        /// Authorization to delete an incident stage
        /// </summary>
        Incident_Stage_Delete = 154,
        /// <summary>
        /// Authorization to add actions to an incident stage
        /// </summary>
        Incident_Stage_AddAction = 155,
        /// <summary>
        /// Authorization to edit the target date in an incident stage
        /// </summary>
        Incident_Stage_EditTargetDate = 156,

        /// <summary>
        /// Authorization to complete an action in a stage of an incident
        /// </summary>
        Incident_Stage_Action_Complete = 171,
        /// <summary>
        /// Authorization to edit the target date in a stage action in an incident 
        /// </summary>
        Incident_Stage_Action_EditTargetDate = 172,
        /// <summary>
        /// Authorization to edit an action in a stage of an incident
        /// </summary>
        Incident_Stage_Action_Edit = 173,
        /// <summary>
        /// Authorization to delete an actoin in a stage of an incident
        /// </summary>
        Incident_Stage_Action_Delete = 174,
        /// <summary>
        /// Authorization to re-open completed stage action
        /// </summary>
        Incident_Stage_Action_Reopen = 175,

        
        /// <summary>
        /// Authorization to read, use and search the audit planner (basic read permission)
        /// </summary>
        AuditModuleAccess = 201,
        /// <summary>
        /// Authorization to edit system configuration in the Audit Module
        /// </summary>
        AuditModuleAdminister = 202,
        /// <summary>
        /// Authorization to access FDA-related functions of the audit module
        /// </summary>
        AuditModuleFDAAccess = 203,
        /// <summary>
        /// Authorization to create a new audit
        /// </summary>
        CreateAudit = 204,
        /// <summary>
        /// Authorization to manager the own checklist bank
        /// </summary>
        EditAuditQuestionBank = 205,
        /// <summary>
        /// Authorization to edit checklist layout
        /// </summary>
        EditChecklistTemplates = 206,
        /// <summary>
        /// Authorization to edit the the Subject Relationships
        /// </summary>
        EditSubjectRelationships = 207,
        /// <summary>
        /// Authorization to create incidents referring to an audit
        /// </summary>
        CreateAuditIncident = 208,
        /// <summary>
        /// Authorizatoin to create an initative referring to an audit
        /// </summary>
        CreateAuditInitiative = 209,
        /// <summary>
        /// Authorization to view the audit module scope items (audited suppliers) need to enable
        /// SecurableCommandID.SupplierModule_Access to lookup & view other items
        /// </summary>
        AuditSupplierScopeRead = 210,
        /// <summary>
        /// Authorization to view the audit module scope items (audited documents) need to enable
        /// SecurableCommandID.DocumentModuleAccess To view 
        /// </summary>
        AuditDocumentScopeRead = 211,
        /// <summary>
        /// Authorization to launch documents in the SecurableCommandID.Audit
        /// </summary>
        AuditDocumentScopeLaunch = 212,
        /// <summary>
        /// Authorization to view the audit module scope items (inspected equipment) need to
        /// enable SecurableCommandID.EquipmentModuleAccess to view
        /// </summary>
        AuditEquipmentItemScopeRead = 213,
        /// <summary>
        /// Authorization to view the audit module scope items (supplied item) need to enable SecurableCommandID.Supplier_Access to view
        /// </summary>
        AuditSuppliedItemScopeRead = 214,
        /// <summary>
        /// Authorization to print data from the audit module
        /// </summary>
        PrintAuditData = 215,
        /// <summary>
        /// Authorization to design audit reports
        /// </summary>
        DesignAuditReports = 216,
        /// <summary>
        /// Authorization to read incidents created as a part of the audit withput access to the incident module
        /// </summary>
        AuditIncidentRead = 217,
        /// <summary>
        /// Authorization to delete audit incidents
        /// </summary>
        AuditIncidentDelete = 218,
        /// <summary>
        /// Authorization to view the audit initatives without access to the initative module
        /// </summary>
        AuditInitiativeRead = 219,
        /// <summary>
        /// Authorization to delete audit initatives
        /// </summary>
        AuditInitiativeDelete = 220,
        /// <summary>
        /// Authorization to create an audit incident via the wizard
        /// </summary>
        CreateAuditIncidentViaWizard = 221,
        
        /// <summary>
        /// Authorization to read an audit
        /// </summary>
        Audit_Read = 241,
        /// <summary>
        /// Authorization to edit basic details of an audit
        /// </summary>
        Audit_Edit = 242,
        /// <summary>
        /// Authorization to delete an audit
        /// </summary>
        Audit_Delete = 243,
        /// <summary>
        /// Authorization to close an audit
        /// </summary>
        Audit_Close = 244,
        /// <summary>
        /// Authorization to re-open an audit
        /// </summary>
        Audit_Reopen = 245,
        /// <summary>
        /// Authorization to report the acceptance of an audit to the audited supplier
        /// </summary>
        Audit_ReportAcceptance = 246,
        /// <summary>
        /// Authorization to create a note in an audit
        /// </summary>
        Audit_CreateNote = 247,
        /// <summary>
        /// Authorization to edit a note in an audit
        /// </summary>
        Audit_Note_Edit = 248,
        /// <summary>
        /// Authorization to delete a note in an audit
        /// </summary>
        Audit_Note_Delete = 249,
        /// <summary>
        /// Authorization to edit or delete attachments to an audit
        /// </summary>
        Audit_EditAttachments = 250,
        /// <summary>
        /// Authorization to edit additional fields in an audit
        /// </summary>
        Audit_EditAdditionalFields = 251,
        /// <summary>
        /// Authorization to edit key fields in an audit
        /// </summary>
        Audit_EditKeyField = 252,
        /// <summary>
        /// Authorization to create a new audit checklist from scratch
        /// </summary>
        Audit_ChecklistCreate = 253,
        /// <summary>
        /// Authorization to create a new audit checklist from a checklist template
        /// </summary>
        Audit_ChecklistFromTemplate = 254,
        /// <summary>
        /// Authorization to edit questions in an audit checklist
        /// </summary>
        Audit_EditChecklist = 255,
        /// <summary>
        /// Authorization to view an audit checklist
        /// </summary>
        Audit_ReadChecklist = 256,
        /// <summary>
        /// Authorization to respond to an audit checklist
        /// </summary>
        Audit_RespondChecklist = 257,
        /// <summary>
        /// Authorization to confirm the schedule of an audit
        /// </summary>
        Audit_ConfirmSchedule = 258,
        /// <summary>
        /// Authorization to re-scheudle an audit
        /// </summary>
        Audit_Reschedule = 259,
        /// <summary>
        /// Authorization to delete a checklist
        /// </summary>
        Audit_ChecklistDelete = 260,

        
        /// <summary>
        /// Authorization to Create a Document via the New Document File menu option
        /// </summary>
        CreateDocumentViaNew = 301,
        /// <summary>
        /// Authorization to create a Document via the Document Wizard
        /// </summary>
        CreateDocumentViaWizard = 302,
        /// <summary>
        /// Authorization to read, use and search the document library (basic read permission )
        /// </summary>
        DocumentModuleAccess = 303,
        /// <summary>
        /// Authorization to edit the Approval templates
        /// </summary>
        ManageApprovalTemplates = 304,
        /// <summary>
        /// Authorization to edit the copy holder templates
        /// </summary>
        ManageCopyHolderTemplates = 305,
        /// <summary>
        /// Authorization to edit the Process Category Setup
        /// </summary>
        DocumentModuleAdminister = 306,
        /// <summary>
        /// Authorization to Print document data
        /// </summary>
        PrintDocumentData = 307,
        /// <summary>
        /// Authorization to access FDA Functions
        /// </summary>
        DocumentFDAAccess = 308,
        /// <summary>
        /// Authorization to Design Reports from a document window
        /// </summary>
        DesignDocumentReports = 309,

        /// <summary>
        /// Authorization to view a document from the listing
        /// </summary>
        Document_View = 321,
        /// <summary>
        /// Authorization to read a document (basic editing access )
        /// </summary>
        Document_Read = 322,
        /// <summary>
        /// Authorization to acknowledge a receipt of distribution to a document
        /// </summary>
        Document_Acknowledge = 323,
        /// <summary>
        /// Authorization to distribute a document to a copy holder
        /// </summary>
        Document_Distribute = 324,
        /// <summary>
        /// Authorization to make a document Active if it isn't in a submitted state and the review method is simply a change of status
        /// </summary>
        Document_ActivateDraft = 325,
        /// <summary>
        /// Authorization to Deactivate an active draft
        /// </summary>
        Document_Deactivate = 326,
        /// <summary>
        /// Authorization to reinstate an approved draft that has recently been suspended or obsoleted
        /// </summary>
        Document_Reinstate = 327,
        /// <summary>
        /// Authorization to add a change request to an active document
        /// </summary>
        Document_AddChangeRequest = 328,
        /// <summary>
        /// Authorization to edit an existing change request
        /// </summary>
        Document_ChangeRequest_Edit = 329,
        /// <summary>
        /// Authorization to delete an existing change request
        /// </summary>
        Document_ChangeRequest_Delete = 330,
        /// <summary>
        /// Authorization to review a document
        /// </summary>
        Document_Review = 331,
        /// <summary>
        /// Authorization to add a note to a document
        /// </summary>
        Document_CreateNote = 332,
        /// <summary>
        /// Authorization to edit notes in a document
        /// </summary>
        Document_Note_Edit = 333,
        /// <summary>
        /// Authorization to delete notes in a document
        /// </summary>
        Document_Note_Delete = 334,
        /// <summary>
        /// Authorization to add, edit and delete attachments from a document
        /// </summary>
        Document_EditAttachment = 335,
        /// <summary>
        /// Authorization to edit the key fields in a document
        /// </summary>
        Document_Edit = 336,
        /// <summary>
        /// Authorization to edit the additional fields in a document
        /// </summary>
        Document_EditAdditionalFields = 337,
        /// <summary>
        /// Authorization to delete a document
        /// </summary>
        Document_Delete = 338,
        /// <summary>
        /// Authorization to Respond immediately to an approval request
        /// </summary>
        Document_Respond = 339,
        /// <summary>
        /// Authorization to Revise a document
        /// </summary>
        Document_Revise = 340,
        /// <summary>
        /// Authorization to submit a document for approval (in a draft state)
        /// </summary>
        Document_Submit = 341,
        /// <summary>
        /// Authorization to check out and cancel check out of a document
        /// </summary>
        Document_CheckInOut = 342,
        /// <summary>
        /// Authorization to edit related items in a document
        /// </summary>
        Document_EditRelated = 343,
        /// <summary>
        /// Authorization to edit linked department in a document
        /// </summary>
        Document_EditDepartments = 344,
        /// <summary>
        /// Authorization to edit linked standards in a document
        /// </summary>
        Document_EditStandards = 345,
        /// <summary>
        /// Authorization to edit linked processes in a document
        /// </summary>
        Document_EditProcesses = 346,
        /// <summary>
        /// Authorization to Respond immediately to a change request
        /// </summary>
        Document_ChangeRequest_Respond = 347,
        /// <summary>
        /// Authorization to edit the Key (buzzword controlled ) fields in a document
        /// </summary>
        Document_EditKeyFields = 348,
        /// <summary>
        /// Authorization to declare the approval of a document, even if the control methods hasn't been performed by everybody
        /// </summary>
        Document_IgnoreOutstandingApprovers = 349,
        /// <summary>
        /// Authorization to respond immediately to document approval requests
        /// </summary>
        Document_RespondToMyApproval = 350,
        /// <summary>
        /// Authorization to acknowldge receipt of documents from the Work Flow Center
        /// </summary>
        Document_AcknowledgeMyReceipt = 351,
        /// <summary>
        /// Authorization to create draft documents from the new file menu
        /// </summary>
        CreateDraftDocumentViaNew = 352,
        /// <summary>
        /// Authorization to revise a document as a draft
        /// </summary>
        Document_ReviseToDraft = 353,
        /// <summary>
        /// Authorization to Activate a draft without approval
        /// </summary>
        Document_ActivateDraftWithoutApproval = 354,
        /// <summary>
        /// Authorization to edit the selected approvers in a document
        /// </summary>
        Document_EditApprovers = 355,
        /// <summary>
        /// Authorization to start a draft as approved
        /// </summary>
        Document_StartDraftApproved = 356,
        /// <summary>
        /// Authorization to create an action in a document
        /// </summary>
        Document_CreateAction = 357,
        /// <summary>
        /// Authorization to edit an action in a document
        /// </summary>
        Document_Action_Edit = 358,
        /// <summary>
        /// Authorization to delete an action in a document
        /// </summary>
        Document_Action_Delete = 359,
        /// <summary>
        /// Authorization to complete an action in a document
        /// </summary>
        Document_Action_Complete = 360,
        /// <summary>
        /// Authorization to re-open a document action
        /// </summary>
        Document_Action_Reopen = 361,
        /// <summary>
        /// Authorization to ignore in complete actions. Set approvel complete rgardless
        /// </summary>
        Document_IgnoreIncompleteActions = 362,
        /// <summary>
        /// Authorization to save a converted attachment to disk or send via email
        /// </summary>
        Document_AttachmentSaveSend = 364,
        /// <summary>
        /// Authorization to copy text out of a document from conversion
        /// </summary>
        Document_AttachmentCopyText = 365,
        /// <summary>
        /// Authorization to print an attachment
        /// </summary>
        Document_AttachmentPrint = 366,
        /// <summary>
        /// Authorization to edit a review action
        /// </summary>
        Document_ReviewAction_Edit = 367,
        /// <summary>
        /// Authorization to delete a review action
        /// </summary>
        Document_ReviewAction_Delete = 368,
        /// <summary>
        /// Authorization to complete a review action
        /// </summary>
        Document_ReviewAction_Complete = 369,
        /// <summary>
        /// Authorization to complete my own review actions from the work load center
        /// </summary>
        Document_ReviewAction_CompleteMyAction = 370,

        
        /// <summary>
        /// Authorization to read, use and search the customer module ( basic read permission )
        /// </summary>
        CustomerModule_Access = 401,
        /// <summary>
        /// Authorization to edit the General Setup of the Customer Module
        /// </summary>
        CustomerModule_Administer = 402,
        /// <summary>
        /// Authorization to create a new customer
        /// </summary>
        CreateCustomer = 403,
        /// <summary>
        /// Authorization to print customer data
        /// </summary>
        PrintCustomerData = 404,
        /// <summary>
        /// Authorization to access FDA functions of customer module
        /// </summary>
        Customer_FDAAccess = 405,

        /// <summary>
        /// Authorization to read a customer
        /// </summary>
        Customer_Read = 420,
        /// <summary>
        /// Authorization to create a note in a customer
        /// </summary>
        Customer_CreateNote = 421,
        /// <summary>
        /// Authorization to delete a note in a customer
        /// </summary>
        Customer_Note_Delete = 422,
        /// <summary>
        /// Authorization to edit a note in a customer
        /// </summary>
        Customer_Note_Edit = 423,
        /// <summary>
        /// Authorization to edit customer attachments
        /// </summary>
        Customer_EditAttachment = 424,
        /// <summary>
        /// Authorization to edit the basic details of a customer
        /// </summary>
        Customer_Edit = 425,
        /// <summary>
        /// Authorization to edit customer actions
        /// </summary>
        Customer_EditAction = 426,
        /// <summary>
        /// Authorization to delete a customer
        /// </summary>
        Customer_Delete = 427,
        /// <summary>
        /// Authorization to edit customer additional fields
        /// </summary>
        Customer_EditAdditionalFields = 428,
        /// <summary>
        /// Authorization to raise an incident with a supplier as the customer
        /// </summary>
        Customer_Raise_Incident = 429,
        /// <summary>
        /// Authorization to delete incidents with a customer
        /// </summary>
        Customer_Delete_Incident = 430,
        /// <summary>
        /// Authorization to design reports from the customer module
        /// </summary>
        Customer_DesignReports = 431,
        /// <summary>
        /// Authorization to read incidents associated with a customer but without access to the incident module.
        /// </summary>
        Customer_Incident_Read = 432,
        
        /// <summary>
        /// Authorization to Edit and Administer the People Module
        /// </summary>
        PeopleModule_Administer = 451,
        /// <summary>
        /// Authorization to access FDA functions of the People Module
        /// </summary>
        Person_FDAAccess = 452,
        /// <summary>
        /// Authorization to create a new person
        /// </summary>
        CreatePerson = 453,
        /// <summary>
        /// Authorization to print people data
        /// </summary>
        PrintPeopleData = 454,
        /// <summary>
        /// Authorization to manage Reference Groups in the People Module
        /// </summary>
        ManageReferenceGroups = 455,
        /// <summary>
        /// Authorization to read, search the people module
        /// </summary>
        PeopleModule_Access = 456,
        /// <summary>
        /// Authorization to Design Reports from a person window
        /// </summary>
        DesignPersonReports = 457,
        /// <summary>
        /// Authorization to seed a person with learning
        /// </summary>
        PersonCreateLET = 458,
        /// <summary>
        /// Authorization to setup, link Job Roles and Competencies.
        /// </summary>
        ManageJobRolesCompetencies = 459,

        /// <summary>
        /// Authorization to read a person
        /// </summary>
        Person_Read = 471,
        /// <summary>
        /// Authorization to delete a person
        /// </summary>
        Person_Delete = 472,
        /// <summary>
        /// Authorization to create a note in a person
        /// </summary>
        Person_CreateNote = 473,
        /// <summary>
        /// Authorization to delete a note in a person
        /// </summary>
        Person_Note_Delete = 474,
        /// <summary>
        /// Authorization to edit a note in a person
        /// </summary>
        Person_Note_Edit = 475,
        /// <summary>
        /// Authorization to edit, delete and add attachments in a person
        /// </summary>
        Person_EditAttachments = 476,
        /// <summary>
        /// Authorization to edit the reports to field in a person
        /// </summary>
        Person_EditReportsTo = 477,
        /// <summary>
        /// Authorization to view personal information on a person
        /// </summary>
        Person_ViewPersonal = 478,
        /// <summary>
        /// Authorization to edit the basic information of a person
        /// </summary>
        Person_Edit = 479,
        /// <summary>
        /// Authorization to edit the additional fields in a person
        /// </summary>
        Person_EditAdditionalFields = 480,
        /// <summary>
        /// Authorization to add learning events to a person
        /// </summary>
        Person_AddLearningEvent = 481,
        /// <summary>
        /// Authorization to edit the training history
        /// </summary>
        Person_LearningEvent_Edit = 482,
        /// <summary>
        /// Authorization to delete learning events
        /// </summary>
        Person_LearningEvent_Delete = 483,
        /// <summary>
        /// Authorization to add competencies to a person
        /// </summary>
        Person_AddCompetency = 485,
        /// <summary>
        /// Authorization to edit competencies for a person
        /// </summary>
        Person_Competency_Edit = 486,
        /// <summary>
        /// Authorization to delete competencies for a person
        /// </summary>
        Person_Competency_Delete = 487,
        /// <summary>
        /// Authorization to add a new review
        /// </summary>
        Person_AddReview = 488,
        /// <summary>
        /// Authorization to edit reviews
        /// </summary>
        Person_Review_Edit = 489,
        /// <summary>
        /// Authorization to delete reviews
        /// </summary>
        Person_Review_Delete = 490,
        /// <summary>
        /// Authorization to edit a the job roles
        /// </summary>
        Person_EditJobRoles = 491,
        /// <summary>
        /// Authorization to view the review history
        /// </summary>
        Person_ViewReviewHistory = 492,

        /// <summary>
        /// Authorization to view the performance traininig for a person
        /// </summary>
        Person_Training_Read = 493,

        /// <summary>
        /// This is the last value in the people block, which runs 451-494, while suppliers start at
        /// 501. Numbers 495-500 are the only room left for new person permissions before the
        /// supplier range.
        /// </summary>
        Person_Training_Create = 494,

        /// <summary>
        /// Authorization to create new suppliers
        /// </summary>
        CreateSupplier = 501,
        /// <summary>
        /// Authorization to General Setup of the Supplier Module
        /// </summary>
        SupplierModule_Administer = 502,
        /// <summary>
        /// Authorization to read, use and search the supplier module ( basic read permission )
        /// </summary>
        SupplierModule_Access = 503,
        /// <summary>
        /// Authorization to access FDA supplier related functions
        /// </summary>
        Supplier_FDAAccess = 504,
        /// <summary>
        /// Authorization to print supplier data
        /// </summary>
        PrintSupplierData = 505,

        /// <summary>
        /// Authorization to read a supplier
        /// </summary>
        Supplier_Read = 520,
        /// <summary>
        /// Authorization to create a note in a supplier
        /// </summary>
        Supplier_Create_Note = 521,
        /// <summary>
        /// Authorization to delete a note in a supplier
        /// </summary>
        Supplier_Note_Delete = 522,
        /// <summary>
        /// Authorization to edit a note in a supplier
        /// </summary>
        Supplier_Note_Edit = 523,
        /// <summary>
        /// Authorization to edit attachments in a supplier
        /// </summary>
        Supplier_Edit_Attachment = 524,
        /// <summary>
        /// Authorization to edit user defined fields in a supplier
        /// </summary>
        Supplier_Edit_User_Defined = 525,
        /// <summary>
        /// Authorization to edit the basic information about a supplier
        /// </summary>
        Supplier_Edit = 527,
        /// <summary>
        /// Authorization to delete a supplier
        /// </summary>
        Supplier_Delete = 528,
        /// <summary>
        /// Authorization to edit company information in a supplier
        /// </summary>
        Supplier_Edit_Company_Information = 529,
        /// <summary>
        /// Authorization to raise an incident with a supplier
        /// </summary>
        Supplier_Raise_Incident = 530,
        /// <summary>
        /// Authorization to delete an incident with a supplier
        /// </summary>
        Supplier_Delete_Incident = 531,
        /// <summary>
        /// Authorization to design reports from a supplier
        /// </summary>
        Supplier_DesignReports = 532,
        /// <summary>
        /// Authorization to read an incident in a supplier but the user doesn't have access to the incident module
        /// </summary>
        Supplier_Incident_Read = 533,

        /// <summary>
        /// Authorization to access the Administration Module
        /// </summary>
        AdministerAdminModule = 601,

        /// <summary>
        /// Authorization to access the Analysis Wizard
        /// </summary>
        AnalysisModule_Access = 701,
        
        /// <summary>
        /// Authorization to access and read the workload center
        /// </summary>
        WorkloadModule_Access = 801,
        /// <summary>
        /// Authorization to administer other people's actions in the workload center
        /// </summary>
        WorkloadModule_AccessAdvanced = 802,
        /// <summary>
        /// Authorization to reassign ownership of an item
        /// </summary>
        Ownership_Reassign = 803,

        /// <summary>
        /// Authorization to cutomise the dashboard
        /// </summary>
        Launchpad_Customise = 901,
        /// <summary>
        /// Authorization to deputise on launchpad
        /// </summary>
        LaunchPad_Deputise = 902,
        /// <summary>
        /// Authorization to change other user's passwords from the launchpad
        /// </summary>
        LaunchPad_PasswordChange = 903,
        /// <summary>
        /// Authorization to access the Risk Schedule Module through The LaunchPad
        /// </summary>
        Launchpad_Access_Risk_Link = 904,
        /// <summary>
        /// Authorization to access the Academy Module through the LaunchPad
        /// </summary>
        Launchpad_Access_Academy_Link = 905,
        /// <summary>
        /// Authorization to access the Performance Module through the LaunchPad
        /// </summary>
        Launchpad_Access_Performance_Link = 906,

        /// <summary>
        /// Authorization to quickly Add people via the quick add link in edit dialogs and elsewhere
        /// </summary>
        Person_QuickAdd = 1001,
        /// <summary>
        /// Authorization to quickly Add Virtual Search Categories via the quick add link (People module and Other Search Module)
        /// </summary>
        VirtualSearchCategory_QuickAdd = 1002,
        /// <summary>
        /// Authorization to quickly Add departments via the quick add link
        /// </summary>
        Department_QuickAdd = 1003,
        /// <summary>
        /// Authorization to quickly Add Suppliers via the quick add link (supplier module and Other Name module)
        /// </summary>
        Supplier_QuickAdd = 1004,
        /// <summary>
        /// Authorization to quickly Add Customers via the quick add link (Customer Module and other name module)
        /// </summary>
        Customer_QuickAdd = 1005,
        /// <summary>
        /// Authorization to quickly add Area of Standards
        /// </summary>
        AreaOfStandard_QuickAdd = 1006,
        /// <summary>
        /// Authorization to quickly add Processes
        /// </summary>
        Process_QuickAdd = 1007,
        /// <summary>
        /// Authorization to quickly add Products / Services
        /// </summary>
        ProductService_QuickAdd = 1008,
        /// <summary>
        /// Authorization to quickly add Locations  (Previously Other Scope Items)
        /// </summary>
        OtherScopeItem_QuickAdd = 1009,
        /// <summary>
        /// Authorization to quickly add Document Types
        /// </summary>
        DocumentType_QuickAdd = 1010,
        /// <summary>
        /// Authorization to quickly add Document Change Request Severities
        /// </summary>
        DocumentChangeRequestSeverity_QuickAdd = 1011,
        /// <summary>
        /// Authorization to quickly add Document Change Required buzzwords
        /// </summary>
        DocumentChangeRequired_QuickAdd = 1012,
        /// <summary>
        /// Authorization to quickly add Document User Defined Fields 1
        /// </summary>
        DocumentUserDefined1_QuickAdd = 1013,
        /// <summary>
        /// Authorization to quickly add Document User Defined Fields 2
        /// </summary>
        DocumentUserDefined2_QuickAdd = 1014,
        /// <summary>
        /// Authorization to quickly add Document User Defined Fields 3
        /// </summary>
        DocumentUserDefined3_QuickAdd = 1015,
        /// <summary>
        /// Authorization to quickly add Document User Defined Fields 4
        /// </summary>
        DocumentUserDefined4_QuickAdd = 1016,
        /// <summary>
        /// Authorization to quickly add User Defined Field 5 for documents
        /// </summary>
        DocumentUserDefined5_QuickAdd = 1017,
        /// <summary>
        /// Authorization to quickly add Audit Calendars
        /// </summary>
        AuditCalendar_QuickAdd = 1018,
        /// <summary>
        /// Authorization to quickly add Audit User Defined Fields 1
        /// </summary>
        AuditUserDefined1_QuickAdd = 1019,
        /// <summary>
        /// Authorization to quickly add Audit User Defined Fields 2
        /// </summary>
        AuditUserDefined2_QuickAdd = 1020,
        /// <summary>
        /// Authorization to quickly add Person Titles
        /// </summary>
        PersonTitle_QuickAdd = 1021,
        /// <summary>
        /// Authorization to quickly add Person User Defined 1
        /// </summary>
        PersonUserDefined1_QuickAdd = 1022,
        /// <summary>
        /// Authorization to quickly add Person User Defined 2
        /// </summary>
        PersonUserDefined2_QuickAdd = 1023,
        /// <summary>
        /// Authorization to quickly add Incident Severities
        /// </summary>
        IncidentSeverity_QuickAdd = 1024,
        /// <summary>
        /// Authorization to quickly add Incident Sources
        /// </summary>
        IncidentSource_QuickAdd = 1025,
        /// <summary>
        /// Authorization to quickly add Incident Statuses
        /// </summary>
        IncidentStatus_QuickAdd = 1026,
        /// <summary>
        /// Authorization to quickly add Incident Fault Categories
        /// </summary>
        IncidentFaultCategory_QuickAdd = 1027,
        /// <summary>
        /// Authorization to quickly add Incident Root Causes
        /// </summary>
        IncidentRootCause_QuickAdd = 1028,
        /// <summary>
        /// Authorization to quickly add Incident resolutions
        /// </summary>
        IncidentResolution_QuickAdd = 1029,
        /// <summary>
        /// Authorization to quickly add Incident Stage Types
        /// </summary>
        IncidentStageTypes_QuickAdd = 1030,
        /// <summary>
        /// Authorization to quickly add Incident Batch Work Order Numbers
        /// </summary>
        IncidentBatchWorkOrderNo_QuickAdd = 1031,
        /// <summary>
        /// Authorization to quickly add Incident Customer References
        /// </summary>
        IncidentBatchCustomerRef_QuickAdd = 1032,
        /// <summary>
        /// Authorization to quickly add Incident User Defined Field 1
        /// </summary>
        IncidentUserDefined1_QuickAdd = 1033,
        /// <summary>
        /// Authorization to quickly add Incident User Defined Field 2
        /// </summary>
        IncidentUserDefined2_QuickAdd = 1034,
        /// <summary>
        /// Authorization to quickly add Incident Currencies
        /// </summary>
        IncidentCurrency_QuickAdd = 1035,
        /// <summary>
        /// Authorization to quickly add Supplier Categories
        /// </summary>
        SupplierCategory_QuickAdd = 1036,
        /// <summary>
        /// Authorization to quickly add Supplier Approval Statuses
        /// </summary>
        SupplierApprovalStatus_QuickAdd = 1037,
        /// <summary>
        /// Authorization to quickly add Supplier Approval Bases
        /// </summary>
        SupplierApprovalBasis_QuickAdd = 1038,
        /// <summary>
        /// Authorization to quickly add Supplier Certificate Assessment Bodies
        /// </summary>
        SupplierCertificateAssessmentBody_QuickAdd = 1039,
        /// <summary>
        /// Authorization to quickly add Supplier Certificate Types
        /// </summary>
        SupplierCertificateType_QuickAdd = 1040,
        /// <summary>
        /// Authorization to quickly add Supplier User Defined Field 1
        /// </summary>
        SupplierUserDefined1_QuickAdd = 1041,
        /// <summary>
        /// Authorization to quickly add Supplier User Defined Field 2
        /// </summary>
        SupplierUserDefined2_QuickAdd = 1042,
        /// <summary>
        /// Authorization to quickly add Supplier User Defined Field 8
        /// </summary>
        SupplierUserDefined8_QuickAdd = 1043,
        /// <summary>
        /// Authorization to quickly add Supplier User Defined Field 9
        /// </summary>
        SupplierUserDefined9_QuickAdd = 1044,
        /// <summary>
        /// Authorization to quickly add Customer User Defined Field 1
        /// </summary>
        CustomerUserDefined1_QuickAdd = 1045,
        /// <summary>
        /// Authorization to quickly add Customer User Defined Field 2
        /// </summary>
        CustomerUserDefined2_QuickAdd = 1046,
        /// <summary>
        /// Authorization to quickly add Customer User Defined Field 3
        /// </summary>
        CustomerUserDefined3_QuickAdd = 1047,
        /// <summary>
        /// Authorization to quickly add Customer User Defined Field 4
        /// </summary>
        CustomerUserDefined4_QuickAdd = 1048,
        /// <summary>
        /// Authorization to quickly add Customer Defined Field 5
        /// </summary>
        CustomerUserDefined5_QuickAdd = 1049,
        /// <summary>
        /// Authorization to quickly add Countries
        /// </summary>
        Country_QuickAdd = 1050,
        /// <summary>
        /// Authorization to quickly add Training Competency Levels
        /// </summary>
        TrainingCompetencyLevel_QuickAdd = 1051,
        /// <summary>
        /// Authorization to quickly add Training Competency Statuses
        /// </summary>
        TrainingCompetencyStatus_QuickAdd = 1052,
        /// <summary>
        /// Authorization to quickly add People User Defined Field 5
        /// </summary>
        PersonUserDefined5_QuickAdd = 1053,
        /// <summary>
        /// Authorization to quickly add People User Defined Field 6
        /// </summary>
        PersonUserDefined6_QuickAdd = 1054,
        /// <summary>
        /// Authorization to quickly add People Review Types
        /// </summary>
        PersonReviewType_QuickAdd = 1055,
        /// <summary>
        /// Authorization to quickly add Locations
        /// </summary>
        Location_QuickAdd = 1056,

        /// <summary>
        /// Authorization to access the equipment module
        /// </summary>
        EquipmentModule_Access = 2001,

        /// <summary>
        /// Authorization to add equipment activities
        /// </summary>
        Equipment_Activities_Add = 2002,

        /// <summary>
        /// Authorization to delete equipment activities
        /// </summary>
        Equipment_Activities_Delete = 2003,

        /// <summary>
        /// Authorization to edit equipment activities
        /// </summary>
        Equipment_Activities_Edit = 2004,

        /// <summary>
        /// Authorization to add Equipment Activity Definitions
        /// </summary>
        Equipment_ActivityDefinitions_Add = 2005,

        /// <summary>
        /// Authorization to edit an activity definition
        /// </summary>
        Equipment_ActivityDefinitions_Edit = 2006,

        /// <summary>
        /// Authorization to delete Equipment Activity definitions
        /// </summary>
        Equipment_ActivityDefinitions_Delete = 2007,

        /// <summary>
        /// The equipment block continues contiguously from 2001 to 2034. New equipment permissions
        /// fit between 2035 and 2100, since the training block starts at 2101.
        /// </summary>
        Equipment_Create = 2008,
        Equipment_CreateNote = 2009,
        Equipment_Delete = 2010,
        DesignEquipmentReports = 2011,
        Equipment_Edit = 2012,
        Equipment_EditAttachment = 2013,
        Equipment_Incident_Delete = 2014,
        Equipment_Incident_Read = 2015,
        Equipment_Note_Delete = 2016,
        Equipment_Note_Edit = 2017,
        PrintEquipmentData = 2018,
        Equipment_RaiseIncident = 2019,
        Equipment_Read = 2020,
        /// <summary>
        /// Equipment quick-add permissions live in the 2001 block, not with the general quick-add
        /// codes 1001-1056. A search over the 1000 range alone will miss them.
        /// </summary>
        Equipment_Type_QuickAdd = 2021,
        Equipment_Location_QuickAdd = 2022,
        Equipment_Manufacturer_QuickAdd = 2023,
        Equipment_UnavailableReason_QuickAdd = 2024,
        Equipment_ActivityType_QuickAdd = 2025,
        Equipment_Activity_StandardItem_QuickAdd = 2026,
        Equipment_Activity_Outcome_QuickAdd = 2027,
        Equipment_Procedure_Launch = 2028,
        Equipment_EditAdditionalFields = 2029,
        /// <summary>
        /// These three note permissions belong to activity definitions and are distinct from
        /// Equipment_CreateNote, Equipment_Note_Edit and Equipment_Note_Delete at 2009, 2016 and
        /// 2017.
        /// </summary>
        Equipment_ActivityDefinitions_Activity_AddNote = 2030,
        Equipment_ActivityDefinitions_Activity_Note_Delete = 2031,
        Equipment_ActivityDefinitions_Activity_Note_Edit = 2032,
        Equipment_EditKeyFields = 2033,
        /// <summary>
        /// This is the highest equipment value. Keep new values below 2101 so they do not collide
        /// with training codes.
        /// </summary>
        Equipment_ActivityType_Activity_Result_QuickAdd = 2034,

        /// <summary>
        /// Authorization to read, search and use the training module
        /// </summary>
        TrainingModule_Access = 2101,
        /// <summary>
        /// Authorization to read a learning event
        /// </summary>
        Training_LearningEvent_Read = 2102,
        /// <summary>
        /// Authorization to edit a learning event in the training module
        /// </summary>
        Training_LearningEvent_Edit = 2103,
        /// <summary>
        /// Authorization to create new learning events
        /// </summary>
        Training_LearningEvent_Create = 2104,
        /// <summary>
        /// Authorization to edit and manage learning event templates
        /// </summary>
        Training_LearningEventTemplates_Manage = 2105,
        /// <summary>
        /// Authorization to add attendees in a learning event
        /// </summary>
        Training_LearningEvent_AddAttendees = 2106,
        /// <summary>
        /// Authorization to delete attendees from a learning event
        /// </summary>
        Training_LearningEvent_Attendees_Delete = 2107,
            /// <summary>
            /// Authorization to edit learing event attachments
            /// </summary>
        Training_LearningEventAttachment_Edit = 2110,
        /// <summary>
        /// Authorization to create notes in a learning event.
        /// </summary>
        Training_LearningEvent_CreateNote = 2111,
        /// <summary>
        /// authorization to edit notes in a learning event
        /// </summary>
        Training_LearningEvent_Note_Edit = 2112,
        /// <summary>
        /// 2113 and 2114 are consecutive, but 2115 is unused before Training_DesignReports at 2116.
        /// Likewise 2108-2109 and 2120-2121 are gaps in the training block.
        /// </summary>
        Training_LearningEvent_Note_Delete = 2113,
        /// <summary>
        /// The training print permission sits inside the learning event numbering rather than
        /// beside other modules' print codes such as PrintIncidentData (106).
        /// </summary>
        Training_LearningEvent_Print = 2114,
        /// <summary>
        /// Authorization to design reports for training events
        /// </summary>
        Training_DesignReports = 2116,
        /// <summary>
        /// Authorization to edit a learning event attendee
        /// </summary>
        Training_LearningEvent_Attendee_Edit = 2117,
        /// <summary>
        /// Authorization to Quickadd training event user defined 5
        /// </summary>
        Training_UserDefined5_QuickAdd = 2118,
        /// <summary>
        /// Authorization to Quickadd training event user defined 6
        /// </summary>
        Training_UserDefined6_QuickAdd = 2119,
        /// <summary>
        /// Authorization to delete a learning event
        /// </summary>
        Training_LearningEvent_Delete = 2122,
        /// <summary>
        /// Authorization to reqest event evaluations
        /// </summary>
        Training_LearningEvent_RequestEvaluations = 2123,
        /// <summary>
        /// Authorization to quick add training event category
        /// </summary>
        Training_Category_QuickAdd = 2124,
        /// <summary>
        /// Authorization to quick add training event location
        /// </summary>
        Training_Location_QuickAdd = 2125,
        /// <summary>
        /// 2126-2128 continue after the 2122-2125 run. 2120 and 2121 are still unused, so the
        /// training block is not contiguous.
        /// </summary>
        Training_LearningEvent_EditAdditional = 2126,
        /// <summary>
        /// This is a separate value from Training_LearningEvent_Complete (2128), so granting one
        /// does not grant the other.
        /// </summary>
        Training_LearningEvent_CompleteMyEval = 2127,
        Training_LearningEvent_Complete = 2128,

        /// <summary>
        /// Authorization to access the occurrence analysis module
        /// </summary>
        OccurrenceAnalysis_Access = 3001,

        /// <summary>
        /// Occurrence (read / access) authorization
        /// </summary>
        Occurrence_Access = 4001,
        /// <summary>
        /// The occurrence block runs 4001-4020 with no gaps. Its first member, Occurrence_Access
        /// (4001), is the module access code and the rest act on individual occurrences.
        /// </summary>
        Occurrence_Read = 4002,
        Occurrence_Create = 4003,
        Occurrence_Edit = 4004,
        Occurrence_Delete = 4005,
        Occurrence_Accept = 4006,
        /// <summary>
        /// Confidential viewing (4007) and confidential editing (5050) are separate codes in
        /// different blocks, so each must be assigned on its own.
        /// </summary>
        Occurrence_Confidential_View = 4007,

        /// <summary>
        /// Authorization to add key fields to dynamic field Place, Customer and Tyoe
        /// </summary>
        Occurrence_DynamicFields_QuickAdd = 4008,
        /// <summary>
        /// Occurrence report design, office use, key fields and print follow straight on from 4008.
        /// New occurrence codes go after 4020, below the 5001 block.
        /// </summary>
        Occurrence_DesignReports = 4009,
        Occurrence_OfficeUse_Edit = 4010,
        Occurrence_Edit_Key_Fields = 4011,
        Occurrence_Print = 4012,
        Occurrence_Report_Type_QuickAdd = 4013,
        Occurrence_Note_Create = 4014,
        Occurrence_Note_Edit = 4015,
        Occurrence_Note_Delete = 4016,
        Occurrence_Attachment_Edit = 4017,
        /// <summary>
        /// Occurrence_Edit_New (4018) is a different value from Occurrence_Edit (4004).
        /// </summary>
        Occurrence_Edit_New = 4018,
        Occurrence_Reject = 4019,
        /// <summary>
        /// This is the highest occurrence value. The next block starts at OccurrenceIncident_Access
        /// (5001).
        /// </summary>
        Occurrence_Close = 4020,
        /// <summary>
        /// Authorization to access the occurrence Incident module
        /// </summary>
        OccurrenceIncident_Access = 5001,
        
        /// <summary>
        /// Authorization to quick add occurrence incident priorities
        /// </summary>
        OccurrenceIncident_Priority_QuickAdd = 5002,

        /// <summary>
        /// Authorisation to create and manage occurrence incident risk assessment templates
        /// </summary>
        Risk_Assessment_Templates_Manage = 5003,

        /// <summary>
        /// Authorization to create and manage occurrence incident templates
        /// </summary>
        OccurrenceIncident_Templates_Manage = 5004,
        /// <summary>
        /// The occurrence incident block continues contiguously from 5001 to 5054. Code 5047 inside
        /// it belongs to Manage_Operational_Data, which does not carry the OccurrenceIncident
        /// prefix.
        /// </summary>
        OccurrenceIncident_Print = 5005,
        OccurrenceIncident_Read = 5006,
        OccurrenceIncident_DesignReports = 5007,
        OccurrenceIncident_Edit = 5008,
        OccurrenceIncident_Delete = 5009,
        OccurrenceIncident_ReopenIncident = 5010,
        OccurrenceIncident_Complete = 5011,
        OccurrenceIncident_Stage_Action_Delete = 5012,
        OccurrenceIncident_Stage_Action_Complete = 5013,
        OccurrenceIncident_Stage_Action_EditTargetDate = 5014,
        OccurrenceIncident_Stage_Action_Edit = 5015,
        OccurrenceIncident_Stage_AddAction = 5016,
        OccurrenceIncident_NonConformance_Create = 5017,
        /// <summary>
        /// The member name is spelled "NonCoformance", unlike its neighbours. It is used exactly as
        /// written, and any name-based lookup must match this spelling.
        /// </summary>
        OccurrenceIncident_NonCoformance_Read = 5018,
        OccurrenceIncident_Stage_Edit_Attachments = 5019,
        OccurrenceIncident_Stage_Delete = 5020,
        OccurrenceIncident_Stage_Reopen = 5021,
        OccurrenceIncident_Stage_Complete = 5022,
        /// <summary>
        /// Stage, action, team member and observation codes are interleaved here, not grouped by
        /// sub-item. Find a code by its value, not by its neighbours.
        /// </summary>
        OccurrenceIncident_Stage_EditTargetDate = 5023, 
        OccurrenceIncident_AddStage = 5024,
        OccurrenceIncident_Stage_TeamMemberDelete = 5025,
        OccurrenceIncident_Stage_TeamMemberEdit = 5026,
        OccurrenceIncident_Stage_AddTeamMember = 5027,
        OccurrenceIncident_Stage_ObservationDelete = 5028,
        OccurrenceIncident_Stage_ObservationEdit = 5029,
        OccurrenceIncident_Note_Delete = 5030,
        OccurrenceIncident_Attachments_Edit = 5031,
        OccurrenceIncident_EditCosts = 5032,
        OccurrenceIncident_Note_Edit = 5033,
        OccurrenceIncident_CreateNote = 5034,
        OccurrenceIncident_Status_QuickAdd = 5035,
        OccurrenceIncident_StageTypes_QuickAdd = 5036,
        OccurrenceIncident_Edit_Keyfields = 5037,
        /// <summary>
        /// Create (5038) comes well after the other occurrence incident codes, so the numbers do
        /// not reflect the order in which permissions are checked.
        /// </summary>
        OccurrenceIncident_Create = 5038,
        OccurrenceIncident_Add_Classification = 5039,
        OccurrenceIncident_Classification_Delete = 5040,
        OccurrenceIncident_Add_RiskAssessment = 5041,
        OccurrenceIncident_RiskAssessment_Edit = 5042,
        OccurrenceIncident_RiskAssessment_Delete = 5043,
        OccurrenceIncident_DynamicFields_QuickAdd = 5044,
        OccurrenceIncident_Stage_Edit = 5045,
        /// <summary>
        /// Reaction time editing ends the first run. Manage_Operational_Data takes 5047 before the
        /// block resumes at 5048.
        /// </summary>
        OccurrenceIncident_Reaction_Time_Edit = 5046,
        /// <summary>
        /// Excel import and export feature
        /// </summary>
        Manage_Operational_Data = 5047,
        /// <summary>
        /// 5048-5054 resume the occurrence incident block after 5047. Dashboards_Access at 6000
        /// begins the next range.
        /// </summary>
        OccurrenceIncident_CostCategory_QuickAdd = 5048,
        OccurrenceIncident_DefaultAction_QuickAdd = 5049,
        /// <summary>
        /// This member is prefixed Occurrence but numbered inside the 5000 occurrence incident
        /// block, away from the 4001-4020 occurrence codes. Its number, not its prefix, decides
        /// which block it belongs to.
        /// </summary>
        Occurrence_Confidential_Edit = 5050,
        OccurrenceIncident_NonConformance_Delete = 5051,
        /// <summary>
        /// Adding an observation (5052) is numbered far from ObservationEdit and ObservationDelete
        /// (5029 and 5028). Keep the three values in mind together when assigning roles.
        /// </summary>
        OccurrenceIncident_Stage_AddObservation = 5052,
        OccurrenceIncident_Document_Launch = 5053,
        /// <summary>
        /// This is the highest occurrence incident value. The underlying type is short, so any new
        /// value must stay at or below 32767.
        /// </summary>
        OccurrenceIncident_Stage_Action_Reopen = 5054,

        /// <summary>
        /// Authorisation to access the dashboards.
        /// </summary>
        Dashboards_Access = 6000,

        // Members that other parts use, numbered after the existing ones.
        ADMIN_OccurrenceIncidentCategories = 6001,
        AEResignQASAudit = 6002,
        AbandonAudit = 6003,
        AbandonDocument = 6004,
        AbandonDocument_ReturnedVersion = 6005,
        AbandonProcessDoc_ReturnedVersion = 6006,
        AbandonProcessDocument = 6007,
        AccessRightsList = 6008,
        Access_T_Stage_View = 6009,
        AcknowledgeDocument = 6010,
        AcknowledgeReceipt = 6011,
        ActivityItemFolderView = 6012,
        ActivityOutcome = 6013,
        ActivityType = 6014,
        AddDocumentAttachment = 6015,
        AddDocumentNote = 6016,
        AddDocumentRevision = 6017,
        AddHazardToProcess = 6018,
        AdhocAttributeAdd = 6019,
        AdhocAttributeCheckDuplicate = 6020,
        AdhocAttributeDelete = 6021,
        AdhocAttributeGroupAdd = 6022,
        AdhocAttributeGroupDelete = 6023,
        AdhocAttributeGroupUpdate = 6024,
        AdhocAttributeUpdate = 6025,
        AdministrationApprovalBasisSelect = 6026,
        AdministrationApprovalStatusSelect = 6027,
        AdministrationAssessmentBodySelect = 6028,
        AdministrationStandardTypeSelect = 6029,
        AdministrationSupplierCategorySelect = 6030,
        Administration_LookupFields_TrainingEventCategory = 6031,
        Administration_LookupFields_TrainingEventLocation = 6032,
        Administration_LookupFields_TrainingUserDefinedField5 = 6033,
        Administration_LookupFields_TrainingUserDefinedField6 = 6034,
        Allow = 6035,
        ApprovalItemCanRespond = 6036,
        ApprovalTask = 6037,
        ApprovalTaskProcessDocument = 6038,
        ApproveProcessRelatedDocuments = 6039,
        ArchiveDocument = 6040,
        AreaOfStandardAddEdit = 6041,
        AuditActionAcknowledge = 6042,
        AuditActionAdd = 6043,
        AuditActionApproveStatus = 6044,
        AuditActionDelete = 6045,
        AuditActionMarkComplete = 6046,
        AuditActionRejected = 6047,
        AuditActionReviewStatus = 6048,
        AuditActionUpdate = 6049,
        AuditActionUpdateAttachments = 6050,
        AuditInt2Category = 6051,
        AuditInt2UserDefinedField1 = 6052,
        AuditInt2UserDefinedField2 = 6053,
        AuditObservationAddObs = 6054,
        AuditObservationRaiseObs = 6055,
        AuditObservationRejectObs = 6056,
        AuditPlanAdd = 6057,
        AuditPlanApproveStatus = 6058,
        AuditPlanAuthorise = 6059,
        AuditPlanAuthorisedCheck = 6060,
        AuditPlanDateRangeCheck = 6061,
        AuditPlanReview = 6062,
        AuditPlanStartedCheck = 6063,
        AuditPlanUpdate = 6064,
        AuditScheduleAdd = 6065,
        AuditScheduleAuditorCheck = 6066,
        AuditScheduleCacheCheck = 6067,
        AuditScheduleDelete = 6068,
        AuditScheduleLocationProcessesCheck = 6069,
        AuditScheduleStatusTransitionCheckcs = 6070,
        AuditScheduleUpdate = 6071,
        AuditScheduleUpdateAttachments = 6072,
        AuditScheduleUpdateStatus = 6073,
        AuditSelfAddReview = 6074,
        AuditSelfAddReviewArea = 6075,
        AuditSelfAddReviewProcess = 6076,
        AuditSelfSubmitReview = 6077,
        AuditServicesReportAccept = 6078,
        AuditServicesReportReject = 6079,
        AuditServicesReportSignOff = 6080,
        AuditServicesReportStatusCheck = 6081,
        AuditTrailRead = 6082,
        AuditView = 6083,
        AuditViewFinding = 6084,
        Audit_Create = 6085,
        Audit_View = 6086,
        AudttInt2PickList = 6087,
        Bacchus_BusinessObjects_People_PersonCompetencyRequirementMatrices_AccessViewPersonCompetencyRequirement = 6088,
        Browse = 6089,
        CanView = 6090,
        CanViewPersonTrainingEvent = 6091,
        Capa = 6092,
        CaptionAdd = 6093,
        CaptionDelete = 6094,
        CaptionUpdate = 6095,
        ChangeRequest_View = 6096,
        CheckOutDocument = 6097,
        CloseCustomerComplaint = 6098,
        CloseIncident = 6099,
        CmdIncidentStage = 6100,
        ColumnFormatAdd = 6101,
        ColumnFormatUpdate = 6102,
        CommenceAudit = 6103,
        Common_View_General = 6104,
        ComplaintCategoryAdd = 6105,
        ComplaintCategoryDelete = 6106,
        ComplaintCategoryUpdate = 6107,
        ComplaintSaveAttachments = 6108,
        ComplaintSourceUpdate = 6109,
        ComplaintTypeAdd = 6110,
        ComplaintTypeDelete = 6111,
        ComplaintTypeUpdate = 6112,
        CompleteMyEvaluation = 6113,
        CompleteMyEvaluationChild = 6114,
        ConductInvestigation = 6115,
        ConfidentialOccurrenciesEditConfidential = 6116,
        ConfidentialOccurrenciesView = 6117,
        ConfigureTargetCollections = 6118,
        ContactAdd = 6119,
        ContactDelete = 6120,
        ContactDuplicateCheck = 6121,
        ContactMerge = 6122,
        ContactSetInactive = 6123,
        ContactUpdate = 6124,
        CountryAddEdit = 6125,
        CreateActionPlan = 6126,
        CreateActionPlanTask = 6127,
        CreateCalendarApprovals = 6128,
        CreateClause = 6129,
        CreateCustomerComplaint = 6130,
        CreateCustomerVisit = 6131,
        CreateDSpecialArea = 6132,
        CreateDepartment = 6133,
        CreateDocument = 6134,
        CreateDocumentRestriction = 6135,
        CreateDocumentSection = 6136,
        CreateDocumentType = 6137,
        CreateDynamicRole = 6138,
        CreateEditProcessInterdeptDependency = 6139,
        CreateHazardArea = 6140,
        CreateIT = 6141,
        CreateIncident = 6142,
        CreateIncidentSourceType = 6143,
        CreateMachine = 6144,
        CreatePortalComplaint = 6145,
        CreatePosition = 6146,
        CreateProcess = 6147,
        CreateProcessConstituent = 6148,
        CreateProcessControlPoint = 6149,
        CreateProcessDocumentType = 6150,
        CreateScheduledCommand = 6151,
        CreateScheduledStateFireAction = 6152,
        CriticalActivities = 6153,
        CurrencyAddEdit = 6154,
        CustomerAdd = 6155,
        CustomerAddSearch = 6156,
        CustomerDelete = 6157,
        CustomerDeleteSearch = 6158,
        CustomerDisable = 6159,
        CustomerDuplicateCheck = 6160,
        CustomerGradeAdd = 6161,
        CustomerGradeDelete = 6162,
        CustomerGradeUpdate = 6163,
        CustomerLockForEdit = 6164,
        CustomerPreventiveActionApproveStatus = 6165,
        CustomerPreventiveActionBack = 6166,
        CustomerPreventiveActionCheck = 6167,
        CustomerPreventiveActionMarkComplete = 6168,
        CustomerPreventiveActionPopulate = 6169,
        CustomerPreventiveActionReject = 6170,
        CustomerPreventiveActionSaveAttachments = 6171,
        CustomerPreventiveActionUpdate = 6172,
        CustomerRead = 6173,
        CustomerSelfSave = 6174,
        CustomerSelfUpdate = 6175,
        CustomerServiceAgreementAdd = 6176,
        CustomerServiceAgreementCheck = 6177,
        CustomerServiceAgreementDisable = 6178,
        CustomerServiceAgreementUpdate = 6179,
        CustomerServicesReviewMeetAdd = 6180,
        CustomerServicesReviewMeetDelete = 6181,
        CustomerServicesReviewMeetUpdate = 6182,
        CustomerSetPostOperation = 6183,
        CustomerUpdate = 6184,
        CustomerUpdateAttachments = 6185,
        DashboardUpdate = 6186,
        DataMessageAdd = 6187,
        DataMessageDelete = 6188,
        DataMessageUpdate = 6189,
        DeactivateDocument = 6190,
        DeleteActionPlan = 6191,
        DeleteActionPlanTask = 6192,
        DeleteAuditSchedule = 6193,
        DeleteCalendarApprovals = 6194,
        DeleteClause = 6195,
        DeleteCustomerComplaint = 6196,
        DeleteDSpecialArea = 6197,
        DeleteDepartment = 6198,
        DeleteDocument = 6199,
        DeleteDocumentRestriction = 6200,
        DeleteDocumentSection = 6201,
        DeleteDocumentType = 6202,
        DeleteDynamicRole = 6203,
        DeleteHazard = 6204,
        DeleteHazardArea = 6205,
        DeleteIT = 6206,
        DeleteIncident = 6207,
        DeleteIncidentSourceType = 6208,
        DeleteIncidentUser = 6209,
        DeleteMachine = 6210,
        DeletePosition = 6211,
        DeleteProcess = 6212,
        DeleteProcessConstituent = 6213,
        DeleteProcessControlPoint = 6214,
        DeleteProcessDocumentType = 6215,
        DeleteProcessInterdeptDependency = 6216,
        DeleteScheduledCommand = 6217,
        DeleteScheduledStateFireAction = 6218,
        DemoDocRevDisableAll = 6219,
        DepartmentAddEdit = 6220,
        DeputyIncident = 6221,
        DeputyIncidentEvent = 6222,
        DeputyIncidentEventAction = 6223,
        DistributeDocument = 6224,
        DocApproveDepute = 6225,
        DocDistroAcknowledgementAdd = 6226,
        DocDistroAcknowledgementRead = 6227,
        DocDistroAcknowledgementUpdate = 6228,
        DocDistroCopyNumberCheck = 6229,
        DocDistroEmail = 6230,
        DocDistroExport = 6231,
        DocDistroHistoryRead = 6232,
        DocDistroLabelPrinting = 6233,
        DocDistroListAdd = 6234,
        DocDistroListDelete = 6235,
        DocDistroListDetailsAdd = 6236,
        DocDistroListDetailsDelete = 6237,
        DocDistroListDetailsDetailsCheck = 6238,
        DocDistroListDetailsDueDateCheck = 6239,
        DocDistroListDetailsDuplicateCheck = 6240,
        DocDistroListDetailsIssue = 6241,
        DocDistroListDetailsRecall = 6242,
        DocDistroListDetailsReissue = 6243,
        DocDistroListDetailsStatusCheck = 6244,
        DocDistroListDetailsUpdate = 6245,
        DocDistroListDetailsUpdateAttachments = 6246,
        DocDistroListDetailsWithdraw = 6247,
        DocDistroListRead = 6248,
        DocDistroListUpdate = 6249,
        DocDistroPrint = 6250,
        DocDistroRecipientAdd = 6251,
        DocDistroRecipientDelete = 6252,
        DocDistroRecipientUpdate = 6253,
        DocDistroReminder = 6254,
        DocDistroScheduleAdd = 6255,
        DocDistroScheduleDelete = 6256,
        DocDistroScheduleUpdate = 6257,
        DocDistroTransmittalAdd = 6258,
        DocDistroTransmittalUpdate = 6259,
        DocFeedbackAccepted = 6260,
        DocFeedbackAdd = 6261,
        DocFeedbackCloseout = 6262,
        DocFeedbackDelete = 6263,
        DocFeedbackEmail = 6264,
        DocFeedbackRead = 6265,
        DocFeedbackReject = 6266,
        DocFeedbackSignOff = 6267,
        DocFeedbackSubmit = 6268,
        DocFeedbackUpdate = 6269,
        DocFeedbackUpdateAttachments = 6270,
        DocFeedbackUpdateFileRef = 6271,
        DocFeedbackUpdateStatus = 6272,
        DocRegRead = 6273,
        DocRegUpdate = 6274,
        DocSearch = 6275,
        DocSearchDepute = 6276,
        DocTemplateAddTemplate = 6277,
        DocTemplateCheckIn = 6278,
        DocTemplateCheckStatus = 6279,
        DocTemplateCheckTemplateType = 6280,
        DocTemplateDelete = 6281,
        DocTemplateRead = 6282,
        DocTransactionAdd = 6283,
        DocTransactionApprove = 6284,
        DocTransactionArchive = 6285,
        DocTransactionCheck = 6286,
        DocTransactionCopy = 6287,
        DocTransactionDelete = 6288,
        DocTransactionEditorCheck = 6289,
        DocTransactionEmail = 6290,
        DocTransactionEngineerCheck = 6291,
        DocTransactionExcessiveModification = 6292,
        DocTransactionFileCheck = 6293,
        DocTransactionLockForEdit = 6294,
        DocTransactionNewAudit = 6295,
        DocTransactionPrint = 6296,
        DocTransactionQualityCheck = 6297,
        DocTransactionQualityReject = 6298,
        DocTransactionReinstate = 6299,
        DocTransactionRelease = 6300,
        DocTransactionRestore = 6301,
        DocTransactionReview = 6302,
        DocTransactionSupersede = 6303,
        DocTransactionUnlock = 6304,
        DocTransactionUpdate = 6305,
        DocTransactionUpdateAttachments = 6306,
        DocTransactionVetDocument = 6307,
        DocTransactionWithdraw = 6308,
        DocumentApprovalCycle_View = 6309,
        DocumentComponentItemAdd = 6310,
        DocumentComponentItemDelete = 6311,
        DocumentComponentItemUpdate = 6312,
        DocumentComponentTypeAdd = 6313,
        DocumentComponentTypeDelete = 6314,
        DocumentComponentTypeUpdate = 6315,
        DocumentIgnoreProcessDependency = 6316,
        DocumentList = 6317,
        DocumentOpenRevision = 6318,
        DocumentRead = 6319,
        DocumentRegister = 6320,
        DocumentRelationshipTypeAdminVisibility = 6321,
        DocumentTransactionComponentInstall = 6322,
        DocumentTransactionComponentRemove = 6323,
        Document_CanAcknowledge = 6324,
        Document_IsApprover = 6325,
        DocumentsCanViewAll = 6326,
        DownloadDocument = 6327,
        DynamicReportAdd = 6328,
        DynamicReportCopy = 6329,
        DynamicReportDelete = 6330,
        DynamicReportFavouriteAdd = 6331,
        DynamicReportFavouriteRemove = 6332,
        DynamicReportPublish = 6333,
        DynamicReportRun = 6334,
        DynamicReportSchedule = 6335,
        DynamicReportSecurityUpdate = 6336,
        DynamicReportUnschedule = 6337,
        DynamicReportUpdate = 6338,
        ERPPIQQuery = 6339,
        ESignUser = 6340,
        EditActionPlan = 6341,
        EditActionPlanTask = 6342,
        EditAuditChecklist = 6343,
        EditCalendarApprovals = 6344,
        EditClause = 6345,
        EditClauseHandler = 6346,
        EditCustomer = 6347,
        EditCustomerComplaint = 6348,
        EditCustomerContact = 6349,
        EditCustomerVisit = 6350,
        EditDSpecialArea = 6351,
        EditDepartment = 6352,
        EditDocument = 6353,
        EditDocumentCheckList = 6354,
        EditDocumentFormat = 6355,
        EditDocumentMetaData = 6356,
        EditDocumentRestriction = 6357,
        EditDocumentSection = 6358,
        EditDocumentType = 6359,
        EditDynamicRole = 6360,
        EditEmployeeBasicDetails = 6361,
        EditGlobalValues = 6362,
        EditHazardArea = 6363,
        EditIT = 6364,
        EditITData = 6365,
        EditIncidentBasicDetails = 6366,
        EditIncidentSourceType = 6367,
        EditIncidentUser = 6368,
        EditMachine = 6369,
        EditMachineData = 6370,
        EditOwnEmployeeDetails = 6371,
        EditPosition = 6372,
        EditPostAuditScores = 6373,
        EditProcess = 6374,
        EditProcessConstituent = 6375,
        EditProcessConstituentAssocs = 6376,
        EditProcessControlPoint = 6377,
        EditProcessDocument = 6378,
        EditProcessDocumentType = 6379,
        EditProcessHazard = 6380,
        EditProductComment = 6381,
        EditProductRecall = 6382,
        EditScheduledCommand = 6383,
        EditScheduledStateFireAction = 6384,
        EditStandard = 6385,
        EditStandardSection = 6386,
        EditStandardSections = 6387,
        EditTagInformation = 6388,
        EditTrainingDocument = 6389,
        EditUserProperties = 6390,
        EmailAdHoc = 6391,
        EmailSaveTemplate = 6392,
        EmailUser = 6393,
        EquipmentAdd = 6394,
        EquipmentCalibrationAdd = 6395,
        EquipmentCalibrationApprove = 6396,
        EquipmentCalibrationCertificateCheck = 6397,
        EquipmentCalibrationDelete = 6398,
        EquipmentCalibrationDueDateCheck = 6399,
        EquipmentCalibrationLockForEdit = 6400,
        EquipmentCalibrationMarkComplete = 6401,
        EquipmentCalibrationRead = 6402,
        EquipmentCalibrationReject = 6403,
        EquipmentCalibrationResultCheck = 6404,
        EquipmentCalibrationReview = 6405,
        EquipmentCalibrationStatusCheck = 6406,
        EquipmentCalibrationUpdate = 6407,
        EquipmentCalibrationUpdateAttachments = 6408,
        EquipmentDashboardRead = 6409,
        EquipmentDelete = 6410,
        EquipmentDisable = 6411,
        EquipmentDuplicateCheck = 6412,
        EquipmentEnable = 6413,
        EquipmentExport = 6414,
        EquipmentHistoryRead = 6415,
        EquipmentImport = 6416,
        EquipmentIssue = 6417,
        EquipmentItemExpand = 6418,
        EquipmentItemLocation = 6419,
        EquipmentItemType = 6420,
        EquipmentLabelPrinting = 6421,
        EquipmentLocationAdd = 6422,
        EquipmentLocationDelete = 6423,
        EquipmentLocationUpdate = 6424,
        EquipmentLockCheck = 6425,
        EquipmentLockForEdit = 6426,
        EquipmentMaintenanceAdd = 6427,
        EquipmentMaintenanceDelete = 6428,
        EquipmentMaintenanceRead = 6429,
        EquipmentMaintenanceUpdate = 6430,
        EquipmentOwnerCheck = 6431,
        EquipmentPrint = 6432,
        EquipmentQuarantine = 6433,
        EquipmentRead = 6434,
        EquipmentReinstate = 6435,
        EquipmentRelease = 6436,
        EquipmentRetire = 6437,
        EquipmentReturn = 6438,
        EquipmentSerialNumberCheck = 6439,
        EquipmentStatusCheck = 6440,
        EquipmentTransfer = 6441,
        EquipmentTypeAdd = 6442,
        EquipmentTypeDelete = 6443,
        EquipmentTypeDisable = 6444,
        EquipmentTypeDuplicateCheck = 6445,
        EquipmentTypeRead = 6446,
        EquipmentTypeUpdate = 6447,
        EquipmentUpdate = 6448,
        EquipmentUpdateAttachments = 6449,
        Export = 6450,
        FollowUpAudit = 6451,
        FollowUpDocAEResignQAS = 6452,
        FollowUpDocAESubmit = 6453,
        FollowUpDocument = 6454,
        FollowUpProcessAEResignQAS = 6455,
        FollowUpProcessAESubmit = 6456,
        FollowUpProcessDocument = 6457,
        FollowsUpProcessResign = 6458,
        GenerateTraceabilityReport = 6459,
        GetProduct = 6460,
        HandleActivityItem = 6461,
        HyperlinkDelete = 6462,
        HyperlinkSave = 6463,
        INCVIEW_PRIORITY = 6464,
        ISSupplierViewItem = 6465,
        IncidentApprove = 6466,
        IncidentInt2SeverityLookupList = 6467,
        IncidentInt2SourceTypeLookupList = 6468,
        IncidentStageActionComplete = 6469,
        IncidentStageAction_CanReOpen = 6470,
        IncidentStageAction_CanView = 6471,
        IncidentStageSkip = 6472,
        IncidentStage_CanView = 6473,
        Incident_STAGE_InBox_View = 6474,
        IssueAction = 6475,
        LabelPrinting = 6476,
        ListLocations = 6477,
        LoadAuthenticationDomains = 6478,
        LoadLdapUsers = 6479,
        LookupCompetencyLevel_View = 6480,
        LookupCompetencyStatus_View = 6481,
        LookupPersonReviewType_View = 6482,
        LookupTrainingEventCategory_View = 6483,
        LookupTrainingEventLocation_View = 6484,
        ManageActionPlanToSubmit = 6485,
        ManageAssociateProcInputTypeToProc = 6486,
        ManageChangeRequests = 6487,
        ManageComplaintToSubmit = 6488,
        ManageEmployeeAppraisal = 6489,
        ManageIncidentToSubmit = 6490,
        ManageObjectiveDocuments = 6491,
        ManageProcessControlPointToSubmit = 6492,
        ManageProcessInputOutputTypes = 6493,
        ManageProcessToSubmit = 6494,
        ManageSignature = 6495,
        ManageTrainingRelatedDocument = 6496,
        Manufacturer = 6497,
        MapAuditChecklist = 6498,
        MapIncidentUser = 6499,
        MapProcessDocument = 6500,
        MapScheduledCommand = 6501,
        MapScheduledStateFireAction = 6502,
        MarkDocumentForReview = 6503,
        ModuleSystemManageReferenceList = 6504,
        Module_DocumentsModule = 6505,
        Module_DocumentsModule_DeputiseApprovers = 6506,
        Module_DocumentsModule_DeputiseCopyHolders = 6507,
        NA = 6508,
        NewIncident = 6509,
        NotSet = 6510,
        Nothing = 6511,
        OccurrenceDescribed_ViewOccurrence = 6512,
        OccurrenceIncidentPriorityViewLite = 6513,
        OccurrenceIncidentVisibility = 6514,
        OccurrenceView = 6515,
        OverrideTagInformation = 6516,
        Own_Incident = 6517,
        Own_IncidentStage = 6518,
        Own_IncidentStageAction = 6519,
        POST_Incident = 6520,
        PeopleFolderCategoryAddEdit = 6521,
        PeoplePeopleFolderItemOpen = 6522,
        PeopleUserDefinedFieldPersonUserDefinedField1_View = 6523,
        PeopleUserDefinedFieldPersonUserDefinedField2_View = 6524,
        People_ViewPeopleDetails = 6525,
        PermissionAdminOfficeCreate = 6526,
        PermissionPersonCreate = 6527,
        PermissionPersonEdit = 6528,
        PermissionStaticOccurrenceOfficeUseEdit = 6529,
        PersonAdd = 6530,
        PersonCheckDefunct = 6531,
        PersonCheckDefunctSelf = 6532,
        PersonCheckDuplication = 6533,
        PersonDelete = 6534,
        PersonDisable = 6535,
        PersonExcessiveModification = 6536,
        PersonImport = 6537,
        PersonIsLdapMaintained = 6538,
        PersonItemSetPostOperation = 6539,
        PersonList = 6540,
        PersonListPublish = 6541,
        PersonLockForEdit = 6542,
        PersonManageCurrentLocation = 6543,
        PersonPasswordReset = 6544,
        PersonRead = 6545,
        PersonSave = 6546,
        PersonSelfSave = 6547,
        PersonSelfSaveAndReturnDataPortal = 6548,
        PersonSet = 6549,
        PersonUnlock = 6550,
        PersonUpdate = 6551,
        PersonUpdateAndReturnDataPortal = 6552,
        PrintAuditForm = 6553,
        PrintDocument = 6554,
        ProcessAddEdit = 6555,
        ProcessDocumentMyTasks = 6556,
        ProcessDocumentUploadDocument = 6557,
        ProductAdd = 6558,
        ProductDelete = 6559,
        ProductServicePDLAddEdit = 6560,
        ProductUpdate = 6561,
        ProductUpdateDuplicateCheck = 6562,
        RapidAction = 6563,
        Read = 6564,
        ReadDocument = 6565,
        ReadOnlyTagInformation = 6566,
        RegisterEntryAcknowledge = 6567,
        RegisterEntryAdd = 6568,
        RegisterEntryApproveStatus = 6569,
        RegisterEntryAssign = 6570,
        RegisterEntryAuditCheck = 6571,
        RegisterEntryAuditPopulate = 6572,
        RegisterEntryCloseOut = 6573,
        RegisterEntryDelete = 6574,
        RegisterEntryDueDateCheck = 6575,
        RegisterEntryEmail = 6576,
        RegisterEntryEscalate = 6577,
        RegisterEntryExcessiveModification = 6578,
        RegisterEntryExport = 6579,
        RegisterEntryHistoryRead = 6580,
        RegisterEntryLinkAdd = 6581,
        RegisterEntryLinkDelete = 6582,
        RegisterEntryLockForEdit = 6583,
        RegisterEntryMarkComplete = 6584,
        RegisterEntryNoteAdd = 6585,
        RegisterEntryNoteDelete = 6586,
        RegisterEntryPrint = 6587,
        RegisterEntryRead = 6588,
        RegisterEntryRejected = 6589,
        RegisterEntryReopen = 6590,
        RegisterEntryReview = 6591,
        RegisterEntrySave = 6592,
        RegisterEntryUpdateAttachments = 6593,
        RegisterEntryUpdateStatus = 6594,
        RejectIncidentReport = 6595,
        ReportExport = 6596,
        ReportFolderAdd = 6597,
        ReportFolderDelete = 6598,
        ReportFolderUpdate = 6599,
        ReportQueryAdd = 6600,
        ReportQueryDelete = 6601,
        ReportQuerySecurityUpdate = 6602,
        ReportQueryUpdate = 6603,
        ReportRestrictionAdd = 6604,
        ReportRestrictionDelete = 6605,
        ReportRestrictionSecurityUpdate = 6606,
        ReportRestrictionUpdate = 6607,
        ReportSetUp = 6608,
        ResignAudit = 6609,
        ResignDocument = 6610,
        Respond = 6611,
        RevisionAdd = 6612,
        RevisionAuthorisableAuthorise = 6613,
        RevisionAuthorisableRevise = 6614,
        RiskAssessmentAdd = 6615,
        RiskAssessmentApprove = 6616,
        RiskAssessmentClose = 6617,
        RiskAssessmentDelete = 6618,
        RiskAssessmentDueDateCheck = 6619,
        RiskAssessmentLockForEdit = 6620,
        RiskAssessmentMarkComplete = 6621,
        RiskAssessmentReject = 6622,
        RiskAssessmentReopen = 6623,
        RiskAssessmentReview = 6624,
        RiskAssessmentStatusCheck = 6625,
        RiskAssessmentUpdate = 6626,
        RiskAssessmentUpdateAttachments = 6627,
        RiskAssessmentViewDefaultAction = 6628,
        RiskCategoryAdd = 6629,
        RiskCategoryDelete = 6630,
        RiskCategoryUpdate = 6631,
        RiskControlAdd = 6632,
        RiskControlDelete = 6633,
        RiskControlUpdate = 6634,
        RiskMatrixUpdate = 6635,
        RiskRead = 6636,
        RowFormatAdd = 6637,
        RowFormatUpdate = 6638,
        SECMDOccurrenceListCreateBy = 6639,
        SECMDOccurrenceListViewAllConfidential = 6640,
        SECMDOccurrenceViewList = 6641,
        SaveDashboardAsDefault = 6642,
        SecurityReferenceListItemAdd = 6643,
        SelectCustomerUserDefinedField1LookupList = 6644,
        SelectCustomerUserDefinedField2LookupList = 6645,
        SelectCustomerUserDefinedField3LookupList = 6646,
        SelectCustomerUserDefinedField4LookupList = 6647,
        SelectCustomerUserDefinedField5LookupList = 6648,
        SendToCopyHolders = 6649,
        ServicesOCAccept = 6650,
        ServicesOCClose = 6651,
        ServicesOCCreate = 6652,
        ServicesOCListAll = 6653,
        ServicesOCListByJobRole = 6654,
        ServicesOCModify = 6655,
        StandardItem = 6656,
        SubmitAudit = 6657,
        SubmitCustomerComplaint = 6658,
        SubmitDocument = 6659,
        SubmitDocumentForApproval = 6660,
        SubmitDocument_Resigning = 6661,
        SubmitProcessDocument = 6662,
        SuppliedProductAdd = 6663,
        SuppliedProductDelete = 6664,
        SuppliedProductUpdate = 6665,
        SupplierAdd = 6666,
        SupplierAddSearch = 6667,
        SupplierApprove = 6668,
        SupplierDelete = 6669,
        SupplierDeleteSearch = 6670,
        SupplierDisable = 6671,
        SupplierDuplicateCheck = 6672,
        SupplierGradeAdd = 6673,
        SupplierGradeCheck = 6674,
        SupplierGradeDelete = 6675,
        SupplierGradeUpdate = 6676,
        SupplierPreventiveActionApproveStatus = 6677,
        SupplierPreventiveActionBack = 6678,
        SupplierPreventiveActionCheck = 6679,
        SupplierPreventiveActionMarkComplete = 6680,
        SupplierPreventiveActionPopulate = 6681,
        SupplierPreventiveActionReject = 6682,
        SupplierPreventiveActionSaveAttachments = 6683,
        SupplierPreventiveActionUpdate = 6684,
        SupplierRead = 6685,
        SupplierReviewMeetAdd = 6686,
        SupplierReviewMeetCheck = 6687,
        SupplierReviewMeetDelete = 6688,
        SupplierReviewMeetUpdate = 6689,
        SupplierSelfSave = 6690,
        SupplierSelfUpdate = 6691,
        SupplierServiceAgreementAdd = 6692,
        SupplierServiceAgreementCheck = 6693,
        SupplierServiceAgreementDisable = 6694,
        SupplierServiceAgreementUpdate = 6695,
        SupplierSetPostOperation = 6696,
        SupplierUDF1Select = 6697,
        SupplierUDF2Select = 6698,
        SupplierUDF8Select = 6699,
        SupplierUDF9Select = 6700,
        SupplierUpdate = 6701,
        SupplierUpdateAttachments = 6702,
        Supplier_Create = 6703,
        Supplier_Update = 6704,
        SuppliersView = 6705,
        SystemConfigurationManage = 6706,
        TitleAddEdit = 6707,
        TrainingEventCanAdd = 6708,
        TrainingEvent_Can_View = 6709,
        TrainingEvent_RetrieveList = 6710,
        TrainingUserDefinedFieldTrainingUserDefinedField5_View = 6711,
        TrainingUserDefinedFieldTrainingUserDefinedField6_View = 6712,
        TransactionLockRelease = 6713,
        TransactionSetPostOperation = 6714,
        UPDATE_COT_TIME = 6715,
        UnacknowledgeDocument = 6716,
        UnavailableReason = 6717,
        UpdateDocument = 6718,
        UpdateDocuments = 6719,
        UploadDocument = 6720,
        UseClauseWizard = 6721,
        UseSaveAndClose = 6722,
        UserDeleteOwnActionPlan = 6723,
        UserDeleteOwnActionPlanTask = 6724,
        UserEditOwnPositions = 6725,
        UserSync_View = 6726,
        UserViewOwnUserDetails = 6727,
        View = 6728,
        ViewActionPlan = 6729,
        ViewActionPlanExecutionsForDashboard = 6730,
        ViewActionPlanTask = 6731,
        ViewApprovalItem = 6732,
        ViewAuditChecklist = 6733,
        ViewAuditReport = 6734,
        ViewAuditSchedule = 6735,
        ViewClauseHandler = 6736,
        ViewClosedCustomerComplaint = 6737,
        ViewClosedIncidents = 6738,
        ViewCustomer = 6739,
        ViewCustomerComplaint = 6740,
        ViewCustomerContact = 6741,
        ViewCustomerList = 6742,
        ViewCustomerPortal = 6743,
        ViewCustomerVisit = 6744,
        ViewDSpecialArea = 6745,
        ViewDepartment = 6746,
        ViewDocumentCheckList = 6747,
        ViewDocumentFormat = 6748,
        ViewDocumentMetaData = 6749,
        ViewDocumentMyTasks = 6750,
        ViewDocumentRestriction = 6751,
        ViewDocumentSection = 6752,
        ViewDocumentSummary = 6753,
        ViewDocumentType = 6754,
        ViewEquipmentItems = 6755,
        ViewGlobalValues = 6756,
        ViewHazardArea = 6757,
        ViewIT = 6758,
        ViewITData = 6759,
        ViewIncident = 6760,
        ViewIncidentBasicDetails = 6761,
        ViewIncidentConfiguration = 6762,
        ViewIncidentReports = 6763,
        ViewIncidentSourceType = 6764,
        ViewMachine = 6765,
        ViewMachineData = 6766,
        ViewMyAudits = 6767,
        ViewNews = 6768,
        ViewObjects = 6769,
        ViewOccurrenceIncidentStage = 6770,
        ViewPerson = 6771,
        ViewPersonalInformation = 6772,
        ViewProcessConstituent = 6773,
        ViewProcessControlPoint = 6774,
        ViewProcessDocumentContentForMap = 6775,
        ViewProcessDocumentType = 6776,
        ViewProcessHazard = 6777,
        ViewProcessInterdeptDependency = 6778,
        ViewProductComment = 6779,
        ViewProductRecall = 6780,
        ViewRelatedActionPlans = 6781,
        ViewScheduledCommand = 6782,
        ViewScheduledStateFireAction = 6783,
        ViewStandard = 6784,
        ViewStandardSection = 6785,
        ViewTagInformation = 6786,
        ViewTrainingDocument = 6787,
        View_Incidents = 6788,
        View_LinkedView = 6789,
        View_Suppliers = 6790,
    }
}
