using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace CSLA
{
  /// <summary>
  /// Base of the editable lists of child objects. A removed child is marked deleted and kept in
  /// deletedList until the list is saved. The list is dirty when a child is dirty or deleted, and
  /// valid when every child is. BeginEdit/CancelEdit/ApplyEdit cascade to the children; CancelEdit
  /// drops children added since the matching BeginEdit and brings back those removed.
  /// </summary>
  [Serializable()]
  public abstract class BusinessCollectionBase : Core.SortableCollectionBase, ICloneable
  {
    protected ArrayList deletedList = new ArrayList();
    protected bool mLazyLoaded;
    private bool mIsChild;
    private int mEditLevel;
    /// <summary>
    /// True while undo moves children in and out, so that is not taken for an edit.
    /// </summary>
    [NonSerialized()]
    private bool mUndoing;

    public virtual bool IsDirty
    {
      get
      {
        if (deletedList.Count > 0)
          return true;
        foreach (BusinessBase child in List)
        {
          if (child.IsDirty)
            return true;
        }
        return false;
      }
    }

    public virtual bool IsValid
    {
      get
      {
        foreach (BusinessBase child in List)
        {
          if (!child.IsValid)
            return false;
        }
        return true;
      }
    }

    public bool IsChild
    {
      get { return mIsChild; }
    }

    protected void MarkAsChild()
    {
      mIsChild = true;
    }

    public bool Contains(BusinessBase item)
    {
      return List.Contains(item);
    }

    public bool ContainsDeleted(BusinessBase item)
    {
      return deletedList.Contains(item);
    }

    /// <summary>
    /// Removes the child like List.Remove: it is marked deleted and kept in deletedList.
    /// </summary>
    protected void RemoveChild(BusinessBase child)
    {
      List.Remove(child);
    }

    protected override void OnInsert(int index, object value)
    {
      BusinessBase child = value as BusinessBase;
      if (child != null)
      {
        if (!mUndoing)
          child.EditLevelAdded = mEditLevel;
        child.SetParent(this);
      }
      base.OnInsert(index, value);
    }

    protected override void OnRemove(int index, object value)
    {
      BusinessBase child = value as BusinessBase;
      if (child != null && !mUndoing)
      {
        child.DeleteChild();
        deletedList.Add(child);
      }
      base.OnRemove(index, value);
    }

    #region N-level undo

    protected int EditLevel
    {
      get { return mEditLevel; }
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

    internal void CopyState()
    {
      mEditLevel++;
      foreach (BusinessBase child in List)
        child.CopyState();
      foreach (BusinessBase child in deletedList)
        child.CopyState();
    }

    internal void UndoChanges()
    {
      if (mEditLevel == 0)
        return;
      mEditLevel--;
      mUndoing = true;
      try
      {
        for (int index = List.Count - 1; index >= 0; index--)
        {
          BusinessBase child = (BusinessBase)List[index];
          child.UndoChanges();
          if (child.EditLevelAdded > mEditLevel)
            List.RemoveAt(index);
        }
        for (int index = deletedList.Count - 1; index >= 0; index--)
        {
          BusinessBase child = (BusinessBase)deletedList[index];
          child.UndoChanges();
          if (child.EditLevelAdded > mEditLevel)
            deletedList.RemoveAt(index);
          else if (!child.IsDeleted)
          {
            deletedList.RemoveAt(index);
            List.Add(child);
          }
        }
      }
      finally
      {
        mUndoing = false;
      }
    }

    internal void AcceptChanges()
    {
      if (mEditLevel == 0)
        return;
      mEditLevel--;
      foreach (BusinessBase child in List)
      {
        child.AcceptChanges();
        if (child.EditLevelAdded > mEditLevel)
          child.EditLevelAdded = mEditLevel;
      }
      foreach (BusinessBase child in deletedList)
      {
        child.AcceptChanges();
        if (child.EditLevelAdded > mEditLevel)
          child.EditLevelAdded = mEditLevel;
      }
    }

    #endregion

    #region Clone and serialization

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
    /// Runs once the list has been deserialized; the children get their parent link back.
    /// </summary>
    protected virtual void Deserialized()
    {
      foreach (object child in List)
      {
        if (child is BusinessBase)
          ((BusinessBase)child).SetParent(this);
      }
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
