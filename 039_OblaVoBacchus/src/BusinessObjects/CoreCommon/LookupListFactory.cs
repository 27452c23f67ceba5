using System;
using System.Linq;
using System.Collections;
using System.ComponentModel;
using System.Reflection;

using OblaVo.CommonInterfaces;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.ReferenceListCache;
using OblaVo.CSLAUtils.Session;
using OblaVo.CSLAUtils.TypeFactory;

using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.CoreCommon
{
  /// <summary>
  /// A factory for creating hierarchical and non-hierarchical lookup lists. Each lookup
  /// list can also contain associated object type items in addition to the general
  /// identifier, name, and description fields stored in a lookup list.
  /// </summary>
  public partial class LookupListFactory : IReferenceListFactory 
  {
    /// <summary>
    /// Provides a re-usable singleton instance of the lookup list factory.
    /// </summary>
    public static readonly LookupListFactory Instance = new LookupListFactory();

    /// <summary>
    /// Data structure used by the factory to store lookup list registration data.
    /// </summary>
    private Hashtable mLookupListHash = new Hashtable();

    /// <summary>
    /// Gets the lookup list hash.
    /// </summary>
    /// <value>The lookup list hash.</value>
    public Hashtable LookupListHash
    {
      // The live registration table is exposed. Entries are expected to be LookupListDescriptor,
      // and any other kind of value reads as unregistered.
      get
      {
        return (mLookupListHash);
      }
    }

    /// <summary>
    /// A private constructor makes Instance the only factory.
    /// </summary>
    private LookupListFactory()
    {
      ReferenceListCache.Instance.ReferenceListFactory = this;
    }

    /// <summary>
    /// This is an explicit interface implementation, so callers of the reference-list cache get the
    /// same lists without a public NewReferenceList member.
    /// </summary>
    IList IReferenceListFactory.NewReferenceList(string listTypeName)
    {
      return ( this.NewLookupList(listTypeName) );
    }

    /// <summary>
    /// Creates a new instance of a lookup list.
    /// </summary>
    /// <param name="typeName">The lookup list type name to be created.</param>
    /// <returns>Returns a new instance of a BacchusLookupCollectionBase lookup list.</returns>
    public BacchusLookupCollectionBase NewLookupList(string typeName)
    {
      // The name is looked up in the registration table, not resolved as a CLR type. An
      // unregistered name returns null.
      LookupListDescriptor listDescriptor = this.LookupListHash[typeName] as LookupListDescriptor;

      if (listDescriptor != null)
      {
        // By convention this calls "New" + type name with no parameters. For example, a type named
        // StateList must provide NewStateList().
        string methodName = string.Format("New{0}", listDescriptor.ListType.Name);
        MethodInfo newMethod = listDescriptor.ListType.GetMethod(methodName, new Type[] { });
        if (newMethod != null)
        {
          return (newMethod.Invoke(null, null) as BacchusLookupCollectionBase);
        }
      }

      return (null);
    }

    /// <summary>
    /// Creates a new instance of a lookup list with paging provided if the list type in question
    /// supports server-side paging.
    /// </summary>
    /// <param name="typeName">The lookup list type name to be created.</param>
    /// <param name="canBePaged">Indicates if the list type in question can be paged with server-side paging.</param>
    /// <returns>Returns a new instance of a BacchusLookupCollectionBase lookup list.</returns>
    public BacchusLookupCollectionBase NewLookupList(string typeName, out bool canBePaged)
    {
      // The list is created first, so canBePaged stays false whenever creation fails, even if a
      // Page method exists.
      BacchusLookupCollectionBase list = this.NewLookupList(typeName);

      canBePaged = false;

      if (list != null)
      {
        LookupListDescriptor listDescriptor = this.LookupListHash[typeName] as LookupListDescriptor;

        if (listDescriptor != null)
        {
          Type listType = listDescriptor.ListType;
          string methodName = string.Format("Page{0}", listType.Name);
          Type[] types = new Type[] { typeof(Condition), typeof(ListPagedCallback), typeof(object) };
          // A list is pageable only if its static Page method matches the parameters (Condition,
          // ListPagedCallback, object) exactly.
          canBePaged = listType.GetMethod(methodName, types) != null;
        }
      }

      return (list);
    }

    /// <summary>
    /// Gets a lookup list for the given list type.
    /// </summary>
    /// <param name="type">The item type/list type to be fetched.</param>
    /// <returns>Returns the lookup list corresponding to the registered type name passed in.</returns>
    public IList GetLookupList(string type)
    {
      // The null cast picks the Condition overload, which is declared in another part of this
      // partial class.
      return GetLookupList(type, null as Condition);
    }

    /// <summary>
    /// Pages the list.
    /// </summary>
    /// <param name="listName">Name of the list.</param>
    /// <param name="condition">The condition.</param>
    /// <param name="listPaged">The list paged.</param>
    /// <param name="state">The state.</param>
    public void PageList(string listName, Condition condition, ListPagedCallback listPaged, Object state)
    {
      LookupListDescriptor listDescriptor = this.LookupListHash[listName] as LookupListDescriptor;

      if (listDescriptor != null)
      {
        Type listType = listDescriptor.ListType;
        if (listType != null)
        {
          string methodName = string.Format("Page{0}", listType.Name);
          Type[] types = new Type[] { typeof(Condition), typeof(ListPagedCallback), typeof(object) };
          MethodInfo method = listType.GetMethod(methodName, types);
          if (method != null)
          {
            object[] parameters = new object[] { condition, listPaged, state };
            // The return value is ignored. Results reach the caller only through the listPaged
            // callback, and nothing at all happens when the method is missing.
            method.Invoke(null, parameters);
          }
        }
      }
    }

    /// <summary>
    /// Begins the page list.
    /// </summary>
    /// <param name="listName">Name of the list.</param>
    /// <param name="condition">The condition.</param>
    /// <param name="listPaged">The list paged.</param>
    /// <param name="callback">The callback.</param>
    /// <param name="state">The state.</param>
    /// <returns>Returns an IList blocking list object.</returns>
    public IList BeginPageList(string listName, Condition condition, ListPagedCallback listPaged, AsyncCallback callback, Object state)
    {
      IList list = null;
      LookupListDescriptor listDescriptor = this.LookupListHash[listName] as LookupListDescriptor;
      if (listDescriptor != null)
      {
        Type listType = listDescriptor.ListType;
        if (listType != null)
        {
          string methodName = string.Format("BeginPage{0}", listType.Name);
          Type[] types = new Type[] { typeof(Condition), typeof(ListPagedCallback), typeof(AsyncCallback), typeof(object) };
          MethodInfo method = listType.GetMethod(methodName, types);
          if (method != null)
          {
            object[] parameters = new object[] { condition, listPaged, callback, state };
            // The begin call runs before the empty list is created. The returned list is a new
            // instance, not one that the paging call fills.
            method.Invoke(null, parameters);
            // A null result means either that the list is unregistered or that there is no
            // matching BeginPage method.
            list = this.NewLookupList(listName);
          }
        }
      }

      return (list);
    }

    /// <summary>
    /// Ends the page list.
    /// </summary>
    /// <param name="listName">Name of the list.</param>
    /// <param name="result">The result.</param>
    public void EndPageList(string listName, IAsyncResult result)
    {
      LookupListDescriptor listDescriptor = this.LookupListHash[listName] as LookupListDescriptor;

      if (listDescriptor != null)
      {
        Type listType = listDescriptor.ListType;
        if (listType != null)
        {
          string methodName = string.Format("EndPage{0}", listType.Name);
          Type[] types = new Type[] { typeof(IAsyncResult) };
          MethodInfo method = listType.GetMethod(methodName, types);
          if (method != null)
          {
            object[] parameters = new object[] { result };
            method.Invoke(null, parameters);
          }
        }
      }
    }

    /// <summary>
    /// Gets the lookup list.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="id">The id.</param>
    /// <returns>IReferenceItem.</returns>
    public IReferenceItem GetLookupList(string type, int id)
    {
      // The cached list is tried first. The per-ID Get method is called only on a cache miss.
      IReferenceItem lookupItem = this.GetListItem(type, id);
      if (lookupItem == null)
      {
        LookupListDescriptor listDescriptor = this.LookupListHash[type] as LookupListDescriptor;

        if (listDescriptor != null)
        {
          Type listType = listDescriptor.ListType;
          if (listType != null)
          {
            string methodName = string.Format("Get{0}", listType.Name);
            Type[] types = new Type[] { typeof(int) };
            MethodInfo method = listType.GetMethod(methodName, types);
            if (method != null)
            {
              object[] parameters = new object[] { id };

              IList list = method.Invoke(null, parameters) as IList;

              // Only the first item of the fetched list is used. An empty result falls through and
              // returns null.
              if (list != null && list.Count > 0)
                return (list[0] as IReferenceItem);
            }
          }
        }
      }

      return (lookupItem);
    }

    /// <summary>
    /// Gets the data item from the cached list of lookup items, given a list of lookup items, its type and an ID to filter on.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="key">The key.</param>
    /// <returns>IReferenceItem.</returns>
    public IReferenceItem GetListItem(string type, int key)
    {
      // "ID" is the default key property. A searchable list can name a different one through
      // ValueMember.
      string valueMember = "ID";

      IList list = ReferenceListCache.Instance.GetList(type);

      if (list != null)
      {
        ISearchableLookupList searchableList = list as ISearchableLookupList;
        if (searchableList != null)
          valueMember = searchableList.ValueMember;

        // Without an ITypedList, the properties come from the first item, so an empty cached list
        // gives null here and the lookup misses.
        PropertyDescriptorCollection props = this.GetSourceProperties(list);
        if (props != null)
        {
          // An unknown valueMember gives a null descriptor, which FindIndexForKey turns into -1.
          int i = this.FindIndexForKey(list, props[valueMember], key);
          if (i >= 0)
            return (list[i] as IReferenceItem);
          else
            return null;
        }
      }

      return null;
    }

    /// <summary>
    /// Gets the source properties.
    /// </summary>
    /// <param name="list">The list.</param>
    /// <returns>PropertyDescriptorCollection.</returns>
    protected virtual PropertyDescriptorCollection GetSourceProperties(object list)
    {
      // An ITypedList gives its properties even when it has no items. Otherwise at least one item
      // is needed to read properties from.
      if (list is ITypedList)
      {
        return ((list as ITypedList).GetItemProperties(null));
      }

      IList il = list as IList;
      if ((il != null) && (il.Count > 0))
      {
        PropertyDescriptorCollection propertyDescriptorCollection = TypeDescriptor.GetProperties(il[0]);
        if (propertyDescriptorCollection == null || propertyDescriptorCollection.Count == 0)
        {
          return (null);
        }
        else
        {
          return (propertyDescriptorCollection);
        }
      }
      else
      {
        return (null);
      }
    }

    /// <summary>
    /// Finds the index for key.
    /// </summary>
    /// <param name="list">The list.</param>
    /// <param name="propDesc">The prop desc.</param>
    /// <param name="key">The key.</param>
    /// <returns>System.Int32.</returns>
    public int FindIndexForKey(IList list, PropertyDescriptor propDesc, int key)
    {
      // Keys below 1 are never matched, so an ID of 0 or a negative ID always returns -1.
      if (list.Count == 0 || propDesc == null || key < 1)
        return (-1);

      for (int i = 0; i < list.Count; i++)
      {
        object listItem = list[i];
        // Equals boxes key as an int, so a property of another numeric type (for example long)
        // never matches. A null property value throws here.
        if (propDesc.GetValue(listItem).Equals(key))
          return i;
      }

      return (-1);
    }

    /// <summary>
    /// Gets the list descriptor.
    /// </summary>
    /// <param name="listName">Name of the list.</param>
    /// <returns>A LookupListDescriptor class.</returns>
    public LookupListDescriptor GetListDescriptor(string listName)
    {
      LookupListDescriptor listDescriptor = this.LookupListHash[listName] as LookupListDescriptor;

      return (listDescriptor);
    }

    #region Registration

    /// <summary>
    /// Registers the specified item type name.
    /// </summary>
    /// <param name="itemTypeName">Name of the item type.</param>
    /// <param name="listType">Type of the list.</param>
    [Obsolete("Do not use if list requires associated security or is hierarchical. Register lists with SecurableCommandID and ListDataType instead.")]
    public void Register(string itemTypeName, Type listType)
    {
      this.Register(itemTypeName, listType, SecurableCommandID.None, FieldDataSubType.None);
    }

    /// <summary>
    /// Registers the specified item type name.
    /// </summary>
    /// <param name="itemTypeName">Name of the item type.</param>
    /// <param name="listType">Type of the list.</param>
    /// <param name="securableCommandID">The securable command ID.</param>
    /// <param name="listDataType">Type of the list data.</param>
    public void Register(string itemTypeName, Type listType, SecurableCommandID securableCommandID, FieldDataSubType listDataType)
    {
      this.Register(itemTypeName, listType, securableCommandID, listDataType, null);
    }

    /// <summary>
    /// Registers the specified lookup list.
    /// </summary>
    /// <param name="itemTypeName">Name of the item type.</param>
    /// <param name="listType">Type of the list.</param>
    /// <param name="securableCommandID">The securable command ID.</param>
    /// <param name="listDataType">Type of the list data.</param>
    /// <param name="itemType">Type of the item.</param>
    public void Register(string itemTypeName, Type listType, SecurableCommandID securableCommandID, FieldDataSubType listDataType, Type itemType)
    {
      // The first registration of a name wins, and later registrations keep the original
      // descriptor.
      if (!this.LookupListHash.ContainsKey(itemTypeName))
      {
        this.LookupListHash[itemTypeName] = new LookupListDescriptor(listType, securableCommandID, listDataType);
      }

      // The item type is registered with ObjectTypeFactory even when the list name was already
      // registered.
      if (itemType != null)
      {
        ObjectTypeFactory.Instance.Register(itemTypeName, itemType);
      }
    }

    #endregion
  }
}
