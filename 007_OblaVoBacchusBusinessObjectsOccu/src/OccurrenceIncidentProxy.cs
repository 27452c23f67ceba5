using System;
using System.Collections;
using System.ComponentModel;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using SignatureData = OblaVo.Bacchus.BusinessObjects.Core.SignatureData;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.Traceability;
using OblaVo.Observer;
using DataPortal = Csla.DataPortal;
using DataPortalException = Csla.DataPortalException;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  /// <summary>
  /// OccurrenceIncidentProxy (editable object).<br/>
  /// THIS IS A WORKAROUND NEEDED FOR DATAGRIDVIEW; WE WRAP THE ROOT OBJECT IN A PROXY THAT IMPLEMENTS ICustomTypeDescriptor SO
  /// THAT WE ONLY SHOW A SELECT SUBSET OF THE PROPERTIES IN THE GRID. THE SELECTION OF WHICH PROPERTIES CAN BE DONE VIA ATTRIBUTES
  /// ON THE PROPERTIES. IT MAY BE MORE EFFICIENT TO HAVE A PROXY CLASS INSTEAD OF USING ATTRIBUTES.
  /// </summary>
  [Serializable]
  public class OccurrenceIncidentProxy : ActiveBusinessBase<OccurrenceIncidentProxy>, ICustomTypeDescriptor, IBacchusGenericBusinessBase, ISecurable, IDynamicProxyBusinessObject
  {
    #region Business Methods

    private OccurrenceIncident mOccurrenceIncident;

    /// <summary>
    /// A null incident throws here, because its Occurrences are read to fill the proxy list.
    /// </summary>
    public OccurrenceIncidentProxy(OccurrenceIncident occurrenceIncident)
    {
      OccurrenceIncident = occurrenceIncident;
      mOccurrenceProxyList = new OccurrenceProxyList();
      mOccurrenceProxyList.AddOccurrences(occurrenceIncident.Occurrences);
    }

    public OccurrenceIncident OccurrenceIncident
    {
      get { return mOccurrenceIncident; }
      private set
      {
        // The old incident is unregistered before the new one is registered, so the proxy never
        // listens to two incidents at once.
        if (mOccurrenceIncident != null)
          mOccurrenceIncident.Unregister(this, "EndUpdate");
        mOccurrenceIncident = value;
        if (mOccurrenceIncident != null)
          mOccurrenceIncident.Register(this, "EndUpdate");
      }
    }

    private OccurrenceProxyList mOccurrenceProxyList;
    /// <summary>
    ///  The proxy list of occurrences.
    /// </summary>
    public OccurrenceProxyList OccurrencesProxyList
    {
      get { return mOccurrenceProxyList; }
    }

    /// <summary>
    /// Friendly name
    /// </summary>
    public string FriendlyName
    {
      // Example: number INC-7 with report type Hazard gives "INC-7 - Hazard".
      get { return string.Format("{0} - {1}", OccurrenceIncident.Number, OccurrenceIncident.ReportTypeName); }
    }

    #endregion

    #region Implementation of BacchusGenericBusinessBase and others

    /// <summary>
    /// Gets a value indicating whether reflects the root's IsReadOnly property.
    /// </summary>
    public bool IsReadOnly
    {
      // The proxy serves only grid display. These members of IBacchusGenericBusinessBase throw
      // NotSupportedException.
      get { throw new NotSupportedException(); }
    }

    /// <summary>
    /// Reflects the parent collection in the root.
    /// </summary>
    public IBacchusBusinessListBase ParentCollection
    {
      get { throw new NotSupportedException(); }
    }

    /// <summary>
    /// Gets a value indicating whether true if the object has warnings.
    /// </summary>
    public bool ContainsWarnings
    {
      get { throw new NotSupportedException(); }
    }

    /// <summary>
    /// Reflects root's collection of owned collections.
    /// </summary>
    public Hashtable OwnedCollections
    {
      get { throw new NotSupportedException(); }
    }

    /// <summary>
    /// Reflects root's collection of owned objects.
    /// </summary>
    public Hashtable OwnedObjects
    {
      get { throw new NotSupportedException(); }
    }

    /// <summary>
    /// Reflects parent ID in root.
    /// </summary>
    public int ParentID
    {
      get { throw new NotSupportedException(); }
    }

    /// <summary>
    /// Reflects root's signature data.
    /// </summary>
    public SignatureData SignatureData
    {
      get { throw new NotSupportedException(); }
    }

    /// <summary>
    /// Reflects root's managed delete paths.
    /// </summary>
    public ArrayList ManagedDeletePaths
    {
      get { throw new NotSupportedException(); }
    }

    /// <summary>
    /// Clears the isDeleted flag from this bo
    /// </summary>
    public void SetUnDeleted()
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Sets the object as NEW not old.
    /// </summary>
    public void SetNew()
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Sets the object as OLD not new.
    /// </summary>
    public void SetOld()
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Adds the BrokenRules from the root object to the supplied collection.
    /// </summary>
    public void AddMyBrokenRules(Csla.Validation.BrokenRulesCollection rulesCollection)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Adds the warnings from the root object to the supplied collection.
    /// </summary>
    public void AddMyWarnings(Csla.Validation.BrokenRulesCollection warningsColl)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Rolls back all aspects of a bo.
    /// </summary>
    public void RollbackObject()
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Checks all the rules for the root object.
    /// </summary>
    public bool CheckAllRules()
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Clears all rules from this object.
    /// </summary>
    public void ClearAllRules()
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Checks only if a warning is present for this object.
    /// </summary>
    public bool CheckAllWarnings()
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Clears any warnings for this object.
    /// </summary>
    public void ClearAllWarnings()
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Return any and all broken rules from this and any nested warnings as an amalgamated collection.
    /// </summary>
    public Csla.Validation.BrokenRulesCollection GetAllBrokenRules()
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Attempts to obtain all warnings from the object and root and returns them as an amalgamated collection.
    /// </summary>
    public Csla.Validation.BrokenRulesCollection GetAllWarnings()
    {
      throw new NotSupportedException();
    }

    public Csla.Validation.BrokenRule GetConcurrencyRule()
    {
      throw new NotSupportedException();
    }

    public void RemoveRule(Csla.Validation.BrokenRule rule)
    {
      throw new NotSupportedException();
    }

    public IBacchusGenericBusinessBase Clone()
    {
      throw new NotSupportedException();
    }

    public bool CopyFrom(IBacchusGenericBusinessBase item)
    {
      throw new NotSupportedException();
    }

    public void AddUpdatedObject(UpdatedObject obj)
    {
      throw new NotSupportedException();
    }

    public Csla.Validation.BrokenRule GetAllSignatureRules()
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Implementation of ID property of IBacchusGenericBusinessBase.
    /// </summary>
    public int ID
    {
      // The ID is taken from the wrapped incident, so the proxy and the incident share an
      // identity.
      get { return OccurrenceIncident.ID; }
    }

    #endregion

    #region Implementation of ICustomTypeDescriptor

    public AttributeCollection GetAttributes()
    {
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

    public PropertyDescriptorCollection GetProperties()
    {
      // Passing null means the properties are not filtered by attribute.
      return GetProperties(null);
    }

    /// <summary>
    /// Gets the properties of the wrapped incident, each wrapped in a descriptor that reads from the incident.
    /// </summary>
    public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
    {
      // The properties come from the incident, not the proxy, so the grid shows the incident's
      // columns through the proxy.
      var props = TypeDescriptor.GetProperties(OccurrenceIncident, attributes);
      var newProps = new PropertyDescriptor[props.Count];
      for (int i = 0; i < props.Count; i++)
      {
        // Occurrences gets its own descriptor so the grid shows the proxy list. Every other
        // property reads from the incident.
        if (props[i].Name.Equals("Occurrences"))
          newProps[i] = new OccurrenceProxyListPropertyDescriptor(props[i]);
        else
          newProps[i] = new OccurrenceIncidentPropertyDescriptorWrapper(props[i]);
      }
      return new PropertyDescriptorCollection(newProps);
    }

    public object GetPropertyOwner(PropertyDescriptor pd)
    {
      // The proxy is returned as the owner, so the wrappers receive the proxy and unwrap it to
      // reach the incident.
      return this;
    }

    #endregion


    #region Implementation of ActiveBusinessBase abstracts

    protected override object GetIdValue()
    {
      return OccurrenceIncident.ID;
    }
    #endregion

    #region Implementation of ISubscriber

    protected override void OnNotification(IObservable sender, ObserverEventArgs e)
    {
      // The incident's EndUpdate is passed on as the proxy's own EndUpdate, so anything bound to
      // the proxy refreshes.
      Notify("EndUpdate", this);
    }

    #endregion

    #region Implementation of ISecurable

    /// <summary>
    /// Checks if a user has permission for a specific command.
    /// </summary>
    /// <param name="cmd"></param>
    /// <remarks>
    /// <value>True if a user is allowed, otherwise false.</value>
    /// </remarks>
    public bool HasSecurableCommand(SecurableCommandID cmd)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Gets or sets the custom user security data.
    /// </summary>
    public SecurableCommandID[] ExtendedSecurityInfo
    {
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }

    /// <summary>
    /// Gets if the object is viewable (property used by lookup lists).
    /// </summary>
    public bool CanView
    {
      get { throw new NotSupportedException(); }
    }
    #endregion

    #region IDynamicProxyBusinessObject Members

    public IBacchusGenericBusinessBase GetWrappedObject()
    {
      return OccurrenceIncident;
    }
    #endregion

    int IBacchusGenericBusinessBase.EditLevel
    {
      get { return EditLevel; }
    }
  }
}
