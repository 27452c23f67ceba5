/*
 * Resolves dotted field paths such as "Object.Field" to metadata and lookup data: captions from
 * ClientCustomisationCache, reference type names, data types, and lookup lists with item captions.
 * Most members start from LookupFieldDescriptor. It splits the path at its last dot, shortens the
 * object part until ObjectDescriptorStore knows it, then reads the field descriptor by name.
 * Lookup lists come from LookupListFactory and are cached per reference type name in a
 * per-instance dictionary. Registered lookup helpers and the lock are static and shared by all
 * instances.
 */
namespace OblaVo.Bacchus.Common.Customisation
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Text.RegularExpressions;
    using OblaVo.Bacchus.BusinessObjects.Administration.Calendar;
    using OblaVo.Bacchus.BusinessObjects.CommonTypes;
    using OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata;
    using OblaVo.Bacchus.BusinessObjects.CoreCommon;
    using OblaVo.CommonInterfaces;
    using OblaVo.Filters.Conditions;
    using OblaVo.Metadata;
    using OblaVo.Utilities;
    using Velnozo.SQL;

    public class BusinessObjectDataProvider : ILookupValues
    {
        #region CONSTANTS
        private const string DefaultCalculatedPathFieldName = "Description";
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// Guards the check-then-add in RegisterHelper so two threads cannot both add a helper for
        /// the same field name.
        /// </summary>
        public static object @lock = new object();

        /// <summary>
        /// Runs once, before the first instance is created or a static member is used. It creates
        /// the empty helper registry and loads the client labels that GetFieldCaption reads.
        /// </summary>
        static BusinessObjectDataProvider()
        {
            LookupHelpers = new List<ILookupValueHelper>();

            // Set Client labels when starting the class factory
            ClientCustomisationCache.Instance.Refresh();
        }
        #endregion

        #region LOOKUP WILDBEAR REFERENCE INFO

        /// <summary>
        /// Passes isMetadataPath and qualifyPath as true, so for paths of three or more parts the
        /// cache joins the parent object's label to the field's label.
        /// </summary>
        public virtual string GetFieldCaption(string path)
        {
                // Set Client labels
                return ClientCustomisationCache.Instance.GetLabel(path, true, true);
        }

        /// <summary>
        /// The reference type comes from the field descriptor. When the path does not resolve but
        /// its first segment is the person object name, the person list is used. Returns null when
        /// no type is found.
        /// </summary>
        public virtual System.Collections.IList GetLookupList(string path)
        {
            System.Collections.IList lookupList = null;
            string refTypeName = null;

            OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata.BusinessObjectFieldDescriptor fieldDesc = LookupFieldDescriptor(path);

            if (fieldDesc != null)
            {
                refTypeName = fieldDesc.ReferenceTypeName;
            }
            else if (path.Split('.')[0] == Constants.PERSON_OBJECT_NAME)    // Person's fields are not defined in the bo customisation files. Validate the path root part and if it's 'Person' set the type accordingly.
            {
                refTypeName = Constants.PERSON_OBJECT_NAME;
            }

            // Revision references are served by the document lookup list rather than a list of
            // their own.
            if (refTypeName == Constants.REVISION_OBJECT_NAME)
            {
                refTypeName = Constants.DOCUMENT_OBJECT_NAME;
            }

            if (refTypeName != null)
            {
                lookupList = DoGetLookupList(refTypeName);
            }

            return lookupList;
        }


        /// <summary>
        /// Discards the object path and field name; gives an empty string, not null, when the path
        /// does not resolve.
        /// </summary>
        public virtual string GetReferenceTypeName(string path)
        {
            string objectPath;
            string fieldName;
            return GetReferenceTypeInfo(path, out objectPath, out fieldName);
        }


        /// <summary>
        /// Looks up the list item whose value member equals key and returns its display member as
        /// text. The members default to "Name" and "ID" unless the list is an
        /// ISearchableLookupList. With no match, it falls back to fixed enum names keyed by the
        /// last path segment, then to "&lt;Value(path)&gt;". For example, "X.DurationMeasure" with
        /// key 2 and no list gives "Days".
        /// </summary>
        public virtual string GetValueCaption(string path, int key)
        {
            string propertyCaption = "Name";
            string propertyValue = "ID";

            System.Collections.IList list = this.GetLookupList(path);

            if (list != null)
            {
                ISearchableLookupList collectionInfo = list as ISearchableLookupList;

                if (collectionInfo != null)
                {
                    propertyCaption = collectionInfo.DisplayMember;
                    propertyValue = collectionInfo.ValueMember;
                }

                // An empty list that is not an ITypedList yields no properties, so control drops
                // straight to the enum fallback.
                PropertyDescriptorCollection properties = GetSourceProperties(list);

                if (properties != null)
                {
                    int index = FindIndexForKey(list, properties[propertyValue], key);

                    if (index >= 0)
                    {
                        object item = list[index];

                        if (item != null)
                        {
                            object caption = properties[propertyCaption].GetValue(item);
                            return caption.ToString();
                        }
                    }
                }
            }

            // The pattern takes the text after the last dot, so "Activity.FixedMeasure" gives
            // "FixedMeasure". key indexes the name array directly, so it must lie within that
            // array; key 0 gives the empty entry.
            Match pathResult = Regex.Match(path, "[^.]+$");

            if (pathResult != null)
            {
                string[] names = GetEnumNames(pathResult.Value);
                if (names != null)
                {
                    return names[key];
                }
            }

            return string.Format("<Value({0})>", path);
        }


        /// <summary>
        /// Scans linearly and returns the first index whose property value equals key, or -1. The
        /// boxed value is compared with a boxed int, so a property of another numeric type, such as
        /// long, never matches.
        /// </summary>
        public virtual int FindIndexForKey(System.Collections.IList list, PropertyDescriptor propDesc, int key)
        {
            if (list.Count == 0 || propDesc == null)
            {
                return -1;
            }

            for (int index = 0; index < list.Count; index++)
            {
                object item = list[index];
        
                if (propDesc.GetValue(item).Equals(key))
                {
                    return index;
                }
            }

            return -1;
        }


        /// <summary>
        /// The out values are filled by LookupFieldDescriptor. objectPath is the object part after
        /// it has been shortened to a known descriptor, and fieldName is the last segment. Returns
        /// an empty string when the path does not resolve.
        /// </summary>
        public virtual string GetReferenceTypeInfo(string path, out string objectPath, out string fieldName)
        {
            fieldName = objectPath = string.Empty;

            OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata.BusinessObjectFieldDescriptor fieldDesc = LookupFieldDescriptor(path, out objectPath, out fieldName);

            if (fieldDesc != null)
            {
                return fieldDesc.ReferenceTypeName;
            }

            return string.Empty;
        }


        /// <summary>
        /// Two nulls count as equal. A null never equals a non-null value. Otherwise x.Equals
        /// decides.
        /// </summary>
        public static bool ObjectsEqual(object x, object y)
        {
            if (x == null)
            {
                return y == null;
            }

            return x.Equals(y);
        }
        #endregion
        #region LOOKUP LISTS
       
        /// <summary>
        /// A null list returned by the factory is stored, but the null check makes the next call
        /// ask the factory again instead of reusing the null.
        /// </summary>
        protected System.Collections.IList DoGetLookupList(string refTypeName)
        {
            if ((!mCachedReferenceLists.ContainsKey(refTypeName)) || (mCachedReferenceLists[refTypeName] == null))
            {
                System.Collections.IList newList = OblaVo.Bacchus.BusinessObjects.CoreCommon.LookupListFactory.Instance.GetLookupList(refTypeName);
                mCachedReferenceLists[refTypeName] = newList;
            }
            
            return mCachedReferenceLists[refTypeName];
        }

        /// <summary>
        /// Index 0 of each array is empty, so key 1 maps to the first real name. An unknown
        /// property name gives null, which sends GetValueCaption to its final placeholder.
        /// </summary>
        private static string[] GetEnumNames(string propertyName)
        {
            switch (propertyName)
            {
                case "FixedMeasure":
                    return new string[]
                           {
                               string.Empty,
                               "Hours",
                               "Days",
                               "Weeks",
                               "Months",
                               "Years"
                           };
                case "UtilisationMeasure":
                    return new string[]
                           {
                               string.Empty,
                               "Hours",
                               "Uses"
                           };
                case "FrequencyOfUsageMeasure":
                    return new string[]
                           {
                               string.Empty,
                               "Per Day",
                               "Per Hour"
                           };
                case "ActivityPeriodType":
                    return new string[]
                           {
                               string.Empty,
                               "Fixed",
                               "Usage"
                           };
                case "DurationMeasure":
                    return new string[]
                           {
                               string.Empty,
                               "Hours",
                               "Days",
                               "Weeks",
                               "Months"
                           };
                case "RenewMeasure":
                    return new string[]
                           {
                               string.Empty,
                               "Days",
                               "Weeks",
                               "Months",
                               "Years"
                           };
                default:
                    return null;
            }
        }

        #endregion

        /// <summary>
        /// ITypedList supplies the item schema even when the list is empty. For other lists the
        /// schema is read from the first item, and null is returned when there is no item or it
        /// exposes no properties.
        /// </summary>
        protected virtual PropertyDescriptorCollection GetSourceProperties(object list)
        {
            if (list is ITypedList)
            {
                return ((ITypedList)list).GetItemProperties(null);
            }

            System.Collections.IList collection = list as System.Collections.IList;

            if (collection != null && collection.Count > 0)
            {
                PropertyDescriptorCollection descs = TypeDescriptor.GetProperties(collection[0]);

                if (descs == null || descs.Count == 0)
                {
                    return null;
                }

                return descs;
            }

            return null;
        }


        private OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata.BusinessObjectFieldDescriptor LookupFieldDescriptor(string path)
        {
            string objectPath;
            string fieldName;
            return LookupFieldDescriptor(path, out objectPath, out fieldName);
        }

        /// <summary>
        /// The ID field suffix is cut first, then the regex splits at the last dot. For example,
        /// "A.B.C" gives objectPath "A.B" and fieldName "C". A path with no dot fails the match and
        /// yields null with both out values empty.
        /// </summary>
        private OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata.BusinessObjectFieldDescriptor LookupFieldDescriptor(string path, out string objectPath, out string fieldName)
        {
            BusinessObjectDescriptor entityDesc = null;
            fieldName = objectPath = string.Empty;

            if (path.EndsWith("." + Constants.ID_FIELD))
            {
                path = path.Remove(path.Length - 3, 3);
            }

            Match match = Regex.Match(path, @"(?<path>.*)?\.(?<name>[^\.]*)");

            if (!match.Success)
            {
                return null;
            }

            objectPath = match.Result("${path}");
            fieldName = match.Result("${name}");

            // Tries the current objectPath against the descriptor store. If it is unknown, it
            // drops everything up to the first dot ("A.B" becomes "B"). Failing that, it drops the
            // ID suffix, or everything from the last "/". When none of these apply, it gives up
            // with no descriptor.
            while (true)
            {
                // Checked on every pass, so the raised-against-revision property maps to the
                // revision object even when it is reached only after shortening.
                if (objectPath == Constants.PROPERTY_RAISED_AGAINST_REVISION)
                {
                    objectPath = Constants.REVISION_OBJECT_NAME;
                }

                entityDesc = ObjectDescriptorStore.Instance.GetObjectDescriptor(objectPath);
        
                if (entityDesc != null)
                {
                    break;
                }
                
                match = Regex.Match(objectPath, @"\.(?<path>.+)");
                string regexMatchFieldId = @"(?<path>.+)/.*";
                if (match.Success)
                {
                    objectPath = match.Result("${path}");
                }
                else if (objectPath.EndsWith(Constants.ID_FIELD))
                {
                    objectPath = objectPath.Substring(0, objectPath.Length - 2);
                }
                else if ((match = Regex.Match(objectPath, regexMatchFieldId)).Success)
                {
                    objectPath = match.Result("${path}");
                }
                else
                {
                    break;
                }
            }

            if (entityDesc != null)
            {
                // fieldName is never changed by the loop, so the field is looked up under its
                // original name on whichever descriptor matched.
                return entityDesc.Fields[fieldName];
            }

            return null;
        }


        /// <summary>
        /// Finds the item with this ID among list items that implement either IReferenceItem
        /// interface and returns its FullName. SingleOrDefault throws if two items of the same
        /// interface share the ID. Returns an empty string when there is no list or no match.
        /// </summary>
        public string GetCalculatedPath(string path, int itemId)
        {
            System.Collections.IList list = this.GetLookupList(path);

            if (list == null || list.Count == 0)
            {
                return string.Empty;
            }

            OblaVo.Bacchus.BusinessObjects.Common.IReferenceItem item = list.OfType<OblaVo.Bacchus.BusinessObjects.Common.IReferenceItem>().SingleOrDefault(i => i.ID == itemId);

            if (item != null)
            {
                return item.FullName;
            }
            else
            {
                // Don't recognise the item, so try the same thing with the other interface.
                OblaVo.Bacchus.BusinessObjects.Core.IReferenceItem item2 = list.OfType<OblaVo.Bacchus.BusinessObjects.Core.IReferenceItem>().SingleOrDefault(i => i.ID == itemId);

                if (item2 == null)
                {
                    return string.Empty;
                }

                return item2.FullName;
            }
        }


        /// <summary>
        /// Gives Unknown for an unresolved path; otherwise converts the field's type and subtype
        /// through DataTypeUtils.
        /// </summary>
        public OblaVo.Metadata.DataType GetDataType(string path)
        {
            OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata.BusinessObjectFieldDescriptor fieldDesc = this.LookupFieldDescriptor(path);

            if (fieldDesc == null)
            {
                return OblaVo.Metadata.DataType.Unknown;
            }

            OblaVo.Bacchus.BusinessObjects.CommonTypes.FieldDataType dataType = fieldDesc.DataType;
            OblaVo.Bacchus.BusinessObjects.CommonTypes.FieldDataSubType dataSubType = fieldDesc.DataSubType;

            return OblaVo.Bacchus.BusinessObjects.CommonTypes.DataTypeUtils.GetDataTypeFromFieldDataType(dataType, dataSubType);
        }

        /// <summary>
        /// Like GetDataType, an unresolved path gives an Unknown data type.
        /// </summary>
        public FieldMetadata GetFieldMetadata(string path)
        {
            OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata.BusinessObjectFieldDescriptor fieldDesc = this.LookupFieldDescriptor(path);

            if (fieldDesc == null)
            {
                return new FieldMetadata { DataType = OblaVo.Metadata.DataType.Unknown };
            }

            // The casts carry the numeric enum values across, so the Metadata enums are read by
            // number from the CommonTypes ones.
            FieldMetadata metaData = new FieldMetadata {
                DataKind = fieldDesc.DataKind,
                DataType = DataTypeUtils.GetDataTypeFromFieldDataType(fieldDesc.DataType, fieldDesc.DataSubType),
                FieldDataType = (OblaVo.Metadata.FieldDataType)fieldDesc.DataType,
                FieldDataSubType = (OblaVo.Metadata.FieldDataSubType)fieldDesc.DataSubType
            };
            
            return metaData;
        }

        /// <summary>
        /// Flattens the periods of every period year into one map keyed by period ID, keeping only
        /// the date part of each start and end. Dictionary.Add throws if two periods share an ID.
        /// </summary>
        public Dictionary<int, DateTimeRange> GetPeriodValues()
        {
            PeriodYearList list = PeriodYearList.GetPeriodYearList();
            Dictionary<int, DateTimeRange> result = new Dictionary<int, DateTimeRange>();

            foreach (PeriodYear year in list.Cast<PeriodYear>())
            {
                foreach (PeriodItem item in year.Periods.Cast<PeriodItem>())
                {
                    result.Add(item.ID, new DateTimeRange(item.StartDateTime.Date, item.EndDateTime.Date));
                }
            }

            return result;
        }

        /// <summary>
        /// Static and shared across all instances. The public setter can replace the whole list,
        /// including the one made by the static constructor.
        /// </summary>
        public static IList<ILookupValueHelper> LookupHelpers { get; set; }

        /// <summary>
        /// Adds the helper only when no registered helper has an equal FieldName, so the first
        /// helper registered for a field wins.
        /// </summary>
        public static void RegisterHelper(ILookupValueHelper helper)
        {
            lock (BusinessObjectDataProvider.@lock)
            {
                if (!BusinessObjectDataProvider.LookupHelpers.Any(h => h.FieldName.Equals(helper.FieldName)))
                {
                    BusinessObjectDataProvider.LookupHelpers.Add(helper);
                }
            }
        }

        /// <summary>
        /// Forwards to the static registry, so helpers registered through any instance are visible
        /// to all of them.
        /// </summary>
        void ILookupValues.RegisterHelper(ILookupValueHelper helper)
        {
            BusinessObjectDataProvider.RegisterHelper(helper);
        }

        IList<ILookupValueHelper> ILookupValues.LookupHelpers
        {
            get { return BusinessObjectDataProvider.LookupHelpers; }
        }

        #region Properties

        /// <summary>
        /// Per instance, so two providers each fetch and hold their own copy of a reference list.
        /// </summary>
        private Dictionary<string, System.Collections.IList> mCachedReferenceLists = new Dictionary<string, System.Collections.IList>();
        #endregion
        
        /// <summary>
        /// Always returns the class constant "Description".
        /// </summary>
        public string GetCalculatedFieldName()
        {
            return BusinessObjectDataProvider.DefaultCalculatedPathFieldName;
        }
    }
}
