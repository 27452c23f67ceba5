/*
 * Holds one read-only, serializable row that pairs a person with one of their training events. The
 * row carries the person's name, number, organisation and title, plus the event's title, category,
 * dates, trainer and renewal flags. GetPersonTrainingEventInfo creates a row and calls Fetch,
 * which reads a 29-column record whose column order is set by GetSelectProperties. When the event
 * has a template and a completion date, Fetch also runs a stored procedure to get the next
 * scheduled date. A loaded row can later be refreshed from another instance or from a live Person,
 * and ApplySecurity works out permissions from the row's PersonID.
 */
using System;
using System.Data;
using CSLA;
using CSLA.Data;
using Observer;
using OblaVo.QueryBuilder;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Filters;
using OblaVo.Filters.Conditions;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.People
{
  /// <summary>
  /// Read-only list item. Values change only through Fetch and the two ApplyValues overloads, never
  /// through property setters.
  /// </summary>
  [Serializable()]
  public class PersonTrainingEventInfo : BacchusReadOnlyBase
  {
    #region Business Methods

    #region Private Members
    bool mTrainingEventIsRenewable = false;
    bool mTrainingEventIsRenewed = false;
    /// <summary>
    /// Set from the person's IsPersonDeleted column (index 26) in Fetch.
    /// </summary>
    bool mPersonIsArchived = false;

    /// <summary>
    /// Every ID field starts at -1, meaning not set, and every text field starts empty.
    /// DepartmentOrganisationDescription relies on the -1 value for the department and customer
    /// IDs.
    /// </summary>
    int mPersonID = -1;
    string mPersonFullName = string.Empty;
    string mPersonEmployeeNumber = string.Empty;
    int mPersonDepartmentID = -1;
    string mPersonDepartmentDescription = string.Empty;
    int mPersonCustomerID = -1;
    string mPersonCustomerDescription = string.Empty;
    int mPersonSupplierID = -1;
    string mPersonSupplierDescription = string.Empty;
    int mPersonTitleID = -1;
    string mPersonTitle = string.Empty;
    string mPersonJobTitle = string.Empty;

    string mTrainingEventTitle = string.Empty;
    int mTrainingEventID = -1;
    int mTrainingEventCategoryID = -1;
    string mTrainingEventCategoryDescription = string.Empty;
    string mTrainingEventDescription = string.Empty;

    /// <summary>
    /// SmartDate(true) makes an empty date act as DateTime.MinValue. The *DateTime properties
    /// therefore return MinValue when the date is empty, and the string properties return empty
    /// text.
    /// </summary>
    SmartDate mTrainingEventRenewByDate = new SmartDate(true);
    SmartDate mTrainingEventCompletedDate = new SmartDate(true);
    SmartDate mTrainingEventScheduledDate = new SmartDate(true);

    string mTrainingEventTrainer = string.Empty;
    int mTrainingEventTemplateID = -1;
    /// <summary>
    /// Filled only by GetCalculatedScheduledDate or by copying from another instance.
    /// ApplyValues(Person) leaves it as it is.
    /// </summary>
    SmartDate mTrainingEventRenewalScheduledDate = new SmartDate(true);

    int mDocumentRevisionID = -1;
    string mTrainingEventTemplateAcademyURL = string.Empty;

    #endregion

    #region Public Methods
    /// <summary>
    /// Protected so that rows are built through GetPersonTrainingEventInfo, which fills them from a
    /// data reader.
    /// </summary>
    protected PersonTrainingEventInfo()
    {
      //nothing
    }

    #region Properties

    public string DepartmentOrganisationDescription
    {
      get
      {
        // Picks the first organisation that is set, in the order department, customer, supplier.
        // For example, a department ID of -1 and a customer ID of 12 returns the customer path. If
        // neither ID is set, the supplier description is returned whatever the supplier ID is,
        // which may be empty.
        if (this.mPersonDepartmentID != -1)
          return this.mPersonDepartmentDescription;
        else if (this.mPersonCustomerID != -1)
          return this.mPersonCustomerDescription;
        else
          return this.mPersonSupplierDescription;
      }
    }

    public string PersonFullName
    {
      get
      {
        return this.mPersonFullName;
      }
    }

    public string PersonEmployeeNumber
    {
      get
      {
        return this.mPersonEmployeeNumber;
      }
    }

    public int PersonDepartmentID
    {
      get
      {
        return mPersonDepartmentID;
      }
    }

    public string PersonDepartmentDescription
    {
      get
      {
        return this.mPersonDepartmentDescription;
      }
    }

    public int PersonCustomerID
    {
      get
      {
        return mPersonCustomerID;
      }
    }

    public string PersonCustomerDescription
    {
      get
      {
        return this.mPersonCustomerDescription;
      }
    }

    public int PersonSupplierID
    {
      get
      {
        return mPersonSupplierID;
      }
    }

    public string PersonSupplierDescription
    {
      get
      {
        return this.mPersonSupplierDescription;
      }
    }

    public string PersonTitle
    {
      get
      {
        return this.mPersonTitle;
      }
    }

    public string PersonJobTitle
    {
      get
      {
        return this.mPersonJobTitle;
      }
    }

    public string TrainingEventTitle
    {
      get
      {
        return this.mTrainingEventTitle;
      }
    }

    public int TrainingEventCategoryID
    {
      get
      {
        return mTrainingEventCategoryID;
      }
    }

    public string TrainingEventCategoryDescrtiption
    {
      get
      {
        return this.mTrainingEventCategoryDescription;
      }
    }

    public string TrainingEventDescription
    {
      get
      {
        return this.mTrainingEventDescription;
      }
    }

    public bool TrainingEventIsRenewable
    {
      get
      {
        return this.mTrainingEventIsRenewable;
      }
    }

    public bool TrainingEventIsRenewed
    {
      get
      {
        return this.mTrainingEventIsRenewed;
      }
    }

    /// <summary>
    /// Text form of the renew-by date, taken from the SmartDate's Text after DateFormat.ApplyFormat
    /// has been called on it.
    /// </summary>
    public string TrainingEventRenewByDate
    {
      get
      {
        DateFormat.ApplyFormat(mTrainingEventRenewByDate);
        return this.mTrainingEventRenewByDate.Text;
      }
    }

    /// <summary>
    /// Same date as a DateTime. An empty date comes back as DateTime.MinValue because the field was
    /// created with emptyIsMin true.
    /// </summary>
    public DateTime TrainingEventRenewByDateTime
    {
      get
      {
        return this.mTrainingEventRenewByDate.Date;
      }
    }

    public string TrainingEventCompletedDate
    {
      get
      {
        DateFormat.ApplyFormat(mTrainingEventCompletedDate);
        return this.mTrainingEventCompletedDate.Text;
      }
    }

    public DateTime TrainingEventCompletedDateTime
    {
      get
      {
        return this.mTrainingEventCompletedDate.Date;
      }
    }

    public int PersonID
    {
      get
      {
        return mPersonID;
      }
    }

    public int PersonTitleID
    {
      get
      {
        return mPersonTitleID;
      }
    }

    public string TrainingEventScheduledDate
    {
      get
      {
        DateFormat.ApplyFormat(mTrainingEventScheduledDate);
        return this.mTrainingEventScheduledDate.Text;
      }
    }

    public DateTime TrainingEventScheduledDateTime
    {
      get
      {
        return this.mTrainingEventScheduledDate.Date;
      }
    }

    /// <summary>
    /// True whenever a scheduled date was loaded, whether or not the event has also been completed.
    /// </summary>
    public bool EventWasScheduled
    {
      get
      {
        return !this.mTrainingEventScheduledDate.IsEmpty;
      }
    }

    public int TrainingEventID
    {
      get
      {
        return this.mTrainingEventID;
      }
    }

    public string TrainingEventTrainer
    {
      get
      {
        return mTrainingEventTrainer;
      }
    }

    /// <summary>
    /// Before completion, the next date is the event's own scheduled date. After completion, it is
    /// the renewal date found by GetCalculatedScheduledDate. If that date was never found (no
    /// template, or the procedure returned nothing), the result is DateTime.MinValue.
    /// </summary>
    public DateTime NextScheduledDateTime
    {
      get
      {
        if (this.mTrainingEventCompletedDate.IsEmpty)
          return this.mTrainingEventScheduledDate.Date;
        else
          return this.mTrainingEventRenewalScheduledDate.Date;
      }
    }

    public int TrainingEventTemplateID
    {
      get
      {
        return mTrainingEventTemplateID;
      }
    }

    /// <summary>
    /// True while there is no completion date. The list's "Updated" handler keeps such rows even
    /// when the person no longer lists the event.
    /// </summary>
    public bool ScheduledOnly
    {
      get
      {
        return this.mTrainingEventCompletedDate.IsEmpty;
      }
    }

    public bool PersonIsArchived
    {
      get
      {
        return this.mPersonIsArchived;
      }
    }

    public int DocumentRevisionID
    {
      get
      {
        return this.mDocumentRevisionID;
      }
    }

    public string TrainingEventTemplateAcademyURL
    {
      get
      {
        return mTrainingEventTemplateAcademyURL;
      }
    }
    #endregion

    /// <summary>
    /// Copies another loaded row into this one, for example when a list replaces an item with fresh
    /// data. Objects of any other type go to the base implementation. Dates are copied through
    /// their Text, so each value is parsed again into this row's own SmartDate fields, which keep
    /// their emptyIsMin setting.
    /// </summary>
    public override void ApplyValues(BacchusReadOnlyBase roObject)
    {
      if (!(roObject is PersonTrainingEventInfo))
      {
        base.ApplyValues(roObject);
        return;
      }

      // Only reached when roObject is a PersonTrainingEventInfo.
      PersonTrainingEventInfo ldInfo = (PersonTrainingEventInfo)roObject;

      this.mPersonID = ldInfo.mPersonID;
      this.mPersonFullName = ldInfo.mPersonFullName;
      this.mPersonEmployeeNumber = ldInfo.mPersonEmployeeNumber;
      this.mPersonDepartmentID = ldInfo.mPersonDepartmentID;
      this.mPersonDepartmentDescription = ldInfo.mPersonDepartmentDescription;
      this.mPersonCustomerID = ldInfo.mPersonCustomerID;
      this.mPersonCustomerDescription = ldInfo.mPersonCustomerDescription;
      this.mPersonSupplierID = ldInfo.mPersonSupplierID;
      this.mPersonSupplierDescription = ldInfo.mPersonSupplierDescription;
      this.mPersonTitleID = ldInfo.mPersonTitleID;
      this.mPersonTitle = ldInfo.mPersonTitle;
      this.mPersonJobTitle = ldInfo.mPersonJobTitle;

      this.mTrainingEventTitle = ldInfo.mTrainingEventTitle;
      this.mTrainingEventID = ldInfo.mTrainingEventID;
      this.mTrainingEventCategoryID = ldInfo.mTrainingEventCategoryID;
      this.mTrainingEventCategoryDescription = ldInfo.mTrainingEventCategoryDescription;
      this.mTrainingEventDescription = ldInfo.mTrainingEventDescription;
      this.mTrainingEventIsRenewable = ldInfo.mTrainingEventIsRenewable;
      this.mTrainingEventIsRenewed = ldInfo.mTrainingEventIsRenewed;
      this.mTrainingEventRenewByDate.Text = ldInfo.mTrainingEventRenewByDate.Text;
      this.mTrainingEventCompletedDate.Text = ldInfo.mTrainingEventCompletedDate.Text;
      this.mTrainingEventScheduledDate.Text = ldInfo.mTrainingEventScheduledDate.Text;
      this.mTrainingEventTrainer = ldInfo.mTrainingEventTrainer;
      this.mTrainingEventTemplateID = ldInfo.mTrainingEventTemplateID;
      this.mTrainingEventRenewalScheduledDate.Text = ldInfo.mTrainingEventRenewalScheduledDate.Text;
      this.mTrainingEventTemplateAcademyURL = ldInfo.mTrainingEventTemplateAcademyURL;
    }

    /// <summary>
    /// Refreshes the row from an edited Person. The person's own fields are always taken. The event
    /// fields are taken only when the person's AllTrainingEvents has an item whose ID matches this
    /// row's ID. PersonID and the renewal scheduled date are not touched.
    /// </summary>
    internal void ApplyValues(Person person)
    {
      this.mPersonFullName = person.FullName;
      this.mPersonEmployeeNumber = person.Number;
      this.mPersonDepartmentID = person.DepartmentID;
      this.mPersonDepartmentDescription = person.DepartmentPath;
      this.mPersonCustomerID = person.CustomerID;
      this.mPersonCustomerDescription = person.CustomerPath;
      this.mPersonSupplierID = person.SupplierID;
      this.mPersonSupplierDescription = person.SupplierPath;
      this.mPersonTitleID = person.TitleID;
      this.mPersonTitle = person.TitleDescription;
      this.mPersonJobTitle = person.JobTitle;

      // this.ID is the person-training-event ID that Fetch read from column 0, so the lookup finds
      // the link record and not the training event itself.
      PersonTrainingEvent trainingEvent = (person.AllTrainingEvents as PersonTrainingEventsCollection).ItemByID(this.ID) as PersonTrainingEvent;

      if (trainingEvent != null)
      {
        this.mTrainingEventTitle = trainingEvent.Title;
        this.mTrainingEventID = trainingEvent.TrainingEventID;
        this.mTrainingEventCategoryID = trainingEvent.EventCategoryID;
        this.mTrainingEventCategoryDescription = trainingEvent.EventCategoryDescription;
        this.mTrainingEventDescription = trainingEvent.Description;
        this.mTrainingEventIsRenewable = trainingEvent.IsRenewable;
        this.mTrainingEventIsRenewed = trainingEvent.IsRenewed;
        this.mTrainingEventRenewByDate.Text = trainingEvent.RenewByDate;
        this.mTrainingEventCompletedDate.Text = trainingEvent.CompletedDate;
        this.mTrainingEventScheduledDate.Text = trainingEvent.ScheduledDate;
        this.mTrainingEventTrainer = trainingEvent.TrainerName;
        this.mTrainingEventTemplateID = trainingEvent.EventTemplateID;
      }

      // Raised after every refresh, even when no matching event was found, so observers can redraw
      // the row.
      NotifyEvent("EndUpdate", this);
    }

    /// <summary>
    /// Always fetches with textBased false.
    /// </summary>
    internal static PersonTrainingEventInfo GetPersonTrainingEventInfo(SafeDataReader reader)
    {
      PersonTrainingEventInfo obj = new PersonTrainingEventInfo();
      obj.Fetch(reader, false);
      return obj;
    }

    /// <summary>
    /// Makes a list of properties for selecting for a person training event info
    /// </summary>
    public static FieldCollection GetSelectProperties()
    {
      // Fetch reads these columns by position, so the trailing numbers are the reader indexes.
      // Inserting, removing or reordering a field here means changing the matching indexes in
      // Fetch.
      FieldCollection fields = new FieldCollection();
      fields.Add(new Field("PersonTrainingEvent.ID"));                                      //0
      fields.Add(new Field("PersonTrainingEvent.TrainingEventID"));                         //1
      fields.Add(new Field("PersonTrainingEvent.TrainingEventID.Title"));                   //2

      fields.Add(new Field("PersonTrainingEvent.TrainingEventID.EventCategoryID"));         //3
      fields.Add(new Field("PersonTrainingEvent.TrainingEventID.EventCategoryID.CalculatedPath")); //4

      fields.Add(new Field("PersonTrainingEvent.TrainingEventID.Description"));             //5
      fields.Add(new Field("PersonTrainingEvent.TrainingEventID.CompletedDate"));           //6
      fields.Add(new Field("PersonTrainingEvent.TrainingEventID.IsRenewable"));             //7
      fields.Add(new Field("PersonTrainingEvent.TrainingEventID.ScheduledDate"));           //8
      // Both the trainer person's name (9) and the trainer supplier's path (10) are selected.
      // Fetch keeps the person name and uses the supplier path only when the name is empty.
      fields.Add(new Field("PersonTrainingEvent.TrainingEventID.TrainerPersonID.FullName"));//9
      fields.Add(new Field("PersonTrainingEvent.TrainingEventID.TrainerSupplierID.CalculatedPath")); //10
      fields.Add(new Field("PersonTrainingEvent.TrainingEventID.EventTemplateID"));//11

      // IsRenewed and RenewByDate come from the person-training-event record, while the columns
      // above come from the linked training event.
      fields.Add(new Field("PersonTrainingEvent.IsRenewed"));                               //12
      fields.Add(new Field("PersonTrainingEvent.RenewByDate"));   //13

      fields.Add(new Field("PersonTrainingEvent.PersonID"));                           //14
      fields.Add(new Field("PersonTrainingEvent.PersonID.FullName"));                  //15
      fields.Add(new Field("PersonTrainingEvent.PersonID.Number"));                    //16
      fields.Add(new Field("PersonTrainingEvent.PersonID.DepartmentID"));              //17
      fields.Add(new Field("PersonTrainingEvent.PersonID.DepartmentID.CalculatedPath"));//18
      fields.Add(new Field("PersonTrainingEvent.PersonID.CustomerID"));                //19
      fields.Add(new Field("PersonTrainingEvent.PersonID.CustomerID.CalculatedPath")); //20
      fields.Add(new Field("PersonTrainingEvent.PersonID.SupplierID"));                //21
      fields.Add(new Field("PersonTrainingEvent.PersonID.SupplierID.CalculatedPath")); //22
      fields.Add(new Field("PersonTrainingEvent.PersonID.TitleID"));                   //23
      fields.Add(new Field("PersonTrainingEvent.PersonID.TitleID.Name"));              //24
      fields.Add(new Field("PersonTrainingEvent.PersonID.JobTitle"));                  //25
      fields.Add(new Field("PersonTrainingEvent.PersonID.IsPersonDeleted"));           //26

      fields.Add(new Field("PersonTrainingEvent.TrainingEventID.DocumentRevisionID"));//27
      fields.Add(new Field("PersonTrainingEvent.TrainingEventID.EventTemplateID.AcademyCourseRelativeURL"));//28

      return fields;
    }

    /// <summary>
    /// Populates the Person Training Event Info object with data from the database.
    /// </summary>
    protected override void Fetch(SafeDataReader reader, bool textBased)
    {
      // Column 0 becomes the row's ID, which the list and ApplyValues(Person) use to match rows to
      // a person's events.
      base.SetID(reader.GetInt32(0));
      mTrainingEventID = reader.GetInt32(1);
      mTrainingEventTitle = reader.GetString(2);
      mTrainingEventCategoryID = reader.GetInt32(3);
      mTrainingEventCategoryDescription = reader.GetString(4);
      mTrainingEventDescription = reader.GetString(5);
      // Passes the field's own EmptyIsMin (true from its initializer), so a missing value gives an
      // empty date that reads as MinValue.
      mTrainingEventCompletedDate = reader.GetSmartDate(6, mTrainingEventCompletedDate.EmptyIsMin);
      mTrainingEventIsRenewable = reader.GetBoolean(7);
      mTrainingEventScheduledDate = reader.GetSmartDate(8, mTrainingEventScheduledDate.EmptyIsMin);
      string trainerName = reader.GetString(9);
      string trainerSupplierName = reader.GetString(10);
      // For example, an empty trainer name with supplier path "Acme/Training" sets the trainer to
      // "Acme/Training". A non-empty name always takes priority.
      mTrainingEventTrainer = (string.IsNullOrEmpty(trainerName) ? trainerSupplierName : trainerName);
      mTrainingEventTemplateID = reader.GetInt32(11);
      mTrainingEventIsRenewed = reader.GetBoolean(12);
      mTrainingEventRenewByDate = reader.GetSmartDate(13, mTrainingEventRenewByDate.EmptyIsMin);
      
      mPersonID = reader.GetInt32(14);
      mPersonFullName = reader.GetString(15);
      mPersonEmployeeNumber = reader.GetString(16);
      // A null department or customer ID becomes -1, the value DepartmentOrganisationDescription
      // tests for.
      mPersonDepartmentID = reader.IsDBNull(17) ? -1 : reader.GetInt32(17);
      mPersonDepartmentDescription = reader.GetString(18);
      mPersonCustomerID = reader.IsDBNull(19) ? -1 : reader.GetInt32(19);
      mPersonCustomerDescription = reader.GetString(20);
      mPersonSupplierID = reader.GetInt32(21);
      mPersonSupplierDescription = reader.GetString(22);

      mPersonTitleID = reader.GetInt32(23);
      mPersonTitle = reader.GetString(24);
      mPersonJobTitle = reader.GetString(25);
      mPersonIsArchived = reader.GetBoolean(26);
      mDocumentRevisionID = reader.GetInt32(27);
      mTrainingEventTemplateAcademyURL = reader.GetString(28);
      // Runs an extra database query for each row that has both a template (ID of 0 or more) and a
      // completion date. Any other row keeps an empty renewal scheduled date.
      if (mTrainingEventTemplateID > -1 && !mTrainingEventCompletedDate.IsEmpty)
      {
        GetCalculatedScheduledDate();
      }

      // Called after all columns and the renewal query have been handled.
      base.Fetch(reader, textBased);
    }

    /// <summary>
    /// Opens its own connection, separate from the reader Fetch is using. It runs
    /// "SelectNextScheduledDate" with the template ID and the person ID, and stores the result as
    /// the renewal scheduled date.
    /// </summary>
    private void GetCalculatedScheduledDate()
    {
      using (IDbConnection connection = this.CreateConnection())
      {
        connection.Open();
        try
        {
          AdoHelper helper = AdoHelper.CreateHelper(this.Provider);

          object result = helper.ExecuteScalar(connection, "SelectNextScheduledDate", mTrainingEventTemplateID, mPersonID);
          // A null or DBNull result leaves the renewal date empty, so NextScheduledDateTime
          // returns MinValue for a completed event.
          if (result != null && result != DBNull.Value)
          {
            // The cast assumes a DateTime.
            mTrainingEventRenewalScheduledDate.Date = (DateTime)result;
          }
        }
        finally
        {
          // Closed in finally so the connection is released even if the query or the cast throws.
          // The using block then disposes it.
          connection.Close();
        }
      }
    }
#endregion

    /// <summary>
    /// Gets the current user's instance-specific permissions for the TrainingEvent securable type,
    /// scoped to this row's PersonID. ExtendedSecurityInfo is assigned first, and CanView is then
    /// passed this object to decide mCanView.
    /// </summary>
    protected override void ApplySecurity()
    {
      SecurityClient securityClient = SecurityClient.GetInstance();
      ExtendedSecurityInfo = securityClient.GetInstanceSpecificPermissions(IdentityUtils.GetCurrentUserSessionID(), SecurableObjectType.TrainingEvent,
        IdentityUtils.GetCurrentUserID(), this.PersonID, IdentityUtils.GetCurrentUserConnectionID());

      mCanView = securityClient.CanView(IdentityUtils.GetCurrentUserSessionID(), 
        this, SecurableCommandID.CanViewPersonTrainingEvent);        
    }
    #endregion
  }
}
