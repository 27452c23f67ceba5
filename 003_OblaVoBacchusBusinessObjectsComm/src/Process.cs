using System;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
 /// <summary>
 /// Process item with four child collections. Each starts as a new empty collection. Fetch loads
 /// them from the database when the user may view and textBased is true; otherwise they are set to
 /// null and loaded on first property access, which registers this process with the loaded
 /// collection. DoUpdateChildCollections forwards updates only to collections that are present.
 /// Instances come from NewProcess with a fresh session ID, from GetProcess through Session2, or
 /// from a reader row.
 /// </summary>
 [Serializable()]
  public class Process : ManagedListItemBase
  {
    #region Attributes

    /// <summary>
    /// The initializer gives a new process an empty collection without any database call.
    /// </summary>
    [AutoObserve, AutoDispose]
    private ProcessDepartmentsCollection mProcessDepartmentsCollection = ProcessDepartmentsCollection.NewProcessDepartmentsCollection();

    [AutoObserve, AutoDispose]
    private ProcessAreaOfStandardsCollection mProcessAreaOfStandardsCollection = ProcessAreaOfStandardsCollection.NewProcessAreaOfStandardsCollection();

    [AutoObserve, AutoDispose]
    private ProcessOtherSubjectsCollection mProcessOtherSubjectsCollection = ProcessOtherSubjectsCollection.NewProcessOtherSubjectsCollection();

    [AutoObserve, AutoDispose]
    private ProcessDocumentsCollection mProcessDocumentsCollection = ProcessDocumentsCollection.NewProcessDocumentsCollection();

    #endregion

    #region Constructors

    /// <summary>
    /// Field initializers run before the constructor body, so RegisterToObjects sees the four
    /// initial collections.
    /// </summary>
    private Process() : base(true) { RegisterToObjects(); }

    private Process(int newID) : base(newID, true) { RegisterToObjects(); }
    #endregion

    #region Properties

    /// <summary>
    /// Reports false only after FetchChildren(false) has cleared the field and before the getter
    /// reloads it.
    /// </summary>
    public bool ProcessDepartmentsCollectionLoaded
    {
      get { return mProcessDepartmentsCollection != null; }
    }

    [ChildCollectionName("Department"), Visibility(VisibilityTargets.Common)]
    public ProcessDepartmentsCollection ProcessDepartmentsCollection
    {
      get
      {
        if (mProcessDepartmentsCollection == null)
        {
          // Lazy path: the collection is loaded for this process and registered individually,
          // since RegisterToObjects is not called here.
          mProcessDepartmentsCollection = ProcessDepartmentsCollection.GetProcessDepartmentsCollection(this);
          mProcessDepartmentsCollection.Register(this);
        }

        return mProcessDepartmentsCollection;
      }
    }

    public bool ProcessAreaOfStandardsCollectionLoaded
    {
      get { return mProcessAreaOfStandardsCollection != null; }
    }

    [ChildCollectionName("AreaOfStandard"), Visibility(VisibilityTargets.Common)]
    public ProcessAreaOfStandardsCollection ProcessAreaOfStandardsCollection
    {
      get
      {
        if (mProcessAreaOfStandardsCollection == null)
        {
          mProcessAreaOfStandardsCollection = ProcessAreaOfStandardsCollection.GetProcessAreaOfStandardsCollection(this);
          mProcessAreaOfStandardsCollection.Register(this);
        }

        return mProcessAreaOfStandardsCollection;
      }
    }

    public bool ProcessOtherSubjectsCollectionLoaded
    {
      get { return mProcessOtherSubjectsCollection != null; }
    }

    [ChildCollectionName("OtherSubject"), Visibility(VisibilityTargets.Common)]
    public ProcessOtherSubjectsCollection ProcessOtherSubjectsCollection
    {
      get
      {
        if (mProcessOtherSubjectsCollection == null)
        {
          mProcessOtherSubjectsCollection = ProcessOtherSubjectsCollection.GetProcessOtherSubjectsCollection(this);
          mProcessOtherSubjectsCollection.Register(this);
        }

        return mProcessOtherSubjectsCollection;
      }
    }

    public bool ProcessDocumentsCollectionLoaded
    {
      get { return mProcessDocumentsCollection != null; }
    }

    [ChildCollectionName("Document"), Visibility(VisibilityTargets.Common)]
    public ProcessDocumentsCollection ProcessDocumentsCollection
    {
      get
      {
        if (mProcessDocumentsCollection == null)
        {
          mProcessDocumentsCollection = ProcessDocumentsCollection.GetProcessDocumentsCollection(this);
          mProcessDocumentsCollection.Register(this);
        }

        return mProcessDocumentsCollection;
      }
    }

    #endregion

    #region Factory Methods

    public static Process NewProcess()
    {
      return new Process(Session2.NewID);
    }

    public static Process GetProcess(int ID)
    {
      return Session2.Instance().GetObject(new DefaultCriteria(ID, typeof (Process))) as Process;
    }

    internal static Process GetProcess(SafeDataReader reader)
		{
			Process obj = new Process();
			// textBased is false, so FetchChildren clears all four collections and each loads on
			// first access.
			obj.Fetch(reader, false);
      return obj;
    }

    #endregion

    #region Data Access

    public static FieldCollection GetSelectProperties()
    {
      // Uses the type name "Process" as the key for its select fields.
      return GetSelectProperties(typeof(Process).Name, true);
    }

    protected override void Fetch(SafeDataReader reader, bool textBased)
    {
      base.Fetch(reader, textBased);

      // When mCanView is false the children are left untouched and keep their initial empty
      // collections.
      if (mCanView)
      {
        FetchChildren(textBased);
      }
    }

    private void FetchChildren(bool load)
    {
      if (load)
      {
        mProcessDepartmentsCollection = ProcessDepartmentsCollection.GetProcessDepartmentsCollection(this);
        mProcessAreaOfStandardsCollection = ProcessAreaOfStandardsCollection.GetProcessAreaOfStandardsCollection(this);
        mProcessOtherSubjectsCollection = ProcessOtherSubjectsCollection.GetProcessOtherSubjectsCollection(this);
        mProcessDocumentsCollection = ProcessDocumentsCollection.GetProcessDocumentsCollection(this);
        // Registration is repeated because the four new instances differ from those registered in
        // the constructor.
        RegisterToObjects();
      }
      else
      {
        mProcessDepartmentsCollection = null;
        mProcessAreaOfStandardsCollection = null;
        mProcessOtherSubjectsCollection = null;
        mProcessDocumentsCollection = null;
      }
    }

    protected override void DoUpdateChildCollections(UpdateEventArgs args)
    {
      // Collections that are still null are skipped, so unloaded children are neither loaded nor
      // updated.
      if (mProcessDepartmentsCollection != null)
        mProcessDepartmentsCollection.Update(this, args);
      if (mProcessAreaOfStandardsCollection != null)
        mProcessAreaOfStandardsCollection.Update(this, args);
      if (mProcessOtherSubjectsCollection != null)
        mProcessOtherSubjectsCollection.Update(this, args);
      if (mProcessDocumentsCollection != null)
        mProcessDocumentsCollection.Update(this, args);
    }

    #endregion

    protected override SecurableObjectType ObjectType
    {
      get { return SecurableObjectType.QMSProcess; }
    }

    protected override ModuleKey Module
    {
      get { return ModuleKey.Common; }
    }

  }
}
