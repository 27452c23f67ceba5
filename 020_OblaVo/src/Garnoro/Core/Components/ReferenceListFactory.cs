/*
 * Registers lookup list types under a key and reaches their public static members by reflection,
 * following naming conventions. New plus the type name creates an empty list, Get plus the type
 * name fetches one, and BeginPageList, EndPageList and PageList handle paging. Each descriptor
 * keeps the list type with its SecurableCommandID and ListDataType, and registering can also
 * record the item type with BusinessObjectTypeFactory. Each lookup returns null or does nothing
 * when the key or the matching method is missing.
 */
using System;
using OblaVo.Bacchus.Core.Components.Interfaces;
using System.Collections;
using System.Reflection;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.Core.Components
{
    public class ReferenceListFactory
    {
        private Hashtable mLookupListHash;

        private ReferenceListFactory()
        {
            mLookupListHash = Hashtable.Synchronized(new Hashtable());
        }

        /// <summary>
        /// Registers the list with list data type 0.
        /// </summary>
        public void Register(string itemTypeName, Type listType, SecurableCommandID securableCommandID, Type itemType)
        {
            Register(itemTypeName, listType, securableCommandID, itemType, 0);
        }

        public void Register(string itemTypeName, Type listType, SecurableCommandID securableCommandID, Type itemType,
                               int listDataType)
        {            
            // An empty or null itemTypeName makes the list type's own name the key; for example, a
            // list type named CountryList registered with "" is keyed "CountryList".
            string listKey = itemTypeName;
            if (string.IsNullOrEmpty(itemTypeName))
            {
                listKey = listType.Name;
            }
            // The first registration of a key wins, and later ones with the same key leave the
            // descriptor unchanged.
            if (!mLookupListHash.ContainsKey(listKey))
            {
                mLookupListHash[listKey] = new ReferenceListDescriptor(listType, securableCommandID, (ListDataType)listDataType);
            }
            // The item type goes to BusinessObjectTypeFactory under itemTypeName, where the first
            // registration of a name is likewise the one kept.
            if (itemType != null)
            {
                BusinessObjectTypeFactory.Instance.Register(itemTypeName, itemType);
            }
        }

        public ICachableLookupList NewLookupList(string typeName)
        {
            // A key such as "Country-Active" is cut to "Country" before lookup, so variants of one
            // list share its type. A dash at position 0 is not treated as a separator.
            if (typeName.IndexOf("-") > 0)
            {
                string[] typeNames = typeName.Split('-');
                typeName = typeNames[0];
            }
            ReferenceListDescriptor listDesc = mLookupListHash[typeName] as ReferenceListDescriptor;
            if (listDesc != null)
            {
                // The list type must expose a public static parameterless method named New plus
                // its type name, for example NewCountryList. Invoke with a null target works only
                // for a static method, and a result that is not an ICachableLookupList becomes
                // null.
                string methodName = string.Format("New{0}", listDesc.ListType.Name);
                MethodInfo mInfo = listDesc.ListType.GetMethod(methodName, new Type[0]);
                if (mInfo != null)
                {
                    return mInfo.Invoke(null, null) as ICachableLookupList;
                }
            }
            return null;
        }
               
        public ICachableLookupList GetList(string listName)
        {
            return GetList(listName, null);
        }

        /// <summary>
        /// Unlike NewLookupList, the name is used as given, with no cut at a dash.
        /// </summary>
        public ICachableLookupList GetList(string listName, Condition condition)
        {
            ReferenceListDescriptor listDesc = mLookupListHash[listName] as ReferenceListDescriptor;
            if (listDesc != null)
            {
                Type type = listDesc.ListType;
                if (type != null)
                {
                    string methodName = string.Format("Get{0}", type.Name);
                    // Without a condition the parameterless Get method is used; with one, only an
                    // overload taking exactly a Condition is matched.
                    if (condition == null)
                    {
                        MethodInfo mInfo = type.GetMethod(methodName, new Type[0]);
                        if (mInfo != null)
                        {
                            return mInfo.Invoke(null, null) as ICachableLookupList;
                        }
                    }
                    else
                    {
                        Type[] parmTypes = new Type[1] {typeof (Condition)};
                        MethodInfo mInfo = type.GetMethod(methodName, parmTypes);
                        if (mInfo != null)
                        {
                            object[] parms = new object[1] {condition};
                            return mInfo.Invoke(null, parms) as ICachableLookupList;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Calls the list type's public static BeginPageList(Condition, ListPagedCallback,
        /// AsyncCallback, object) and returns its IAsyncResult, or null when the key or the method
        /// is unknown.
        /// </summary>
        public IAsyncResult BeginPageList(string listName, Condition condition, ListPagedCallback pageFetched, AsyncCallback completeCallback, object state)
        {
            ReferenceListDescriptor listDesc = mLookupListHash[listName] as ReferenceListDescriptor;
            if(listDesc != null)
            {
                string methodName = string.Format("BeginPageList");
                Type[] parmTypes = new Type[4] { typeof(Condition), typeof(ListPagedCallback), typeof(AsyncCallback), typeof(object) };
                MethodInfo mInfo = listDesc.ListType.GetMethod(methodName, parmTypes);
                if(mInfo != null)
                {
                    object[] parms = new object[4] { condition, pageFetched, completeCallback, state };
                    return (IAsyncResult)mInfo.Invoke(null, parms);
                }
            }
            return null;
        }

        /// <summary>
        /// Pairs with BeginPageList, passing the same IAsyncResult to the list type's static
        /// EndPageList.
        /// </summary>
        public void EndPageList(string listName, IAsyncResult ar)
        {
            ReferenceListDescriptor listDesc = mLookupListHash[listName] as ReferenceListDescriptor;
            if(listDesc != null)
            {
                string methodName = string.Format("EndPageList");
                Type[] parmTypes = new Type[1] { typeof(IAsyncResult) };
                MethodInfo mInfo = listDesc.ListType.GetMethod(methodName, parmTypes);
                if(mInfo != null)
                {
                    object[] parms = new object[1] { ar };
                    mInfo.Invoke(null, parms);
                }
            }
        }

        /// <summary>
        /// Calls the list type's static PageList(Condition, ListPagedCallback, object); nothing
        /// happens for an unknown key or method.
        /// </summary>
        public void PageList(string listName, Condition condition, ListPagedCallback listPaged, object state)
        {
            ReferenceListDescriptor listDesc = mLookupListHash[listName] as ReferenceListDescriptor;
            if (listDesc != null)
            {
                Type type = listDesc.ListType;
                if (type != null)
                {
                    string methodName = string.Format("PageList");
                    Type[] parmTypes = new Type[3] { typeof(Condition), typeof(ListPagedCallback), typeof(object) };
                    MethodInfo mInfo = type.GetMethod(methodName, parmTypes);
                    if (mInfo != null)
                    {
                        object[] parms = new object[3] { condition, listPaged, state };
                        mInfo.Invoke(null, parms);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null instead of throwing for an unregistered name.
        /// </summary>
        public ReferenceListDescriptor TryGetReferenceListDescriptor(string listName)
        {
            if(mLookupListHash.ContainsKey(listName))
            {
                return (ReferenceListDescriptor)mLookupListHash[listName];
            }
            return null;
        }
       
        public static readonly ReferenceListFactory Instance = new ReferenceListFactory();
    }
    public class ReferenceListDescriptor
    {
        private Type mListType;
        private SecurableCommandID mSecurableCommandID;
        private ListDataType mListDataType;

        /// <summary>
        /// listDataType arrives as an int in Register and is cast to ListDataType there, so any int
        /// value gets through.
        /// </summary>
        public ReferenceListDescriptor(Type listType, SecurableCommandID securableCommandID, ListDataType listDataType)
        {
            mListType = listType;
            mSecurableCommandID = securableCommandID;
            mListDataType = listDataType;
        }

        public Type ListType { get { return mListType; } }
        public SecurableCommandID SecurableCommandID { get { return mSecurableCommandID; } }
        public ListDataType ListDataType { get { return mListDataType; } }
    }
}
