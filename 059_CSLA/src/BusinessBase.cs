using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace CSLA
{
  /// <summary>
  /// Base of the editable business objects: new/dirty/deleted/child state, broken rules, n-level
  /// undo and saving through the data portal.
  /// </summary>
  /// <remarks>
  /// BeginEdit copies every field of the object (from its own class down to this one) except
  /// [NotUndoable], [NonSerialized] and event fields; a field holding a BusinessBase or a
  /// BusinessCollectionBase is not copied but gets the BeginEdit itself, so undo cascades to
  /// child objects and lists. CancelEdit restores the last copy, ApplyEdit drops it.
  /// </remarks>
  [Serializable()]
  public abstract class BusinessBase : ICloneable, IEditableObject
  {
    private bool mIsNew = true;
    private bool mIsDeleted;
    private bool mIsDirty = true;
    [NotUndoable]
    private bool mIsChild;
    private BrokenRules.BrokenRulesList mBrokenRules = new BrokenRules.BrokenRulesList();
    [NotUndoable]
    private Hashtable mRuleHandlers = new Hashtable();
    [NotUndoable]
    private Stack mStateStack = new Stack();
    /// <summary>
    /// The edit level of the parent list when this child was added to it.
    /// </summary>
    [NotUndoable]
    internal int EditLevelAdded;
    [NotUndoable, NonSerialized()]
    private BusinessCollectionBase mParent;
    [NotUndoable, NonSerialized()]
    private EventHandler mIsDirtyChanged;
    [NotUndoable]
    private ArrayList mUpdatedList = new ArrayList();

    /// <summary>
    /// The object's key in the client cache (the ID it was fetched with).
    /// </summary>
    [NotUndoable]
    public int mOID;

    /// <summary>
    /// While set, data binding's IEditableObject calls are ignored; objects that take part in
    /// bound edits clear it.
    /// </summary>
    [NotUndoable]
    protected bool mSuspendIEditable = true;
    [NotUndoable]
    private bool mBindingEdit;

    #region State

    public bool IsNew
    {
      get { return mIsNew; }
    }

    public bool IsDeleted
    {
      get { return mIsDeleted; }
    }

    public virtual bool IsDirty
    {
      get { return mIsDirty; }
    }

    public virtual bool IsValid
    {
      get { return mBrokenRules.IsValid; }
    }

    public virtual bool IsSavable
    {
      get { return IsDirty && IsValid; }
    }

    public bool IsChild
    {
      get { return mIsChild; }
    }

    protected void MarkAsChild()
    {
      mIsChild = true;
    }

    protected void MarkNew()
    {
      mIsNew = true;
      mIsDeleted = false;
      MarkDirty();
    }

    protected void MarkOld()
    {
      mIsNew = false;
      MarkClean();
    }

    protected void MarkDeleted()
    {
      mIsDeleted = true;
      MarkDirty();
    }

    protected void UnDelete()
    {
      mIsDeleted = false;
    }

    protected void MarkDirty()
    {
      mIsDirty = true;
      OnIsDirtyChanged();
    }

    protected void MarkClean()
    {
      mIsDirty = false;
      OnIsDirtyChanged();
    }

    public event EventHandler IsDirtyChanged
    {
      add { mIsDirtyChanged = (EventHandler)Delegate.Combine(mIsDirtyChanged, value); }
      remove { mIsDirtyChanged = (EventHandler)Delegate.Remove(mIsDirtyChanged, value); }
    }

    protected virtual void OnIsDirtyChanged()
    {
      if (mIsDirtyChanged != null)
        mIsDirtyChanged(this, EventArgs.Empty);
    }

    /// <summary>
    /// Marks a root object for deletion; the next Save deletes it. A child is deleted by removing
    /// it from its parent list.
    /// </summary>
    public void Delete()
    {
      if (IsChild)
        throw new NotSupportedException("Can not directly mark a child object for deletion - use its parent collection");
      MarkDeleted();
    }

    internal void DeleteChild()
    {
      MarkDeleted();
    }

    /// <summary>
    /// The list holding this child object.
    /// </summary>
    protected BusinessCollectionBase Parent
    {
      get { return mParent; }
    }

    internal void SetParent(BusinessCollectionBase parent)
    {
      mParent = parent;
    }

    /// <summary>
    /// Other objects the last save changed, for the client cache to refresh.
    /// </summary>
    public ArrayList UpdatedList
    {
      get { return mUpdatedList; }
    }

    #endregion

    #region Broken rules

    protected BrokenRules.BrokenRulesList BrokenRules
    {
      get
      {
        mBrokenRules.mHandlers = mRuleHandlers;
        return mBrokenRules;
      }
    }

    public BrokenRules.RulesCollection BrokenRulesCollection
    {
      get { return mBrokenRules.BrokenRulesCollection; }
    }

    public BrokenRules.RulesCollection GetBrokenRulesCollection()
    {
      return mBrokenRules.BrokenRulesCollection;
    }

    public string BrokenRulesString
    {
      get { return mBrokenRules.ToString(); }
    }

    public string GetBrokenRulesString()
    {
      return mBrokenRules.ToString();
    }

    protected void ClearRules()
    {
      mBrokenRules.Clear();
    }

    protected void RemoveRule(string ruleName)
    {
      mBrokenRules.Remove(ruleName);
    }

    #endregion

    #region N-level undo

    protected int EditLevel
    {
      get { return mStateStack.Count; }
    }

    public void BeginEdit()
    {
      CopyState();
    }

    public void CancelEdit()
    {
      UndoChanges();
    }

    public void ApplyEdit()
    {
      AcceptChanges();
    }

    void IEditableObject.BeginEdit()
    {
      if (mSuspendIEditable || mBindingEdit) return;
      mBindingEdit = true;
      BeginEdit();
    }

    void IEditableObject.CancelEdit()
    {
      if (mSuspendIEditable || !mBindingEdit) return;
      mBindingEdit = false;
      CancelEdit();
    }

    void IEditableObject.EndEdit()
    {
      if (mSuspendIEditable || !mBindingEdit) return;
      mBindingEdit = false;
      ApplyEdit();
    }

    internal void CopyState()
    {
      Hashtable state = new Hashtable();
      foreach (FieldInfo field in UndoableFields())
      {
        object value = field.GetValue(this);
        if (value is BusinessBase)
          ((BusinessBase)value).CopyState();
        else if (value is BusinessCollectionBase)
          ((BusinessCollectionBase)value).CopyState();
        else
          state[FieldKey(field)] = value;
      }
      using (MemoryStream buffer = new MemoryStream())
      {
        new BinaryFormatter().Serialize(buffer, state);
        mStateStack.Push(buffer.ToArray());
      }
    }

    internal void UndoChanges()
    {
      if (EditLevel == 0)
        return;
      Hashtable state;
      using (MemoryStream buffer = new MemoryStream((byte[])mStateStack.Pop()))
        state = (Hashtable)new BinaryFormatter().Deserialize(buffer);
      foreach (FieldInfo field in UndoableFields())
      {
        object value = field.GetValue(this);
        if (value is BusinessBase)
          ((BusinessBase)value).UndoChanges();
        else if (value is BusinessCollectionBase)
          ((BusinessCollectionBase)value).UndoChanges();
        else if (state.Contains(FieldKey(field)))
          field.SetValue(this, state[FieldKey(field)]);
      }
      OnIsDirtyChanged();
    }

    internal void AcceptChanges()
    {
      if (EditLevel == 0)
        return;
      mStateStack.Pop();
      foreach (FieldInfo field in UndoableFields())
      {
        object value = field.GetValue(this);
        if (value is BusinessBase)
          ((BusinessBase)value).AcceptChanges();
        else if (value is BusinessCollectionBase)
          ((BusinessCollectionBase)value).AcceptChanges();
      }
    }

    private ArrayList UndoableFields()
    {
      ArrayList fields = new ArrayList();
      for (Type type = GetType(); type != typeof(BusinessBase).BaseType; type = type.BaseType)
      {
        foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
          if (!field.IsNotSerialized && !Attribute.IsDefined(field, typeof(NotUndoableAttribute)) &&
            !typeof(Delegate).IsAssignableFrom(field.FieldType))
            fields.Add(field);
        }
      }
      return fields;
    }

    private static string FieldKey(FieldInfo field)
    {
      return field.DeclaringType.FullName + "!" + field.Name;
    }

    #endregion

    #region Save, clone and serialization

    /// <summary>
    /// Saves a root object through the data portal and returns the saved object; a clean object
    /// is returned as it is.
    /// </summary>
    public virtual BusinessBase Save()
    {
      if (IsChild)
        throw new NotSupportedException("Can not directly save a child object");
      if (EditLevel > 0)
        throw new ApplicationException("Object is still being edited and can not be saved");
      if (!IsValid)
        throw new ValidationException("Object is not valid and can not be saved");
      if (IsDirty)
        return (BusinessBase)DataPortal.Update(this);
      return this;
    }

    /// <summary>
    /// A deep copy made by serialization (the undo copies included).
    /// </summary>
    public virtual object Clone()
    {
      return ObjectCloner.Clone(this);
    }

    [OnDeserialized()]
    private void OnDeserializedHandler(StreamingContext context)
    {
      Deserialized();
    }

    /// <summary>
    /// Runs once the object has been deserialized (a clone, or a copy from the data portal).
    /// </summary>
    protected virtual void Deserialized()
    {
    }

    #endregion

    #region Data portal

    protected virtual void DataPortal_Create(object criteria)
    {
      throw new NotSupportedException("Invalid operation - create not allowed");
    }

    protected virtual void DataPortal_Fetch(object criteria)
    {
      throw new NotSupportedException("Invalid operation - fetch not allowed");
    }

    protected virtual void DataPortal_Update()
    {
      throw new NotSupportedException("Invalid operation - update not allowed");
    }

    protected virtual void DataPortal_Delete(object criteria)
    {
      throw new NotSupportedException("Invalid operation - delete not allowed");
    }

    protected virtual void DataPortal_OnDataPortalInvoke(DataPortalEventArgs e)
    {
    }

    protected virtual void DataPortal_OnDataPortalInvokeComplete(DataPortalEventArgs e)
    {
    }

    #endregion
  }
}
