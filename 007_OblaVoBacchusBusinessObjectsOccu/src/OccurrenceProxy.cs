/*
 * Presents an Occurrence to data-binding grids as a flat row whose columns are the occurrence's
 * own properties, one read-only column per data field, and a Details list. OccurrenceProxy
 * implements ICustomTypeDescriptor, so binding code asks it for properties rather than reflecting
 * over its members. GetProperties assembles three kinds of descriptors: wrappers that forward to
 * the wrapped Occurrence, OccurrenceProxyPropertyDescriptor instances that convert data-field
 * values by their type string, and the proxy's own Details property. GetPropertyOwner returns the
 * proxy, so every descriptor receives the proxy and unwraps it. Change notifications from the
 * wrapped occurrence are re-raised from the proxy as "EndUpdate".
 */
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using SignatureData = OblaVo.Bacchus.BusinessObjects.Core.SignatureData;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Csla.Validation;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// Forwards the standard property descriptors of Occurrence so they can be listed among the
    /// proxy's properties. Binding passes the proxy as the component, and the wrapper redirects
    /// every get and set to the wrapped Occurrence.
    /// </summary>
    public class OccurrencePropertyDescriptorWrapper : PropertyDescriptorWrapper<OccurrenceProxy>
    {
        public OccurrencePropertyDescriptorWrapper(PropertyDescriptor descriptor)
            : base(descriptor)
        { }

        public override Type PropertyType
        {
            get
            {
                return mPropertyDescriptor.PropertyType;
            }
        }

        public override object GetValue(object component)
        {
            // The cast assumes the component is an OccurrenceProxy; any other component type
            // throws InvalidCastException here.
            return mPropertyDescriptor.GetValue(((OccurrenceProxy)component).Occurrence);
        }

        public override void SetValue(object component, object value)
        {
            mPropertyDescriptor.SetValue(((OccurrenceProxy)component).Occurrence, value);
        }
    }

    /// <summary>
    /// Read-only, bindable view over one Occurrence. The ID, the sort rank and the column set all
    /// derive from the wrapped occurrence. The UI element list is shared across all proxies, while
    /// the summary elements, details and date-only fields are cached per instance.
    /// </summary>
    [Serializable]
    public class OccurrenceProxy : ActiveBusinessBase<OccurrenceProxy>, ICustomTypeDescriptor,
        IBacchusGenericBusinessBase, ISecurable, IDynamicProxyBusinessObject
    {
        private readonly bool Filtered;
        /// <summary>
        /// Set only through the Occurrence property setter, so the observer registration always
        /// follows the current occurrence.
        /// </summary>
        private Occurrence mOccurrence;
        private List<OccurrenceDetail> mDetails;
        /// <summary>
        /// Static, so it is loaded once and then reused by every proxy in the process.
        /// </summary>
        private static UIElementList mUIElementList;
        private SummaryUIElementLookupList mSummaryUIElements;
        /// <summary>
        /// Data fields whose time part is dropped on display; built lazily by DiscardTimes.
        /// </summary>
        private IList<BaseDataField> mDiscardTimes;

        public OccurrenceProxy(Occurrence occurrence)
            : this(occurrence, false)
        {
        }

        public OccurrenceProxy(Occurrence occurrence, bool filtered)
        {
            Occurrence = occurrence;
            Filtered = filtered;
            DisableIEditableObject = true;
        }

        public OccurrenceProxy(OccurrenceProxy occurrenceProxy)
            : this(occurrenceProxy.Occurrence)
        { }

        public OccurrenceProxy(OccurrenceProxy occurrenceProxy, bool filtered)
            : this(occurrenceProxy.Occurrence, filtered)
        { }

        public OccurrenceProxy(Occurrence occurrence, DateTime eventDate)
            : this(occurrence, false)
        {
            // Ranks this occurrence by how close its reported date is to the event date, so a grid
            // can order occurrences by closeness.
            GridSortOrder = CalculateSortOrder(eventDate);
        }

        public int GridSortOrder
        {
            get; private set;
        }

        /// <summary>
        /// Compares calendar dates only, so the time of day is ignored. A report on 10 March gives
        /// rank 0 for an event on 10 March, rank 1 for 9 or 11 March, and rank 2 for 8 or 12 March.
        /// Dates three or more days apart fall through to 0.
        /// </summary>
        private int CalculateSortOrder(DateTime eventDate)
        {
            //the event date is same as some of the occurrences.
            //if only one occurrence report the date we prefer that it be the first.
            if (Occurrence.ReportedDateTime.Date == eventDate.Date) return 0;

            //the event date is exactly 1 day before/after some of the occurrences
            if (Occurrence.ReportedDateTime.AddDays(1).Date == eventDate.Date || Occurrence.ReportedDateTime.AddDays(-1).Date == eventDate.Date) return 1;

            //the event date is exactly 2 days before/after some of the occurrences
            if (Occurrence.ReportedDateTime.AddDays(2).Date == eventDate.Date || Occurrence.ReportedDateTime.AddDays(-2).Date == eventDate.Date) return 2;

            return 0;
        }

        public Occurrence Occurrence
        {
            get
            {
                return mOccurrence;
            }
            // Unregistering from the previous occurrence before registering with the new one keeps
            // a replaced occurrence from notifying this proxy. A null value simply detaches.
            private set
            {
                if (mOccurrence != null) mOccurrence.Unregister(this, "EndUpdate");
                mOccurrence = value;
                if (mOccurrence != null) mOccurrence.Register(this, "EndUpdate");
            }
        }

        public List<OccurrenceDetail> Details
        {
            get
            {
                // Built once on first read and then cached. Later changes to the occurrence's
                // field values are not reflected in the returned list.
                if (mDetails == null)
                {
                    mDetails = new List<OccurrenceDetail>();

                    foreach (BaseDataField bdf in mOccurrence.DataFieldList)
                    {
                        // A null friendly value becomes an empty string, and the next check skips
                        // it, so only fields with a displayable value produce a detail row.
                        string value = (bdf.FriendlyValue ?? string.Empty).ToString();

                        if (!string.IsNullOrEmpty(value))
                        {
                            // The label comes from the shared UI element list; a field name with
                            // no UI element uses the field name as its label.
                            UIElement uiElement = UIElementList.GetUIElementByName(bdf.Name);
                            string name = uiElement != null ? uiElement.DefaultLabel : bdf.Name;
                            mDetails.Add(new OccurrenceDetail(name, value));
                        }
                    }
                }

                return mDetails;
            }
        }

        public string FriendlyName
        {
            get { return string.Format("{0} - {1}", Occurrence.Number, Occurrence.ReportTypeName); }
        }

        #region IBacchusGenericBusinessBase Implementations

        public bool IsReadOnly
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }

        public IBacchusBusinessListBase ParentCollection
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }

        public bool ContainsWarnings
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }

        public Hashtable OwnedCollections
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }

        public Hashtable OwnedObjects
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }

        public int ParentID
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }

        public SignatureData SignatureData
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }

        public ArrayList ManagedDeletePaths
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }

        public void SetUnDeleted()
        {
            throw new System.NotImplementedException();
        }

        public void SetNew()
        {
            throw new System.NotImplementedException();
        }

        public void SetOld()
        {
            throw new System.NotImplementedException();
        }

        public void AddMyBrokenRules(BrokenRulesCollection rulesCollection)
        {
            throw new System.NotImplementedException();
        }

        public void AddMyWarnings(BrokenRulesCollection warningsColl)
        {
            throw new System.NotImplementedException();
        }

        public void RollbackObject()
        {
            throw new System.NotImplementedException();
        }

        public bool CheckAllRules()
        {
            throw new System.NotImplementedException();
        }

        public void ClearAllRules()
        {
            throw new System.NotImplementedException();
        }

        public bool CheckAllWarnings()
        {
            throw new System.NotImplementedException();
        }

        public void ClearAllWarnings()
        {
            throw new System.NotImplementedException();
        }

        public BrokenRulesCollection GetAllBrokenRules()
        {
            throw new System.NotImplementedException();
        }

        public BrokenRulesCollection GetAllWarnings()
        {
            throw new System.NotImplementedException();
        }

        public BrokenRule GetConcurrencyRule()
        {
            throw new System.NotImplementedException();
        }

        public void RemoveRule(BrokenRule rule)
        {
            throw new System.NotImplementedException();
        }

        public IBacchusGenericBusinessBase Clone()
        {
            throw new System.NotImplementedException();
        }

        public bool CopyFrom(IBacchusGenericBusinessBase item)
        {
            throw new System.NotImplementedException();
        }

        public void AddUpdatedObject(UpdatedObject obj)
        {
            throw new System.NotImplementedException();
        }

        public Csla.Validation.BrokenRule GetAllSignatureRules()
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Both ID and GetIdValue delegate to the wrapped occurrence, so two proxies over the same
        /// occurrence share an identity.
        /// </summary>
        public int ID { get { return Occurrence.ID; } }

        #endregion

        #region Custom Dynamic Objects

        public AttributeCollection GetAttributes()
        {
            // Passing true makes TypeDescriptor skip this class's own ICustomTypeDescriptor
            // implementation and return default metadata. Without it, each of these members would
            // call back into itself. The same applies to the other pass-through members below.
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        private static UIElementList UIElementList
        {
            get
            {
                // Lazy initialisation with no locking, so concurrent first calls may each load the
                // list; the last assignment wins.
                if (mUIElementList == null)
                {
                    mUIElementList = UIElementList.GetUIElementList();
                }

                return mUIElementList;
            }
        }

        private SummaryUIElementLookupList SummaryUIElements
        {
            get
            {
                if (mSummaryUIElements == null)
                {
                    mSummaryUIElements = SummaryUIElementLookupList.GetSummaryUIElementLookupList();
                }

                return mSummaryUIElements;
            }
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(null);
        }

        /// <summary>
        /// Builds an array of standard count plus data-field count plus one. For example, 5
        /// Occurrence properties and 3 data fields give 9 slots: indices 0–4 hold the wrappers, 5–7
        /// the field descriptors, and 8 the Details descriptor. The collection is rebuilt on every
        /// call.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // The standard properties are taken from the Occurrence rather than from the proxy, so
            // the wrappers expose the occurrence's members.
            PropertyDescriptorCollection standardProperties = TypeDescriptor.GetProperties(Occurrence, attributes);
            List<BaseDataField> dataFields = GetDataFieldsList();
            int dataFieldsCount = standardProperties.Count;
            int dynamicFieldsCount = dataFields.Count();
            int totalCount = dataFieldsCount + dynamicFieldsCount + 1;
            PropertyDescriptor[] dynamicProperties = new PropertyDescriptor[totalCount];

            for (int i = 0; i < dataFieldsCount; i++)
            {
                // Index i of the collection is read directly, so the wrappers keep the order
                // TypeDescriptor returned.
                dynamicProperties[i] = new OccurrencePropertyDescriptorWrapper(standardProperties[i]);
            }

            for (int i = 0; i < dynamicFieldsCount; i++)
            {
                BaseDataField bdf = dataFields[i];
                // Every data-field column is marked read-only. Its descriptor reads the current
                // value from the component's occurrence at each GetValue call.
                var propertyDescriptor = new OccurrenceProxyPropertyDescriptor(
                                            bdf,
                                            new Attribute[] { new VisibilityAttribute(VisibilityTargets.ReadOnly) }
                                            );

                // List Contains compares by reference by default. Placeholder fields created in
                // AddNonOccurrenceDataFields are new objects, so they can never match here.
                if (DiscardTimes.Contains(bdf)) propertyDescriptor.DiscardTime = true;

                dynamicProperties[i + dataFieldsCount] = propertyDescriptor;
            }

            // Type-based lookup reads the proxy's declared properties without going through
            // GetProperties, which avoids recursion. If no property is named Details, the last
            // slot stays null.
            dynamicProperties[totalCount - 1] = TypeDescriptor.GetProperties(this.GetType()).OfType<PropertyDescriptor>().FirstOrDefault(p => p.Name == "Details");

            return new PropertyDescriptorCollection(dynamicProperties);
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // Returning the proxy means binding code hands the proxy, not the Occurrence, to each
            // descriptor. The wrappers and field descriptors depend on this to unwrap it.
            return this;
        }

        /// <summary>
        /// Gets the data fields that are DateTime and are edited with a date-only control, so only their date part is displayed in the Occurrence details grid.
        /// </summary>
        /// <value>
        /// The discard times.
        /// </value>
        private IList<BaseDataField> DiscardTimes
        {
            get
            {
                if (mDiscardTimes == null)
                {
                    mDiscardTimes = new List<BaseDataField>();

                    foreach (BaseDataField bdf in Occurrence.DataFieldList)
                    {
                        // Only fields whose data type is "date" and whose UI element uses a
                        // "DateEdit" control qualify. A field with no UI element is never
                        // included.
                        if (bdf.DataType == "date")
                        {
                            UIElement uiElement = UIElementList.GetUIElementByName(bdf.Name);

                            if (uiElement != null && uiElement.ControlType == "DateEdit")
                            {
                                mDiscardTimes.Add(bdf);
                            }
                        }
                    }
                }

                return mDiscardTimes;
            }
        }

        /// <summary>
        /// Copies the occurrence's own fields first, so their columns come before any summary-only
        /// placeholders.
        /// </summary>
        private List<BaseDataField> GetDataFieldsList()
        {
            List<BaseDataField> dataFields = new List<BaseDataField>();
            foreach (BaseDataField field in Occurrence.DataFieldList)
            {
                dataFields.Add(field);
            }

            AddNonOccurrenceDataFields(dataFields, SummaryUIElements);
            return dataFields;
        }

        private void AddNonOccurrenceDataFields(ICollection<BaseDataField> dataFields, IEnumerable<ROSummaryUIElement> allElements)
        {
            foreach (ROSummaryUIElement element in allElements)
            {
                // A summary element becomes a placeholder field only when the occurrence has no
                // field of that name, so the column set covers every summary element without
                // duplicating a name. At display time a placeholder's name is not found in the
                // occurrence, so its cell reads null.
                if (Occurrence.DataFieldList.GetDataFieldByName(element.ElementName) == null)
                {
                    dataFields.Add(DataFieldFactory.GetDataField(element.ElementName, element.DataType, null));
                }
            }
        }

        #endregion

        protected override object GetIdValue()
        {
            return Occurrence.ID;
        }

        /// <summary>
        /// Any notification from the wrapped occurrence is re-raised as "EndUpdate", with the proxy
        /// as the subject, for observers of the proxy.
        /// </summary>
        protected override void OnNotification(OblaVo.Observer.IObservable sender, OblaVo.Observer.ObserverEventArgs e)
        {
            Notify("EndUpdate", this);
        }

        #region ISecurable Members

        public bool HasSecurableCommand(SecurableCommandID cmd)
        {
            throw new NotImplementedException();
        }

        public SecurableCommandID[] ExtendedSecurityInfo
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public bool CanView
        {
            get { throw new NotImplementedException(); }
        }

        #endregion

        /// <summary>
        /// Unwraps the proxy for code that needs the underlying business object rather than the
        /// display view.
        /// </summary>
        public IBacchusGenericBusinessBase GetWrappedObject()
        {
            return this.Occurrence;
        }

        /// <summary>
        /// Explicit implementation that exposes the inherited edit level through the interface.
        /// </summary>
        int IBacchusGenericBusinessBase.EditLevel
        {
            get { return base.EditLevel; }
        }
    }

    /// <summary>
    /// Label and display-text pair, as built by OccurrenceProxy.Details.
    /// </summary>
    public class OccurrenceDetail
    {
        public string Name
        {
            get;
            set;
        }
        public string Value
        {
            get;
            set;
        }

        public OccurrenceDetail(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }

    /// <summary>
    /// Read-only column for one data field. The field passed in supplies only the name and data
    /// type; values are looked up by name in the component's occurrence on each read.
    /// </summary>
    [Serializable]
    public class OccurrenceProxyPropertyDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// Kept for its Name and DataType only; its own value is never read.
        /// </summary>
        readonly BaseDataField BaseDataField;

        public OccurrenceProxyPropertyDescriptor(BaseDataField baseDataField, Attribute[] attributes)
            : base(baseDataField.Name, attributes)
        {
            if (baseDataField == null) throw new ArgumentNullException("baseDataField");

            this.BaseDataField = baseDataField;
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override Type ComponentType
        {
            get { return typeof(OccurrenceProxy); }
        }

        /// <summary>
        /// The friendly name filled in by the private overload is not used by this method.
        /// </summary>
        public override object GetValue(object component)
        {
            string propertyFriendlyName = this.DisplayName;
            object value = GetValue(component, ref propertyFriendlyName);

            if (DiscardTime && value is DateTime)
            {
                // "d" formats as the short date pattern of the current culture, so the result is a
                // string, not a DateTime. For example, 2 p.m. on 5 June appears as just the date.
                value = ((DateTime)value).Date.ToString("d");
            }
            
            return value;
        }

        private object GetValue(object component, ref string propertyFriendlyName)
        {
            // A component that is not an OccurrenceProxy, or an occurrence lacking the named
            // field, gives null rather than an exception.
            OccurrenceProxy occurrenceProxy = component as OccurrenceProxy;

            if (occurrenceProxy == null) return null;

            Occurrence occurrence = occurrenceProxy.Occurrence;
            DataFieldList dataFieldList = occurrence.DataFieldList;
            BaseDataField baseDataField = dataFieldList.GetDataFieldByName(this.BaseDataField.Name);

            if (baseDataField == null) return null;

            propertyFriendlyName = baseDataField.PropertyFriendlyName;

            object friendlyValue = baseDataField.FriendlyValue;

            if (friendlyValue == null) return null;

            string value = friendlyValue.ToString();

            // The conversion follows this descriptor's type string, not the looked-up field's. The
            // cases must stay in step with PropertyType.
            switch (this.BaseDataField.DataType)
            {
                case "boolean":
                    // A value that does not parse, such as "yes", gives false. It is never passed
                    // through as the raw string.
                    bool booleanValue = false;

                    try
                    {

                        booleanValue = bool.Parse(value);
                    }
                    catch { }
                    return booleanValue;
                case "date":
                    return friendlyValue;
                case "string":
                    return value;
                case "numeric":
                    // Parsing uses the current culture. Text that does not parse, such as "n/a",
                    // gives 0.
                    double doubleValue = 0;

                    try
                    {

                        doubleValue = double.Parse(value);
                    }
                    catch { }
                    return doubleValue;
                case "list":
                    return value;
                case "list-reference":
                    return value;
                // An unrecognised type string yields null here and a null PropertyType.
                default:
                    return null;
            }
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        /// <summary>
        /// Declares date columns as Csla.SmartDate, while GetValue returns the field's friendly
        /// value object for dates.
        /// </summary>
        public override Type PropertyType
        {
            get
            {
                switch (this.BaseDataField.DataType)
                {
                    case "boolean":
                        return typeof(bool);
                    case "date":
                        return typeof(Csla.SmartDate);
                    case "string":
                        return typeof(string);
                    case "numeric":
                        return typeof(double);
                    case "list":
                        return typeof(string);
                    case "list-reference":
                        return typeof(string);
                    default:
                        return null;
                }
            }
        }

        public override void ResetValue(object component)
        {
            throw new NotImplementedException();
        }

        public override void SetValue(object component, object value)
        {
            throw new NotImplementedException();
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        /// <summary>
        /// Gets a value indicating whether to discard the time part of a DateTime when displaying it.
        /// </summary>
        /// <value>
        ///   <c>true</c> if only the date part should be displayed; otherwise, <c>false</c>.
        /// </value>
        internal bool DiscardTime { get; set; }
    }
    /// <summary>
    /// Read-only column whose type comes from a DataKind value rather than a type string. Unlike
    /// OccurrenceProxyPropertyDescriptor, it expects the component to be the Occurrence itself.
    /// </summary>
    [Serializable]
    public class OccurrenceProxyUIElementPropertyDescriptor : PropertyDescriptor
    {
        readonly DataKind mDataType;
        public OccurrenceProxyUIElementPropertyDescriptor(string fieldName, DataKind dataType, Attribute[] attributes)
            : base(fieldName, attributes)
        {
            mDataType = dataType;
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override Type ComponentType
        {
            get { return typeof(OccurrenceProxy); }
        }

        public override object GetValue(object component)
        {
            // A proxy or any other non-Occurrence component gives null.
            Occurrence occurrence = component as Occurrence;

            if (occurrence == null) return null;

            DataFieldList dataFieldList = occurrence.DataFieldList;
            BaseDataField baseDataField = dataFieldList.GetDataFieldByName(this.Name);
            
            if (baseDataField == null) return null;

            object friendlyValue = baseDataField.FriendlyValue;

            if (friendlyValue == null) return null;

            string value = friendlyValue.ToString();
            
            switch (mDataType)
            {
                case DataKind.Bool:
                    bool boolValue;

                    // When parsing fails, the raw text is returned instead of a default. For
                    // example, "maybe" stays "maybe" in a Bool column.
                    if (bool.TryParse(value, out boolValue))
                    {
                        return boolValue;
                    }
                    return value;
                case DataKind.Date:
                    return friendlyValue;
                case DataKind.Double:
                    double doubleValue;

                    if (double.TryParse(value, out doubleValue))
                    {
                        return doubleValue;
                    }
                    return value;
                default:
                    return value;
            }
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        public override Type PropertyType
        {
            get { return ConvertTypeNameToType(mDataType); }
        }

        /// <summary>
        /// Any DataKind other than Bool, Date or Double maps to string, matching the default branch
        /// of GetValue.
        /// </summary>
        public static Type ConvertTypeNameToType(DataKind typeName)
        {
            Type type;

            switch (typeName)
            {
                case DataKind.Bool:
                    type = typeof(bool);
                    break;
                case DataKind.Date:
                    type = typeof(Csla.SmartDate);
                    break;
                case DataKind.Double:
                    type = typeof(double);
                    break;
                default:
                    type = typeof(string);
                    break;
            }

            return type;
        }

        public override void ResetValue(object component)
        {
            throw new NotImplementedException();
        }

        public override void SetValue(object component, object value)
        {
            throw new NotImplementedException();
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }
    }
    /// <summary>
    /// Exposes the list of occurrence proxies held by an OccurrenceIncidentProxy as a single
    /// read-only property.
    /// </summary>
    [Serializable]
    public class OccurrenceProxyListPropertyDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// Set only by the first constructor, which also takes its name from that descriptor's
        /// DisplayName.
        /// </summary>
        readonly PropertyDescriptor mOccurrenceIncidentPropertyDescriptor;

        public OccurrenceProxyListPropertyDescriptor(PropertyDescriptor descriptor)
            : base(descriptor.DisplayName, null)
        {
            mOccurrenceIncidentPropertyDescriptor = descriptor;
        }

        public OccurrenceProxyListPropertyDescriptor(string name, Attribute[] attrs)
            : base(name, attrs)
        { }

        public OccurrenceProxyListPropertyDescriptor(MemberDescriptor descr, Attribute[] attrs)
            : base(descr, attrs)
        { }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override Type ComponentType
        {
            get { return typeof(OccurrenceIncidentProxy); }
        }

        public override object GetValue(object component)
        {
            OccurrenceIncidentProxy occurrenceIncidentProxy = component as OccurrenceIncidentProxy;

            return occurrenceIncidentProxy.OccurrencesProxyList;
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        public override Type PropertyType
        {
            get { return typeof(OccurrenceProxyList); }
        }

        public override void ResetValue(object component)
        {
            throw new NotImplementedException();
        }

        public override void SetValue(object component, object value)
        {
            throw new NotImplementedException();
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }
    }
}
