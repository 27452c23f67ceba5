/*
 * A managed-list item describing an occurrence report type. Fetch fills its fields either by
 * column name or by position after the base select columns, in the order GetSelectProperties
 * builds. The image and the job roles are lazy: Fetch and ResetChildCollections set them to null,
 * and LoadImageInfo or LoadJobRoles loads them on first use. DoGetLazyLoadData can supply
 * JobRolesCount without loading the roles. On save, DoBeforeUpdate makes sure an image container
 * exists, GetParametersCollection sends the fields and image bytes, DoModifyUpdate records
 * association events, and DoUpdateChildCollections saves the job roles only if they were loaded.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using Csla;
using Csla.Core;
using Csla.Data;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Occurrences;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.DataAccess;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  [Serializable()]
  [IsFactoryObject(false)]
  [IsManagedList()]
  [DefaultSearchFields("Name")]
  [DisplayColumns("Name")]
  public class ReportType : ManagedListItemBase<ReportType>, IImageProvider
  {
    #region Memeber Variables
    /// <summary>
    /// -1 means no report form; DoModifyUpdate treats only values above -1 as an association, and
    /// the sequence and template IDs below use the same starting value.
    /// </summary>
    int mReportFormID = -1;
    
    string mReportFormName = string.Empty;
    
    bool mReportFormIsActive;

    bool mReportFormIsArchived;
    
    int mOccurrenceNumberSequenceID = -1;

    int mIncidentNumberSequenceID = -1;

    int mIncidentTemplateID = -1;

    bool mLocationIsMandatory;

    bool mConfidentialByDefault;

    string mImageFileName;

    /// <summary>
    /// A new object starts with an empty container, while Fetch sets it to null so the stored image
    /// is read only when LoadImageInfo runs.
    /// </summary>
    private ImageDataContainer mImageInfo = ImageDataContainer.NewImageDataContainer();

    /// <summary>
    /// This is the cached job role count, and mJobRolesCountIsValid says whether it can be returned
    /// without loading the roles.
    /// </summary>
    int mJobRolesCount;
    bool mJobRolesCountIsValid;
    /// <summary>
    /// The collection starts empty for new objects; ResetChildCollections sets it to null, and
    /// FetchChildCollectionsFromReader or LoadJobRoles fills it.
    /// </summary>
    [RegisterNotify("___ALL_EVENTS___")]
    private ReportTypeJobRolesCollection mJobRoles = ReportTypeJobRolesCollection.NewReportTypeJobRolesCollection();

    bool mManagedType;
    #endregion

    private ReportType()
      : base(false)
    {
      // NewID gives the identity for an object that has not been stored yet.
      SetID(NewID);
    }

    #region Properties

    public bool ReportFormIsArchived
    {
      get
      {
        return mReportFormIsArchived;
      }
    }

    public int ReportFormID
    {
      get
      {
        return mReportFormID;
      }
      set
      {
        // Assigning the current value raises no change notification, and the other setters follow
        // the same pattern.
        if (value != mReportFormID)
        {
          mReportFormID = value;
          PropertyHasChanged("ReportType");
        }
      }
    }


    public string ReportFormName
    {
      get
      {
        return mReportFormName;
      }
    }

    public bool ReportFormIsActive
    {
      get
      {
        return mReportFormIsActive;
      }
    }

    public int OccurrenceNumberSequenceID
    {
      get
      {
        return mOccurrenceNumberSequenceID;
      }
      set
      {
        if (mOccurrenceNumberSequenceID != value)
        {
          mOccurrenceNumberSequenceID = value;
          PropertyHasChanged("OccurrenceNumberSequenceID");
        }
      }
    }

    public int IncidentNumberSequenceID
    {
      get
      {
        return mIncidentNumberSequenceID;
      }
      set
      {
        if (mIncidentNumberSequenceID != value)
        {
          mIncidentNumberSequenceID = value;
          PropertyHasChanged("IncidentNumberSequenceID");
        }
      }
    }

    public int IncidentTemplateID
    {
      get
      {
        return mIncidentTemplateID;
      }
      set
      {
        if (mIncidentTemplateID != value)
        {
          mIncidentTemplateID = value;
          PropertyHasChanged("IncidentTemplateID");
        }
      }
    }

    public bool LocationIsMandatory
    {
      get
      {
        return mLocationIsMandatory;
      }
      set
      {
        if (mLocationIsMandatory != value)
        {
          mLocationIsMandatory = value;
          PropertyHasChanged("LocationIsMandatory");
        }
      }
    }

    public bool ConfidentialByDefault
    {
      get
      {
        return mConfidentialByDefault;
      }
      set
      {
        if (mConfidentialByDefault != value)
        {
          mConfidentialByDefault = value;
          PropertyHasChanged("ConfidentialByDefault");
        }
      }
    }

    public string ImageFileName
    {
      get { return mImageFileName; }
      set
      {
        if (mImageFileName != value)
        {
          mImageFileName = value;
          PropertyHasChanged("ImageFileName");
        }
      }
    }

    public Byte[] ImageData
    {
      get
      {
        // The stored image is loaded first, so the first read on a fetched object goes to the
        // database.
        LoadImageInfo();
        return mImageInfo.ImageData;
      }
      set
      {
        // The container must exist before the bytes are written, so a fetched object loads its
        // stored image first.
        LoadImageInfo();
        mImageInfo.ImageData = value;
        PropertyHasChanged("ImageData");
      }
    }

    public void ClearImageData()
    {
      // Going through the properties means each change raises its own notification, but only a
      // value that actually differs triggers one.
      ImageData = null;
      ImageFileName = "";
    }

    public void SetImageData(string imageFileName, byte[] imageData)
    {
      ImageData = imageData;
      ImageFileName = imageFileName;
    }

    /// <summary>
    /// Once a container exists this does nothing, so new or already loaded objects never query
    /// here; otherwise it loads the image stored under this ID for "zReportType" and passes this
    /// object to CompleteLazyLoad.
    /// </summary>
    public void LoadImageInfo()
    {
      if (mImageInfo == null)
      {
        mImageInfo = ImageDataContainer.GetImageDataContainer(ID, "zReportType");
        mImageInfo.CompleteLazyLoad(this);
      }
    }

    public bool ManagedType
    {
      get
      {
        return mManagedType;
      }
      set
      {
        if (mManagedType != value)
        {
          mManagedType = value;
          PropertyHasChanged("ManagedType");
        }
      }
    }

    #endregion
    public ReportTypeJobRolesCollection JobRoles
    {
      // This can be null after ResetChildCollections, so callers that need the collection should
      // call LoadJobRoles first.
      get { return mJobRoles; }
    }

    public void LoadJobRoles()
    {
      if (mJobRoles == null)
      {
        mJobRoles = ReportTypeJobRolesCollection.GetReportTypeJobRolesCollection(this);
        mJobRoles.CompleteLazyLoad(this);
        // The cached count is marked stale so JobRolesCount recounts from the loaded collection.
        mJobRolesCountIsValid = false;
      }
    }

    public int JobRolesCount
    {
      get
      {
        // Example: after DoGetLazyLoadData reads 4, the flag is true and 4 is returned without
        // loading; otherwise the roles are loaded and their Count is cached.
        if (!mJobRolesCountIsValid)
        {
          LoadJobRoles();
          mJobRolesCount = mJobRoles.Count;
          mJobRolesCountIsValid = true;
        }
        return mJobRolesCount;
      }
    }

    protected override bool AlwaysCopyFrom(ReportType dbObj)
    {
      // This evaluates as (!local) == server, so it is true exactly when this object's count flag
      // differs from the server object's, for example false here and true there.
      return (!mJobRolesCountIsValid == dbObj.mJobRolesCountIsValid);
    }
    protected override void CopyValuesFrom(ReportType dbObj)
    {
      // The editable fields and the cached job role count are copied, but the report form name and
      // its active and archived flags are set only by Fetch.
      base.CopyValuesFrom(dbObj);
      mReportFormID = dbObj.ReportFormID;
      mOccurrenceNumberSequenceID = dbObj.OccurrenceNumberSequenceID;
      mIncidentNumberSequenceID = dbObj.mIncidentNumberSequenceID;
      mIncidentTemplateID = dbObj.mIncidentTemplateID;
      mLocationIsMandatory = dbObj.LocationIsMandatory;
      mConfidentialByDefault = dbObj.ConfidentialByDefault;
      mImageFileName = dbObj.ImageFileName;
      mJobRolesCount = dbObj.mJobRolesCount;
      mJobRolesCountIsValid = dbObj.mJobRolesCountIsValid;
      mManagedType = dbObj.mManagedType;
    }
    #region Factory Methods

    public static ReportType NewReportType()
    {
      return new ReportType();
    }

    public static ReportType GetReportType(int id)
    {
      // Because of the as cast, this yields null if the session returns some other type.
      return Session.Instance().GetObject(new DefaultCriteria(id, typeof(ReportType))) as ReportType;
    }
    
    internal static ReportType GetReportType(SafeDataReader reader)
    {
      ReportType item = new ReportType();
      // With textBased false, the reader is positional and laid out like GetSelectProperties.
      item.Fetch(reader, false);
      return item;
    }
    
    public static FieldCollection GetSelectProperties()
    {
      // This adds eleven fields after the base ones, and Fetch's positional branch reads them in
      // the same order, so the two lists must change together.
      FieldCollection list = GetSelectProperties(typeof(ReportType).Name, false);
      list.Add(new Field(string.Format("{0}.ReportFormID", typeof(ReportType).Name)));
      list.Add(new Field(string.Format("{0}.ReportFormID.FormName", typeof(ReportType).Name)));
      list.Add(new Field(string.Format("{0}.ReportFormID.IsActive", typeof(ReportType).Name)));
      list.Add(new Field(string.Format("{0}.ReportFormID.Archived", typeof(ReportType).Name)));
      list.Add(new Field(string.Format("{0}.OccurrenceNumberSequenceID", typeof(ReportType).Name)));
      list.Add(new Field(string.Format("{0}.IncidentNumberSequenceID", typeof(ReportType).Name)));
      list.Add(new Field(string.Format("{0}.OccurrenceIncidentTemplateID", typeof(ReportType).Name)));
      list.Add(new Field(string.Format("{0}.LocationIsMandatory", typeof(ReportType).Name)));
      list.Add(new Field(string.Format("{0}.ConfidentialByDefault", typeof(ReportType).Name)));
      list.Add(new Field(string.Format("{0}.ImageFileName", typeof(ReportType).Name)));
      list.Add(new Field(string.Format("{0}.ManagedType", typeof(ReportType).Name)));
      return list;
    }

    /// <summary>
    /// Viewing is always allowed for report types.
    /// </summary>
    protected override void ApplySecurity()
    {
      mCanView = true;
    }

    #endregion

    #region Serialisation

    public override bool IsHierarchical
    {
      get
      {
        return false;
      }
    }

    protected override void Fetch(SafeDataReader reader, bool textBased)
    {
      if (textBased)
      {
        // Text readers are read by column name, so the order here does not matter; note that the
        // template column is named OccurrenceIncidentTemplateID.
        mReportFormID = reader.GetInt32("ReportFormID");
        mReportFormName = reader.GetString("ReportFormName");
        mReportFormIsActive = reader.GetBoolean("ReportFormIsActive");
        mOccurrenceNumberSequenceID = reader.GetInt32("OccurrenceNumberSequenceID");
        mIncidentNumberSequenceID = reader.GetInt32("IncidentNumberSequenceID");
        mIncidentTemplateID = reader.GetInt32("OccurrenceIncidentTemplateID");
        mReportFormIsArchived = reader.GetBoolean("ReportFormIsArchived");
        mLocationIsMandatory = reader.GetBoolean("LocationIsMandatory");
        mConfidentialByDefault = reader.GetBoolean("ConfidentialByDefault");
        mImageFileName = reader.GetString("ImageFileName");
        mManagedType = reader.GetBoolean("ManagedType");
      }
      else
      {
        // Positional values start right after the base columns: with 5 base fields, ReportFormID
        // is at index 5, archived at 8 and ManagedType at 15.
        int index = GetSelectProperties(typeof(ReportType).Name, false).Count;
        mReportFormID = reader.GetInt32(index++);
        mReportFormName = reader.GetString(index++);
        mReportFormIsActive = reader.GetBoolean(index++);
        mReportFormIsArchived = reader.GetBoolean(index++);
        mOccurrenceNumberSequenceID = reader.GetInt32(index++);
        mIncidentNumberSequenceID = reader.GetInt32(index++);
        mIncidentTemplateID = reader.GetInt32(index++);
        mLocationIsMandatory = reader.GetBoolean(index++);
        mConfidentialByDefault = reader.GetBoolean(index++);
        mImageFileName = reader.GetString(index++);
        mManagedType = reader.GetBoolean(index);
      }
      // The image is dropped so it is loaded lazily on next access, and base.Fetch runs only after
      // the local fields are set.
      mImageInfo = null;
      base.Fetch(reader, textBased);
    }

    protected override void DoGetLazyLoadData()
    {
      // The first column of the first result set is the job role count; if there is no row, the
      // cached count stays invalid.
      using (SafeDataReader reader =  new SafeDataReader(DatabaseHelper.ExecuteReader("SelectReportTypeLazyLoadData", 
                                                                                      ConnectionFactory.GetParameter("ID", ID, -1, "Sql"), ConnectionID)))
      {
        if (reader.Read())
        {
          mJobRolesCount = reader.GetInt32(0);
          mJobRolesCountIsValid = true;
        }
        reader.NextResult();
      }

    }

    protected override void FetchChildCollectionsFromReader(SafeDataReader reader)
    {
      base.FetchChildCollectionsFromReader(reader);
      // The reader moves past the result set the base consumed, so the job roles are read from the
      // next one.
      reader.NextResult();
      mJobRoles = ReportTypeJobRolesCollection.GetReportTypeJobRolesCollection(reader);

    }

    protected override void ResetChildCollections()
    {
      // With the roles set to null, LoadJobRoles fetches them again when they are next needed.
      mJobRoles = null;
    }


    #endregion

    #region Update

    protected override void DoBeforeUpdate(UpdateEventArgs args)
    {
      // A fetched object whose image was never touched has no container, so a fresh one marked
      // with SetOld gives GetParametersCollection something to read.
      if (mImageInfo == null)
      {
        mImageInfo = ImageDataContainer.NewImageDataContainer();
        mImageInfo.SetOld();
      }
      base.DoBeforeUpdate(args);
    }

    protected override void DoModifyUpdate(UpdateEventArgs args)
    {
      base.DoModifyUpdate(args);
      // The server object's values are compared with the local ones to detect changed
      // associations.
      ReportType serverReportType = (ReportType)(object)args.ServerObject;
      // Example: a stored form 7 with a local -1 adds DisassociateFromForm, while a local 9 adds
      // AssociatedToForm.
      if (serverReportType.ReportFormID != mReportFormID)
        args.AddEvent(typeof(ReportType).Name, mReportFormID > -1 ? "AssociatedToForm" : "DisassociateFromForm");
      if (serverReportType.IncidentTemplateID != mIncidentTemplateID)
        args.AddEvent(typeof(ReportType).Name, mIncidentTemplateID > -1 ? "AssociatedToTemplate" : "DisassociateFromTemplate");
    }

    protected override void DoUpdateChildCollections(UpdateEventArgs args)
    {
      // Null means the roles were never loaded, so no role changes are saved.
      if (mJobRoles != null)
        mJobRoles.Update(this, args);
    }
    

    protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
    {
      // A delete sends only the base parameters.
      if (updateType == BusinessBaseUpdateType.Delete)
        return base.GetParametersCollection(updateType);
      Collection<IDataParameter> col = base.GetParametersCollection(updateType);
      col.Add(ConnectionFactory.GetParameter("ReportFormID", mReportFormID, -1, "Sql"));
      col.Add(ConnectionFactory.GetParameter("OccurrenceNumberSequenceID", OccurrenceNumberSequenceID, -1, "Sql"));
      col.Add(ConnectionFactory.GetParameter("IncidentNumberSequenceID", IncidentNumberSequenceID, -1, "Sql"));
      col.Add(ConnectionFactory.GetParameter("IncidentTemplateID", IncidentTemplateID, -1, "Sql"));
      // The third argument matches each field's starting value: -1 for the IDs, string.Empty for
      // the file name and null for the flags.
      col.Add(ConnectionFactory.GetParameter("LocationIsMandatory", mLocationIsMandatory, null, "Sql"));
      col.Add(ConnectionFactory.GetParameter("ConfidentialByDefault", mConfidentialByDefault, null, "Sql"));
      col.Add(ConnectionFactory.GetParameter("ImageFileName", mImageFileName, string.Empty, "Sql"));
      col.Add(ConnectionFactory.GetParameter("ManagedType", mManagedType, null, "Sql"));
      // Only a modify sends UseImageData, taken from the container's IsDirty, but the image bytes
      // are sent on every insert and modify.
      if (updateType == BusinessBaseUpdateType.Modify)
        col.Add(ConnectionFactory.GetParameter("UseImageData", mImageInfo.IsDirty, null, "Sql"));
      IDataParameter param = ConnectionFactory.GetParameter("ImageData", mImageInfo.ImageData, null, "Sql");
      param.DbType = DbType.Binary;
      col.Add(param);
       
      return col;
    }


    #endregion

    /// <summary>
    /// Module and ObjectType place this type under occurrences and the occurrence report type for
    /// security.
    /// </summary>
    protected override ModuleKey Module
    {
      get
      {
        return ModuleKey.Occurrences;
      }
    }

    protected override SecurableObjectType ObjectType
    {
      get
      {
        return SecurableObjectType.OccurrenceReportType;
      }
    }
  }
}
