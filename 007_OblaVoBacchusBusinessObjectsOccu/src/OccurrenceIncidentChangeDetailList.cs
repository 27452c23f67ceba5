/*
 * A list of change details for data binding that forwards each collection call to a private
 * ArrayList, while the list-name and item-property queries are handed to TypedList together with
 * this list. The typed indexer reads with an as-cast, so any element that is not a change detail
 * comes back as null instead of throwing. The object-based members do not check types, so values
 * of any type can be stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using OblaVo.CommonStructures;
using System.Xml.Serialization;
using Csla;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using System.ComponentModel;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  [Serializable()]
  public class OccurrenceIncidentChangeDetailList : ITypedList, IList, ICollection, IEnumerable
  {
    /// <summary>
    /// Readonly, so SyncRoot, enumerators and every forwarded call always refer to this same
    /// backing store.
    /// </summary>
    private readonly ArrayList mList = new ArrayList();

    public OccurrenceIncidentChangeDetailList()
    {
    }

    #region ITypedList Members

    public string GetListName(PropertyDescriptor[] listAccessors)
    {
      return TypedList.GetListName(this, listAccessors);
    }

    public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
    {
      return TypedList.GetItemProperties(this, listAccessors);
    }


    #endregion

    public OccurrenceIncidentChangeDetail this[int index]
    {
      get
      {
        return mList[index] as OccurrenceIncidentChangeDetail;
      }
      set
      {
        // The value is stored without a type check, and an index outside 0..Count-1 throws from
        // ArrayList.
        mList[index] = value;
      }
    }

    #region ICollection Members


    public bool IsSynchronized
    {
      get { return mList.IsSynchronized; }
    }

    public int Count
    {
      get { return mList.Count; }
    }

    public void CopyTo(Array array, int index)
    {
      mList.CopyTo(array, index);
    }
    public object SyncRoot
    {
      get { return mList.SyncRoot; }
    }


    #endregion

    #region IEnumerable Members

    public IEnumerator GetEnumerator()
    {
      return mList.GetEnumerator();
    }

    #endregion

    #region IList Members

    /// <summary>
    /// A new ArrayList reports false here and for IsFixedSize, so both stay false and the list can
    /// always grow or shrink.
    /// </summary>
    public bool IsReadOnly
    {
      get { return mList.IsReadOnly; }
    }

    object IList.this[int index]
    {
      get
      {
        return mList[index];
      }
      set
      {
        mList[index] = value;
      }
    }


    public void RemoveAt(int index)
    {
      mList.RemoveAt(index);
    }

    public void Insert(int index, object value)
    {
      mList.Insert(index, value);
    }

    public void Remove(object value)
    {
      mList.Remove(value);
    }

    public bool Contains(object value)
    {
      return mList.Contains(value);
    }

    public void Clear()
    {
      mList.Clear();
    }

    public int IndexOf(object value)
    {
      return mList.IndexOf(value);
    }

    /// <summary>
    /// Returns the position of the new element, which is the count before the call; for example,
    /// adding to a list of 2 returns 2. Duplicates and null are accepted.
    /// </summary>
    public int Add(object value)
    {
      return mList.Add(value);
    }

    public bool IsFixedSize
    {
      get { return mList.IsFixedSize; }
    }

    #endregion


  }
}
