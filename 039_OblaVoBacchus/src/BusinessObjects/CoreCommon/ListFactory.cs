using System;

using System.Linq;
using System.Collections;
using System.Reflection;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.CSLAUtils.TypeFactory;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.CoreCommon
{
  /// <summary>
  /// A factory class for creating lists based on naming conventions for creation and fetching.  Register a factory, and then call ListFactory.Instance.GetList("fetch criteria name") and the system will return the list.
  /// </summary>
  public class ListFactory
  {
    /// <summary>
    /// Singleton instance of the factory.
    /// </summary>
    public static readonly ListFactory Instance = new ListFactory();

    /// <summary>
    /// Managed collection containing shared list descriptors (used to populate the Admin dialog).
    /// </summary>
    static private Hashtable mAdminRegister = new Hashtable();

    /// <summary>
    /// Collection of entries for creation and fetching via the factory.
    /// </summary>
    private Hashtable mListHash = new Hashtable();

    /// <summary>
    /// Gets the list hash.
    /// </summary>
    /// <value>The list hash.</value>
    public Hashtable ListHash
    {
      // The live table is returned rather than a copy, so callers can add to it or remove from it
      // directly, bypassing Register.
      get
      {
        return (mListHash);
      }
    }

    /// <summary>
    /// A private constructor leaves Instance as the only factory, so every registration lands in
    /// one shared table.
    /// </summary>
    private ListFactory()
    {
    }

    /// <summary>
    /// Get list implementation.
    /// </summary>
    /// <param name="type">The type name of the list/container to be created and/or fetched, registered with this factory.</param>
    /// <returns>An IList object containing the list of objects of the specified type, or null if the type wasn't found.</returns>
    public IList GetList(string type)
    {
      // The null is cast to Condition so the call binds to the filtered overload, which then takes
      // the unfiltered path.
      return GetList(type, null as Condition);
    }

    /// <summary>
    /// Get filtered list implementation using a Condition subclass for filtering.
    /// </summary>
    /// <param name="type">The type name of the list to be returned.</param>
    /// <param name="condition">Pass a filter defining a predicate with which to filter a list before returning it to the caller.</param>
    /// <returns>An IList object containing the list of objects of the specified type, or null if the type wasn't found.</returns>
    public IList GetList(string type, Condition condition)
    {
      // An unregistered name gives a null Type, and the private overload turns that into a null
      // result instead of an exception.
      Type listType = mListHash[type] as Type;
      return GetList(listType, condition);
    }

    /// <summary>
    /// Gets the list registered for the given full type name.
    /// </summary>
    /// <param name="typeFullName">Full name of the type.</param>
    /// <param name="condition">The condition.</param>
    /// <returns>Returns the requested list.</returns>
    public IList GetListByTypeName(string typeFullName, Condition condition)
    {
      // This is a linear scan over every registration. When more than one entry maps to the same
      // type, Hashtable order decides which one is used.
      return (from DictionaryEntry de in mListHash where ((de.Value as Type).FullName == typeFullName) select GetList((de.Value as Type), condition)).FirstOrDefault();     
    }
    
    private IList GetList(Type type, Condition condition)
    { 
      if (type != null)
      {
        // By convention the list type exposes a public static "Get" + type name method. For
        // example, a type named CustomerList must provide GetCustomerList().
        string getMethodName = "Get" + type.Name;
        if (condition == null)   // get unfiltered version
        {
          // Only a parameterless overload is matched here, so a type that has only the Condition
          // overload returns null when called unfiltered.
          MethodInfo method = type.GetMethod(getMethodName, new Type[0]);

          if (method != null)
          {
            // The method is invoked as static, with a null target. A result that is not an IList
            // becomes null through the as cast.
            return method.Invoke(null, null) as IList;
          }
        }
        else   // apply a Condition filter
        {
          // The Condition overload must take exactly one Condition parameter. A parameter declared
          // as a Condition subclass would not match this signature.
          Type[] paramTypes = new Type[] { typeof(Condition) };

          MethodInfo method = type.GetMethod(getMethodName, paramTypes);

          if (method != null)
          {
            object[] parameters = new object[] { condition };
            return method.Invoke(null, parameters) as IList;
          }
        }
      }

      // Null covers three cases without telling them apart: an unknown type, a missing Get method,
      // and a result that is not an IList.
      return (null);
    }

    /// <summary>
    /// New list implementation.
    /// </summary>
    /// <param name="type">The type name of the list/container to be created, registered with this factory.</param>
    /// <returns>An IList object containing the list of objects of the specified type, or null if the type wasn't found.</returns>
    public IList NewList(string type)
    {
      // This follows the same naming convention as GetList, with "New" + type name and no
      // parameters.
      IList retVal = null;

      Type listType = mListHash[type] as Type;
      if (listType == null)
        return (null);

      string newMethodName = "New" + listType.Name;
      MethodInfo method = listType.GetMethod(newMethodName, new Type[0]);
      if (method != null)
      {
        retVal = method.Invoke(null, null) as IList;
      }

      return (retVal);
    }

    /// <summary>
    /// Register an object type and its associated list type with the factory.
    /// </summary>
    /// <param name="itemType">The alias to be used for the object type and list type.</param>
    /// <param name="listType">The list type associated with the passed item type alias.</param>
    [Obsolete("Use Register(string displayName, Type objectType, Type listType, ModuleKey module, bool registerInAdmin) instead")]
    public void Register(string itemType, Type listType)
    {
      // The first registration of a name wins. Later calls with the same alias are ignored
      // silently, and the type is not replaced.
      if (!this.ListHash.ContainsKey(itemType))
        this.ListHash[itemType] = listType;
    }

    /// <summary>
    /// Registers the specified display name.
    /// </summary>
    /// <param name="displayName">The display name.</param>
    /// <param name="objectType">Type of the object.</param>
    /// <param name="listType">Type of the list.</param>
    /// <param name="module">The module.</param>
    /// <param name="registerInAdmin">if set to <c>true</c> [register in admin].</param>
    public void Register(string displayName, Type objectType, Type listType, ModuleKey module, bool registerInAdmin)
    {
      // These defaults leave the admin key as objectType.Name, set listTypeID to -1 and set
      // canDelete to false.
      this.Register(displayName, objectType, listType, module, registerInAdmin, objectType.Name, -1, false);
    }

    /// <summary>
    /// Registers the specified display name.
    /// </summary>
    /// <param name="displayName">The display name.</param>
    /// <param name="objectType">Type of the object.</param>
    /// <param name="listType">Type of the list.</param>
    /// <param name="module">The module.</param>
    /// <param name="registerInAdmin">if set to <c>true</c> [register in admin].</param>
    /// <param name="adminKey">The admin key.</param>
    public void Register(string displayName, Type objectType, Type listType, ModuleKey module, bool registerInAdmin, string adminKey)
    {
      this.Register(displayName, objectType, listType, module, registerInAdmin, adminKey, -1, false);
    }

    /// <summary>
    /// Registers the specified item type with the admin list.
    /// </summary>
    /// <param name="displayName">The display name.</param>
    /// <param name="objectType">Type of the object.</param>
    /// <param name="listType">Type of the list.</param>
    /// <param name="module">The module.</param>
    /// <param name="registerInAdmin">if set to <c>true</c> [register in admin].</param>
    /// <param name="adminKey">The key in the admin register hashtable.  Used for registration of list types that must be unique.</param>
    /// <param name="listTypeID">The list type ID.</param>
    /// <param name="canDelete">if set to <c>true</c> [can delete].</param>
    public void Register(string displayName, Type objectType, Type listType, ModuleKey module, bool registerInAdmin, string adminKey, int listTypeID, bool canDelete)
    {
      // A list whose base type is generic is treated as parented. Only unparented lists register
      // their object type with ObjectTypeFactory.
      bool isParented = listType.BaseType.IsGenericType;
      ManagedListDescriptor descriptor = new ManagedListDescriptor(displayName, objectType, listType, module, isParented, listTypeID, canDelete);

      // Unlike the admin register below, the list table keeps the first type registered under a
      // name and never overwrites it.
      if (!this.ListHash.ContainsKey(descriptor.TypeName))
        this.ListHash[descriptor.TypeName] = descriptor.ListType;

      if (!isParented)
      {
        ObjectTypeFactory.Instance.Register(descriptor.TypeName, descriptor.ObjectType);
      }

      if (registerInAdmin)
      {
        // Adding an existing adminKey replaces its descriptor and raises Update instead of Add.
        // This is how a list is kept unique per key.
        if (!mAdminRegister.Contains(adminKey))
        {
          mAdminRegister.Add(adminKey, descriptor);
          this.OnAdminRegisterUpdated(descriptor, AdminRegisterUpdateType.Add);
        }
        else
        {
          mAdminRegister[adminKey] = descriptor;

          this.OnAdminRegisterUpdated(descriptor, AdminRegisterUpdateType.Update);
        }
      }     
    }

    /// <summary>
    /// Occurs when the admin dialog descriptor list is updated.
    /// </summary>
    public event AdminRegisterUpdatedHandler AdminRegisterUpdated;

    /// <summary>
    /// Called when the admin dialog descriptor list is updated.
    /// </summary>
    /// <param name="descriptor">The descriptor that was updated.</param>
    /// <param name="updateType">Type of the update.</param>
    private void OnAdminRegisterUpdated(ManagedListDescriptor descriptor, AdminRegisterUpdateType updateType)
    {
      // The handler is read twice here, so a subscriber removed on another thread between the
      // check and the call could cause a null reference.
      if (this.AdminRegisterUpdated != null)
        this.AdminRegisterUpdated(this, new AdminRegisterEventArgs(descriptor, updateType));
    }

    /// <summary>
    /// Forces the update of the descriptor.
    /// </summary>
    /// <param name="descriptor">The descriptor.</param>
    public void ForceDescriptorUpdate(ManagedListDescriptor descriptor)
    {
      // Only a notification is raised here. Neither register changes.
      this.OnAdminRegisterUpdated(descriptor, AdminRegisterUpdateType.Update);
    }

    /// <summary> 
    /// Unregisters the specified descriptor.
    /// </summary>
    /// <param name="descriptor">The descriptor.</param>
    /// <param name="adminKey">The admin key.</param>
    public void Unregister(ManagedListDescriptor descriptor, string adminKey)
    {
      // Both removals do nothing if the key is absent, and Delete is raised either way, even when
      // nothing was registered.
      this.ListHash.Remove(descriptor.TypeName);
      mAdminRegister.Remove(adminKey);
      this.OnAdminRegisterUpdated(descriptor, AdminRegisterUpdateType.Delete);
    }

    /// <summary>
    /// Updates the admin descriptor.
    /// </summary>
    /// <param name="descriptor">The descriptor.</param>
    /// <param name="newName">The new description name.</param>
    public void UpdateAdminDescriptor(ManagedListDescriptor descriptor, string newName)
    {
      // The descriptor is changed in place, so the admin register sees the new name without being
      // re-added. The key stays the same.
      descriptor.DisplayName = newName;
      this.OnAdminRegisterUpdated(descriptor, AdminRegisterUpdateType.Update);
    }

    /// <summary>
    /// Gets the admin register.
    /// </summary>
    /// <returns>Returns a sorted list of ManageListDescriptor objects.</returns>
    public ArrayList GetAdminRegister()
    {
      // The keys are copied and sorted first so that the descriptors come out in key order.
      // Hashtable enumeration order is not defined.
      ArrayList registerList = new ArrayList();
      ArrayList keys = new ArrayList();

      IEnumerator iter = mAdminRegister.Keys.GetEnumerator();

      while (iter.MoveNext())
        keys.Add(iter.Current);

      // ArrayList.Sort uses the default comparer, so all keys must be mutually comparable. String
      // keys sort by culture rules.
      keys.Sort();

      IEnumerator iterKeys = keys.GetEnumerator();

      while (iterKeys.MoveNext())
        registerList.Add(mAdminRegister[iterKeys.Current]);

      return (registerList);
    }

    /// <summary>
    /// Gets the managed list key for descriptor.
    /// </summary>
    /// <param name="descriptor">The descriptor.</param>
    /// <returns>Returns the key of the descriptor from the mAdminRegister collection.</returns>
    public string GetManagedListKeyForDescriptor(ManagedListDescriptor descriptor)
    {
      // The ContainsValue check and the scan below both walk the table, so this lookup is linear
      // in the number of admin entries.
      if (mAdminRegister.ContainsValue(descriptor))
      {
        IEnumerator iter = mAdminRegister.GetEnumerator();

        while (iter.MoveNext())
        {
          DictionaryEntry de = (DictionaryEntry)iter.Current;

          // Descriptors are compared by reference, so an equal but separate descriptor instance is
          // not found.
          if (de.Value == descriptor)
            return (de.Key.ToString());
        }
      }

      return (null);
    }

    /// <summary>
    /// Gets the managed list descriptor by key.
    /// </summary>
    /// <param name="key">The key to search on in the mAdminRegister collection.</param>
    /// <returns>An ManagedListDescriptor object.</returns>
    public ManagedListDescriptor GetManagedListDescriptorByKey(string key)
    {
      // A null key makes ContainsKey throw ArgumentNullException instead of returning null.
      if (mAdminRegister.ContainsKey(key))
        return ((ManagedListDescriptor)mAdminRegister[key]);

      return (null);
    }

  }
}
