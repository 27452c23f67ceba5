/*
 * Resolves names to numeric IDs and IDs back to display names for managed lists, built-in lookup
 * types and custom reference lists. Built-in types (Person, Asset, Customer, Supplier, Country,
 * Department) are queried directly with a filter condition on each call. Any other list name goes
 * through two steps: first the name is mapped to a list ID through the table info list, then that
 * list's items are searched. The two dictionaries and the lazily loaded table info list are
 * per-instance caches that persist until ClearCache is called, so one instance can serve many
 * lookups without refetching custom lists.
 */
using System;
using System.Collections.Generic;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Occurrences;
using OblaVo.Filters.Conditions;
using IxteLin.Contracts.Data;
using IxteLin.Contracts.Fault;
using CSLA;
using IxteLin.Core.Resources;
using OblaVo.Bacchus.BusinessObjects.Incidents;
using OblaVo.Bacchus.BusinessObjects.Core.ReferenceLists;

namespace IxteLin.Core.Utils
{
    /// <summary>
    /// Caching resolver; it keeps its state across calls, so a list changed elsewhere is not seen
    /// here until ClearCache is called.
    /// </summary>
    public class ReferenceListItemResolver
    {
        /// <summary>
        /// Maps a reference list display name to its list ID. Only names that were found are added,
        /// so an unknown name is rescanned on every request.
        /// </summary>
        Dictionary<string, int> mReferenceListIDCache;
        /// <summary>
        /// Maps a list ID to its fetched items. The values are stored as IEnumerable, but both
        /// methods that fill this dictionary store a ReferenceListItemsList, so the casts on read
        /// match.
        /// </summary>
        Dictionary<int, System.Collections.IEnumerable> mReferenceListCache;
        ROTableInfoList mTableInfoList;
        /// <summary>
        /// Loaded on first access and then reused; ClearCache sets the field back to null so the
        /// next access fetches a fresh list.
        /// </summary>
        public ROTableInfoList TableInfoList
        {
            get
            {
                if (mTableInfoList == null)
                {
                    mTableInfoList = ROTableInfoList.GetROTableInfoList();
                }

                return mTableInfoList;
            }
        }

        public ReferenceListItemResolver()
        {
            mReferenceListIDCache = new Dictionary<string, int>();
            mReferenceListCache = new Dictionary<int, System.Collections.IEnumerable>();
            mTableInfoList = null;
        }

        /// <summary>
        /// Empties both dictionaries and drops the table info list, so the next lookup of any kind
        /// refetches from the source.
        /// </summary>
        public void ClearCache()
        {
            mReferenceListIDCache.Clear();
            mReferenceListCache.Clear();
            mTableInfoList = null;
        }

        /// <summary>
        /// Does not use or fill the caches: the list for the requested type is fetched again on
        /// every call. Types not handled by the switch leave refCollection null, and the method
        /// returns -1.
        /// </summary>
        public int GetID(ManagedListType type, string fullPath)
        {
            System.Collections.IEnumerable refCollection = null;
            switch (type)
            {
                case ManagedListType.Department:
                    refCollection = DepartmentLookupList.GetDepartmentLookupList();
                    break;
                case ManagedListType.IncidentStatus:
                    refCollection = OccurrenceIncidentStatusList.GetOccurrenceIncidentStatusList();
                    break;
                case ManagedListType.IncidentPriority:
                    refCollection = OccurrenceIncidentPriorityList.GetOccurrenceIncidentPriorityList();
                    break;
                case ManagedListType.Person:
                    // Person is the only type fetched with a filter. The FullName comparison below
                    // still runs over the filtered result.
                    refCollection = PersonLookupList.GetPersonLookupList(new SimpleCondition(@"Person.FullName", Operator.Equal, fullPath));
                    break;
                case ManagedListType.ReportType:
                    refCollection = ReportTypeLookupList.GetReportTypeLookupList();
                    break;
                case ManagedListType.Reference:
                    Global.Throw("You cannot directly request a Managed List of type 'Reference List'. Use the GetReferenceList() method in the Occurrence Module.", ServiceFaultCode.Invalid);
                    break;
                case ManagedListType.IncidentState:
                    refCollection = IncidentStatusLookupList.GetIncidentStatusLookupList();
                    break;
                case ManagedListType.Severity:
                    refCollection = SeverityLookupList.GetSeverityLookupList();
                    break;
            }

            // -1 is the not-found result, returned for an empty collection, an unmatched name or
            // an unhandled type.
            int retVal = -1;
            if (refCollection != null)
            {
                System.Collections.IEnumerator collectionEnumerator = refCollection.GetEnumerator();
                // Only the first element is used to decide which item type to iterate as, so a
                // mixed collection is not supported. An empty collection skips the whole search.
                if (collectionEnumerator.MoveNext())
                {
                    object enumeratorCurrent = collectionEnumerator.Current;
                    // ReferenceItem is tested first, so a ReferenceItem that also implements one
                    // of the interfaces takes this branch.
                    if (enumeratorCurrent is ReferenceItem)
                    {
                        // foreach opens a new enumerator, so the element already read by MoveNext
                        // is included again in the scan. There is no break, so if several items
                        // share the name, the last one's ID wins.
                        foreach (ReferenceItem item in refCollection)
                        {
                            if (item.FullName == fullPath)
                            {
                                retVal = item.ID;
                            }
                        }
                    }
                    else if (enumeratorCurrent is OblaVo.Bacchus.BusinessObjects.Common.IReferenceItem)
                    {
                        foreach (OblaVo.Bacchus.BusinessObjects.Common.IReferenceItem item in refCollection)
                        {
                            if (item.FullName == fullPath)
                            {
                                retVal = item.ID;
                            }
                        }
                    }
                    else if (enumeratorCurrent is OblaVo.Bacchus.BusinessObjects.Core.IReferenceItem)
                    {
                        foreach (OblaVo.Bacchus.BusinessObjects.Core.IReferenceItem item in refCollection)
                        {
                            if (item.FullName == fullPath)
                            {
                                retVal = item.ID;
                            }
                        }
                    }
                    else
                    {
                        Global.Throw("Item must be of Type ReferenceItem or implement IReferenceItem", ServiceFaultCode.Invalid);
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Gets the ID of the reference list with the given display name, using a cache.
        /// </summary>
        int GetReferenceListID(string referenceListTypeName)
        {
            // Cache hit path: no scan of the table info list is needed.
            if (mReferenceListIDCache.ContainsKey(referenceListTypeName))
            {
                return mReferenceListIDCache[referenceListTypeName];
            }

            // Compares against DisplayName with exact, case-sensitive string equality. The first
            // matching entry wins, and its ID is cached under the requested name.
            foreach (ROTableInfo info in TableInfoList)
            {
                if (info.DisplayName == referenceListTypeName)
                {
                    mReferenceListIDCache.Add(referenceListTypeName, info.ID);
                    return info.ID;
                }
            }

            Global.Throw(string.Format(ErrorStrings.ReferenceListNotFoundError, referenceListTypeName), ServiceFaultCode.ObjectNotFound);
            return -1;
        }

        /// <summary>
        /// Resolves a list name plus an item path to an item ID. For example, a first call with
        /// ("Colour", "Red") finds the table entry named "Colour" (say ID 12) and caches it. It
        /// then fetches and caches list 12's items and returns the ID of the item whose FullName is
        /// "Red". A repeat call reuses both cached values.
        /// </summary>
        public int GetReferenceListItemID(string referenceListTypeName, string fullPath)
        {
            // First off, these are special standard reference types that have their own system defined reference lists
            // we have to get their Item ID specifically.
            switch (referenceListTypeName)
            {
                // Each special case below matches on a different field: Person on FullName, Asset
                // on Number, Customer, Supplier and Department on CalculatedPath, Country on Name.
                // When several rows match, the first row's ID is returned.
                case "Person":
                    PersonLookupList personList = PersonLookupList.GetPersonLookupList(new SimpleCondition("Person.FullName", Operator.Equal, fullPath));
                    if (personList.Count > 0)
                        return personList[0].ID;
                    else
                    {
                        // Called with the ObjectNotFound fault code when the filtered query
                        // returns no rows.
                        Global.Throw(ErrorStrings.PersonCannotBeResolvedError, ServiceFaultCode.ObjectNotFound);
                        break;
                    }
                case "Asset":
                    EquipmentItemLookupList assetList = EquipmentItemLookupList.GetEquipmentItemLookupList(new SimpleCondition("EquipmentItem.Number", Operator.Equal, fullPath));
                    if (assetList.Count > 0)
                        return assetList[0].ID;
                    else
                    {
                        Global.Throw(ErrorStrings.AssetCannotBeResolvedError, ServiceFaultCode.ObjectNotFound);
                        break;
                    }
                case "Customer":
                    CustomerLookupList customerList = CustomerLookupList.GetCustomerLookupList(new SimpleCondition("Customer.CalculatedPath", Operator.Equal, fullPath));
                    if (customerList.Count > 0)
                        return customerList[0].ID;
                    else
                    {
                        Global.Throw(ErrorStrings.CustomerCannotBeResolvedError, ServiceFaultCode.ObjectNotFound);
                        break;
                    }
                case "Supplier":
                    SupplierLookupList supplierList = SupplierLookupList.GetSupplierLookupList(new SimpleCondition("Supplier.CalculatedPath", Operator.Equal, fullPath));
                    if (supplierList.Count > 0)
                        return supplierList[0].ID;
                    else
                    {
                        Global.Throw(ErrorStrings.SupplierCannotBeResolvedError, ServiceFaultCode.ObjectNotFound);
                        break;
                    }
                case "Country":
                    CountryLookupList countryList = CountryLookupList.GetCountryLookupList(new SimpleCondition("Country.Name", Operator.Equal, fullPath));
                    if (countryList.Count > 0)
                        return countryList[0].ID;
                    else
                    {
                        Global.Throw(ErrorStrings.CountryCannotBeResolvedError, ServiceFaultCode.ObjectNotFound);
                        break;
                    }
                case "Department":
                    DepartmentLookupList deptList = DepartmentLookupList.GetDepartmentLookupList(new SimpleCondition("Department.CalculatedPath", Operator.Equal, fullPath));
                    if (deptList.Count > 0)
                        return deptList[0].ID;
                    else 
                    {
                        Global.Throw(ErrorStrings.DepartmentCannotBeResolvedError, ServiceFaultCode.ObjectNotFound);
                        break;
                    }
                default:
                    break;
            }

            // If we got here it means we really are dealing with a custom reference list.
            // So we have to get the listID using a generic method ...
            int listID = GetReferenceListID(referenceListTypeName);

            // Then get the item ID based on the list ID and then item name.
            int itemID = GetReferenceListItemID(listID, fullPath);
            // -1 from the ID-based overload means the list exists but has no item with this
            // FullName.
            if (itemID == -1)
            {
                Global.Throw(string.Format(ErrorStrings.ReferenceListItemIDCannotBeResolvedError, fullPath, referenceListTypeName), ServiceFaultCode.ObjectNotFound);
            }

            return itemID;
        }

        /// <summary>
        /// Loads the list's items once per list ID and stores them in the shared cache, so this
        /// method and the display-name overload reuse the same fetched list. Returns the first item
        /// whose FullName equals itemName, or -1.
        /// </summary>
        int GetReferenceListItemID(int listID, string itemName)
        {
            ReferenceListItemsList refItems;
            if (mReferenceListCache.ContainsKey(listID))
            {
                refItems =  (ReferenceListItemsList)mReferenceListCache[listID];
            }
            else
            {
                refItems = ReferenceListItemsList.GetReferenceListItemsList(listID);
                mReferenceListCache.Add(listID, refItems);
            }

            foreach (ReferenceListItem item in refItems)
            {
                if (item.FullName == itemName)
                {
                    return item.ID;
                }
            }
            return -1;
        }

        /// <summary>
        /// Reverse of GetReferenceListItemID, but not a symmetric one: Asset returns FriendlyName
        /// rather than Number, and Customer and Supplier return Name rather than CalculatedPath. A
        /// name returned here may therefore not resolve back to the same ID.
        /// </summary>
        public string GetReferenceListItemDisplayName(string referenceListName, int itemID)
        {
            // First off, these are special standard reference types that have their own system defined reference lists
            // we have to get their display name specifically.
            switch (referenceListName)
            {
                case "Person":
                    PersonLookupList personList = PersonLookupList.GetPersonLookupList(new SimpleCondition("Person.ID", Operator.Equal, itemID));
                    if (personList.Count > 0)
                        return personList[0].FullName;
                    else
                    {
                        Global.Throw("Person has been renamed or deleted", ServiceFaultCode.ObjectNotFound);
                        break;
                    }
                case "Asset":
                    EquipmentItemLookupList assetList = EquipmentItemLookupList.GetEquipmentItemLookupList(new SimpleCondition("EquipmentItem.ID", Operator.Equal, itemID));
                    if (assetList.Count > 0)
                        return assetList[0].FriendlyName;
                    else
                    {
                        Global.Throw("Asset has been renamed or deleted", ServiceFaultCode.ObjectNotFound);
                        break;
                    }
                case "Customer":
                    CustomerLookupList customerList = CustomerLookupList.GetCustomerLookupList(new SimpleCondition("Customer.ID", Operator.Equal, itemID));
                    if (customerList.Count > 0)
                        return customerList[0].Name;
                    else
                    {
                        Global.Throw("Customer has been renamed or deleted", ServiceFaultCode.ObjectNotFound);
                        break;
                    }
                case "Supplier":
                    SupplierLookupList supplierList = SupplierLookupList.GetSupplierLookupList(new SimpleCondition("Supplier.ID", Operator.Equal, itemID));
                    if (supplierList.Count > 0)
                        return supplierList[0].Name;
                    else
                    {
                        Global.Throw("Supplier has been renamed or deleted", ServiceFaultCode.ObjectNotFound);
                        break;
                    }
                case "Country":
                    // Country is fetched as a single object by ID and checked for null, unlike the
                    // other cases, which check a filtered list for rows.
                    Country country = Country.GetCountry(itemID);
                    if (country != null)
                        return country.Name;
                    else
                    {
                        Global.Throw("Country has been renamed or deleted", ServiceFaultCode.ObjectNotFound);
                        break;
                    }
                case "Department":
                    DepartmentLookupList deptList = DepartmentLookupList.GetDepartmentLookupList(new SimpleCondition("Department.ID", Operator.Equal, itemID));
                    if (deptList.Count > 0)
                        return deptList[0].CalculatedPath;
                    else
                    {
                        Global.Throw("Department has been renamed or deleted", ServiceFaultCode.ObjectNotFound);
                        break;
                    }
                default:
                    // Otherwise, we have to get the listID using a generic method ...
                    int listID = GetReferenceListID(referenceListName);

                    // Then get the item name based on the list ID and the item ID.
                    string itemName = GetReferenceListItemDisplayName(listID, itemID);
                    // An empty result is treated as unresolved. This means an item whose FullName
                    // is null or empty is handled the same as a missing item.
                    if (string.IsNullOrEmpty(itemName))
                    {
                        Global.Throw(string.Format(ErrorStrings.ReferenceListItemNameCannotBeResolvedError, itemID, referenceListName), ServiceFaultCode.ObjectNotFound);
                    }

                    return itemName;
            }

            // Reached only after a special case found no row and the Global.Throw call in that
            // branch returned.
            Global.Throw("Item is no longer in the database", ServiceFaultCode.ObjectNotFound);
            return null;
        }

        /// <summary>
        /// Shares the list cache with the item-ID overload and searches by ID. Returns the first
        /// matching item's FullName, or an empty string when no item has that ID.
        /// </summary>
        public string GetReferenceListItemDisplayName(int listID, int itemID)
        {
            ReferenceListItemsList refItems;
            if (mReferenceListCache.ContainsKey(listID))
            {
                refItems = (ReferenceListItemsList)mReferenceListCache[listID];
            }
            else
            {
                refItems = ReferenceListItemsList.GetReferenceListItemsList(listID);
                mReferenceListCache.Add(listID, refItems);
            }

            foreach (ReferenceListItem item in refItems)
            {
                if (item.ID == itemID)
                {
                    return item.FullName;
                }
            }
            return string.Empty;
        }
    }
}
