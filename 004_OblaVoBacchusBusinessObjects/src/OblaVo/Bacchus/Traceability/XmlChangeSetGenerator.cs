using System;
using System.Xml;
using System.ComponentModel;
using System.Reflection;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using System.Collections;
using OblaVo.Bacchus.BusinessObjects;
using System.Diagnostics;

namespace OblaVo.Bacchus.Traceability
{	
	/// <summary>
	/// Walks two states of one object by reflection and writes their differences as an XML change
	/// set; not thread-safe, since mXmlDoc and mActionSubTypes are shared instance state.
	/// </summary>
	public class XmlChangeSetGenerator
	{
        #region Private Members

        private const string COccurrenceProxyTypeName = "OccurrenceProxy";
        private const string COccurrenceProxyOccurrencePropName = "Occurrence";

        /// <summary>
        /// Bitwise OR of the ActionSubType values of every plain property found changed; it is
        /// never reset, so it accumulates across calls on one instance.
        /// </summary>
        protected int mActionSubTypes;
		
		protected XmlDocument mXmlDoc;

        #endregion

        #region Private Methods

        /// <summary>
        /// True when exactly one value is null, or both are set and Equals says they differ; two
        /// nulls count as unchanged.
        /// </summary>
        private bool PropertyHasChanges(object oldVal, object newVal)
        {
            // return true is one is null, but not the other, or if they are different
            return (((oldVal == null) && (newVal != null)) ||
                ((oldVal != null) && (newVal == null)) ||
                ((oldVal != null) && (newVal != null) && (!oldVal.Equals(newVal))));
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Determines if an object has the TraverseAttribute
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        protected bool Traverse(Type type)
        {
            // include this type if it is defined with the Traverse Attribute
            object[] a = type.GetCustomAttributes(typeof(TraverseAttribute), true);
            return a.GetLength(0) > 0;			
        }

        protected bool Traverse(PropertyDescriptor property)
        {
            TraverseAttribute t = (TraverseAttribute)property.Attributes[typeof(TraverseAttribute)];
            return (t != null);
        }

        /// <summary>
        /// Determines if a property has the VisibilityAttribute and will
        /// be included in the change set
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        protected bool IgnoreProperty(PropertyDescriptor property)
        {
            // only include the property in the change set if it is identified
            // with the VisibilityAttribute and that has the attributes value
            // for visibility in the AuditLog
            VisibilityAttribute a = property.Attributes[typeof(VisibilityAttribute)] as VisibilityAttribute;
            // Any target that includes the AuditLog flag is kept, e.g. AuditLog | Reports.
            if (a != null)
                return ((a.Targets & VisibilityTargets.AuditLog) != VisibilityTargets.AuditLog);			

            // this property does not have the VisibilityAttribute, exclude it
            return true;
        }

        protected bool IsCustomCompareProperty(PropertyDescriptor property)
        {
            AuditLogCustomComparisonAttribute a = property.Attributes[typeof(AuditLogCustomComparisonAttribute)] as AuditLogCustomComparisonAttribute;
            return a != null;
        }

        /// <summary>
        /// Call only when IsCustomCompareProperty is true; without the attribute, a is null and
        /// this throws. A new comparer instance is created on every call.
        /// </summary>
        protected bool Compare(PropertyDescriptor property, object oldValue, object newValue)
        {
            AuditLogCustomComparisonAttribute a = property.Attributes[typeof(AuditLogCustomComparisonAttribute)] as AuditLogCustomComparisonAttribute;
            IComparison compare = (IComparison)Activator.CreateInstance(a.ComparisonType);
            return compare.AreEqual(oldValue, newValue);
        }

        protected int ActionSubType(PropertyDescriptor property)
        {
            // get the action sub type from the custom attribute - if it exists
            ActionSubTypeAttribute a = property.Attributes[typeof(ActionSubTypeAttribute)] as ActionSubTypeAttribute;
            if (a != null)
                return a.ActionSubType;
            return 0;
        }

        public int ActionSubTypes
        {
            get { return mActionSubTypes; }
        }
		
		/// <summary>
		/// Without the attribute this returns true, but such properties are already dropped by
		/// IgnoreProperty before reaching here.
		/// </summary>
		protected bool InternalProperty(PropertyDescriptor property)
		{
			// only include the property in the change set if it is identified
            // with the VisibilityAttribute and that has the attributes value
            // for visibility in the AuditLog and its Internal property is true
            VisibilityAttribute a = property.Attributes[typeof(VisibilityAttribute)] as VisibilityAttribute;
            if (a != null)
				// only return true if we are using this type of visibility and
				// the internal property is true for the visibility attribute
                return (((a.Targets & VisibilityTargets.AuditLog) == VisibilityTargets.AuditLog) && a.Internal);			

            // this property does not have the VisibilityAttribute, exclude it
            return true;
		}		
		
		protected string GetObjectTypeName(Type objectType)
		{
			string name;
			
			// determine if this propert as a type name attribute
			// use the default name if not found
			object[] typeNameAttribute = objectType.GetCustomAttributes(typeof(AuditLogTypeNameAttribute), true);
			if (typeNameAttribute.GetLength(0) > 0)
				name = ((AuditLogTypeNameAttribute)(typeNameAttribute[0])).TypeName;
			else
				name = objectType.Name;
			
			return name;
		}
		
		protected string SystemKeyField(PropertyDescriptor property)
		{
			// inspect if this property as a system key field attribute
            SystemKeyFieldAttribute a = property.Attributes[typeof(SystemKeyFieldAttribute)] as SystemKeyFieldAttribute;
			if (a != null)
				return a.KeyField;

			return string.Empty;
		}
		
		protected int GetSystemKeyFieldID(object objectToInspect, string keyFieldProperty)
		{
            // The proxy is matched by simple type name only; after unwrapping, a null Occurrence
            // value makes the following GetType call throw.
            if(objectToInspect != null && objectToInspect.GetType().Name == COccurrenceProxyTypeName)
            {
                // oops - looks like we are dealing with an OccurrenceProxy
                // that is a proxy that wraps all occurrences, if so, use "Occurrence" property
                // instead of the proxy type
                objectToInspect = objectToInspect.GetType().GetProperty(COccurrenceProxyOccurrencePropName).GetValue(objectToInspect, null);
            }

			// use reflection to get the ID property on the object
			PropertyInfo idProperty = objectToInspect.GetType().GetProperty(keyFieldProperty);

            // Trace.Assert may only report and let execution continue, so a misspelt key field can
            // still end in a NullReferenceException below.
            if (idProperty == null)
            {
                Trace.Assert(false, String.Format("No system key field property {0} on class {1}). Check properties attributes for spelling mistakes", keyFieldProperty, objectToInspect.GetType().FullName));
            }

			// return the ID value from the object cast as an integer
			return (int)idProperty.GetValue(objectToInspect, null);
		}

        /// <summary>
        /// Returns -1 when the type has no ID property; an ID property that is not an int makes the
        /// cast throw.
        /// </summary>
        protected int GetObjectID(object objectToName)
        {
            // use reflection to get the ID property on the object

            PropertyInfo idProperty = objectToName.GetType().GetProperty("ID");
            if (idProperty != null)
            {
                // return the ID value from the object cast as an integer
                return (int)idProperty.GetValue(objectToName, null);
            }
            else
            {
                return -1;
            }
        }

		
		/// <summary>
		/// Arrays and ICollection types count as collections unless they carry a custom comparison
		/// attribute, in which case they go through ProcessProperty instead.
		/// </summary>
		protected bool IsCollection(PropertyDescriptor property)
		{
            // for now, not using the CollectionChange mechanism for
            // any collection that requires custom comparison
           
            return ((property.PropertyType.IsArray ||
                property.PropertyType.GetInterface("System.Collections.ICollection") != null) &&
                property.Attributes[typeof(AuditLogCustomComparisonAttribute)]==null); 
        }

        protected XmlNode ProcessCollectionProperty(object oldState, object newState, PropertyDescriptor property)
        {
            // This property is always left out of the change set.
            if (property.Name == "DataFieldList")
                return null;
            
            XmlNode collectionChangesNode = mXmlDoc.CreateElement("collectionChanges");
            XmlAttribute typeName = mXmlDoc.CreateAttribute("typeName");
            typeName.Value = property.PropertyType.Name;
            collectionChangesNode.Attributes.Append(typeName);
            XmlAttribute propName = mXmlDoc.CreateAttribute("name");
            propName.Value = property.Name;
            collectionChangesNode.Attributes.Append(propName);
            
            ICollection newCollection = (newState == null) ? null : property.GetValue(newState) as ICollection;
            ICollection oldCollection = (oldState == null) ? null : property.GetValue(oldState) as ICollection;

            // Only IList collections are diffed; other ICollection types yield no child nodes and
            // so the method returns null.
            if (newCollection is IList)
            {
                System.Collections.IList
                    newList = (IList)newCollection, oldList = oldCollection as IList;

                // Loop throught the new collection to determine property additions
                foreach (object item in newList)
                {
                    // Membership uses the items' Equals, so matched members are compared field by
                    // field while unmatched ones are reported whole as additions.
                    if (oldList != null && oldList.Contains(item)) // Check against old collection
                    {
                        XmlNode collectionMemberChangeNode = DoGenerateChangeSet(oldList[oldList.IndexOf(item)], item, item.GetType());
                        if (collectionMemberChangeNode != null)
                            collectionChangesNode.AppendChild(collectionMemberChangeNode);
                    }
                    else // this is an addition
                    {
                        XmlNode collectionMemberChangeNode;
                        XmlNode collectionMemberAdditionNode = mXmlDoc.CreateElement("addition");
                        XmlAttribute memberTypeName = mXmlDoc.CreateAttribute("typeName");
                        memberTypeName.Value = GetObjectTypeName(item.GetType());
                        collectionMemberAdditionNode.Attributes.Append(memberTypeName);
                        XmlAttribute memberName = mXmlDoc.CreateAttribute("name");
                        memberName.Value = FriendlyNameHelper.GetFriendlyName(item);
                        collectionMemberAdditionNode.Attributes.Append(memberName);
                        XmlAttribute id = mXmlDoc.CreateAttribute("id");
                        id.Value = GetObjectID(item).ToString();
                        collectionMemberAdditionNode.Attributes.Append(id);                        
                        // A blank instance built with a non-public constructor if needed serves as
                        // the "from" state, so every set property is reported as changed; types
                        // without a parameterless constructor use a null "from" state.
                        Type itemType = item.GetType();
                        object emptyOldState = (itemType.IsValueType ||
                            itemType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                            ? Activator.CreateInstance(itemType, true) : null;

                        // loop through the properties of this member
                        foreach (PropertyDescriptor memberProp in TypeDescriptor.GetProperties(item))
                        {
                            if (!IgnoreProperty(memberProp))
                            {
                                // check to see if this property is a collection
                                if (IsCollection(memberProp))
                                {
                                    collectionMemberChangeNode = ProcessCollectionProperty(emptyOldState, item, memberProp);
                                }
                                else
                                {
                                    // Booleans are compared against null rather than the blank
                                    // default false, so a false value is still recorded for an
                                    // addition.
                                    if (memberProp.PropertyType == typeof(Boolean))
                                        collectionMemberChangeNode = ProcessProperty(null, item, memberProp);
                                    else
                                        collectionMemberChangeNode = ProcessProperty(emptyOldState, item, memberProp);
                                }
                                // Insert the property into the member node
                                if (collectionMemberChangeNode != null)
                                    collectionMemberAdditionNode.AppendChild(collectionMemberChangeNode);
                            }
                        }
                        // Append this member node to the collection change node
                        collectionChangesNode.AppendChild(collectionMemberAdditionNode);
                    }
                }
            }

            if (oldCollection is IList)
            {
                IList oldList = (IList)oldCollection, newList = newCollection as IList;

                // Loop throught the old collection to determine property drops
                foreach (object item in oldList)
                {
                    // When the new collection is null, nothing is reported as deleted.
                    if (newList != null && !newList.Contains(item)) // Check against new collection
                    {
                        XmlNode collectionMemberChangeNode = mXmlDoc.CreateElement("deletion");
                        XmlAttribute memberTypeName = mXmlDoc.CreateAttribute("typeName");
                        memberTypeName.Value = GetObjectTypeName(item.GetType());
                        collectionMemberChangeNode.Attributes.Append(memberTypeName);
                        XmlAttribute memberName = mXmlDoc.CreateAttribute("name");
                        memberName.Value = FriendlyNameHelper.GetFriendlyName(item);
                        collectionMemberChangeNode.Attributes.Append(memberName);
                        XmlAttribute id = mXmlDoc.CreateAttribute("id");
                        id.Value = GetObjectID(item).ToString();
                        collectionMemberChangeNode.Attributes.Append(id);
                        collectionChangesNode.AppendChild(collectionMemberChangeNode);
                    }
                }
            }
            // An empty collectionChanges element is dropped so unchanged collections add nothing.
            if (collectionChangesNode.ChildNodes.Count > 0)
                return collectionChangesNode;
            return null;
        }

        protected XmlNode ProcessProperty(object oldState, object newState, PropertyDescriptor property)
		{
			XmlNode property_node = null;
			
			// get the return value of this property on both states
			object oldval = null;
			object newval = null;
			if (newState != null)
				newval = property.GetValue(newState);
			if (oldState != null)
				oldval = property.GetValue(oldState);

            // Marked properties whose values are both set are recursed into as nested change sets;
            // if either side is null they fall through to a plain comparison.
            if (Traverse(property) && (oldval!=null) && (newval!=null))
            {
                return this.DoGenerateChangeSet(oldval, newval, ((newval != null) ? newval.GetType() : oldval.GetType()));
            }

            // if the property is to be custom compared then use 
            // that for comparison, otherwise, just compare with
            // ==
            if (IsCustomCompareProperty(property))
            {
                // if the two items do NOT match, record a property change
                if (!Compare(property, oldval, newval))
                {
                    property_node = mXmlDoc.CreateElement("propertyChange");
                    XmlAttribute propName = mXmlDoc.CreateAttribute("name");
                    propName.Value = property.Name;
                    property_node.Attributes.Append(propName);

                }
            }
            else
            {
        			
			    // it is possible that the state objects to not contain the
			    // actual property, so they might actually be null
                if (PropertyHasChanges(oldval, newval))
                {	
				    // record the action sub type
				    mActionSubTypes |= this.ActionSubType(property);						
				
				    // An empty result means no system key, so neither systemName nor id attributes
				    // are written.
				    string systemKeyField = this.SystemKeyField(property);
				
				    // show a change
				    property_node = mXmlDoc.CreateElement("propertyChange");
        			
				    // include a name attribute
				    XmlAttribute name = mXmlDoc.CreateAttribute("name");
				    name.Value = property.Name;
				    property_node.Attributes.Append(name);
				
				    // include a type name attribute
				    XmlAttribute typeName = mXmlDoc.CreateAttribute("typeName");
				    typeName.Value = property.PropertyType.FullName;
				    property_node.Attributes.Append(typeName);
				
				    // determine if this is an internal change
				    if (this.InternalProperty(property))
				    {
					    XmlAttribute internalAttrib = mXmlDoc.CreateAttribute("internal");
					    internalAttrib.Value = "true";
					    property_node.Attributes.Append(internalAttrib);
				    }
					
				    // determine if a system key field should be in included
				    if (systemKeyField != string.Empty)
				    {
					    XmlAttribute systemKeyFieldAttrib = mXmlDoc.CreateAttribute("systemName");
					    systemKeyFieldAttrib.Value = systemKeyField;
					    property_node.Attributes.Append(systemKeyFieldAttrib);
				    }
				
				    // add the "from" element node
				    XmlElement from = GetPropertyChangeElement(oldState, oldval, systemKeyField, "from");
				    property_node.AppendChild(from);
				
				    // add the "to" element node
				    XmlElement to = GetPropertyChangeElement(newState, newval, systemKeyField, "to");
				    property_node.AppendChild(to);
                }
            }
			
			return property_node;
		}
		
		protected XmlElement GetPropertyChangeElement(object state, object val, string systemKeyField, string changeType)
		{
			XmlElement to = mXmlDoc.CreateElement(changeType);
			
			if (val != null)
			{
                // DateTime.MinValue is written as empty text; other dates use sortable ISO form,
                // e.g. 2020-03-04T05:06:07.
                if (val is DateTime)
                {
                    DateTime dt = (DateTime)val;
                    if (dt.Equals(DateTime.MinValue))
                        val = string.Empty;
                }
                    if (val is DateTime)
                        val = ((DateTime)val).ToString("s");


				XmlText text = mXmlDoc.CreateTextNode(val.ToString());
                
				to.AppendChild(text);
				
				if (systemKeyField != string.Empty)
				{
					// include a system key field ID attribute
					XmlAttribute systemKeyFieldID = mXmlDoc.CreateAttribute("id");
					// The id is read from the owning state object, not from val.
					systemKeyFieldID.Value = this.GetSystemKeyFieldID(state, systemKeyField).ToString();
					to.Attributes.Append(systemKeyFieldID);
				}
			}
			
			return to;
		}
		
		/// <summary>
		/// This method creates a single object changeset, complete with
		/// children collection members if applicable
		/// </summary>
		protected virtual XmlNode DoGenerateChangeSet(object oldState, object newState, Type type)
		{
			// check state validity
			Trace.Assert(oldState != null && newState != null, "oldState and newState are null");
            // Names and ids come from the new state when present, otherwise from the old.
            object newStateOrOldState = newState != null ? newState : oldState;
			
			// create the root node for the change set of the single object
			XmlNode object_node = mXmlDoc.CreateElement("changes");
			
			// include a type name attribute
			XmlAttribute typeName = mXmlDoc.CreateAttribute("typeName");
                typeName.Value = this.GetObjectTypeName(type);

			object_node.Attributes.Append(typeName);
			
			// include a name attribute
			XmlAttribute name = mXmlDoc.CreateAttribute("name");
			name.Value = FriendlyNameHelper.GetFriendlyName(newStateOrOldState);
			object_node.Attributes.Append(name);

			// include an id attribute
			XmlAttribute id = mXmlDoc.CreateAttribute("id");
			id.Value = this.GetObjectID(newStateOrOldState).ToString();
			object_node.Attributes.Append(id);
			
			// handle all properties
			foreach (PropertyDescriptor prop in TypeDescriptor.GetProperties(newState))
			{
                XmlNode property_node;
				if (!this.IgnoreProperty(prop))
				{
					if (this.IsCollection(prop))
					{
						property_node = this.ProcessCollectionProperty(oldState, newState, prop);
					}
					else
					{
						property_node = this.ProcessProperty(oldState, newState, prop);						
					}
					
					if (property_node != null)					
						// there was a change in this property, document it
						object_node.AppendChild(property_node);					
				}
			}

			// Returns null when nothing changed so callers can skip the object entirely.
			if (object_node.ChildNodes.Count > 0)
				return object_node;
		
			return null;
		}
		
        #endregion
		
		public string GenerateChangeSet(object oldState, object newState)
		{
			if (oldState == null)
				throw new ArgumentNullException("oldState");
			if (newState == null)
				throw new ArgumentNullException("newState");
				
			// create an XML document that will contain all the changes
			this.mXmlDoc = new XmlDocument();
						
			// With no changes the document stays empty and only the XML declaration is written.
			XmlNode node = this.DoGenerateChangeSet(oldState, newState, newState.GetType());
			
			if (node != null)
				this.mXmlDoc.AppendChild(node);
			
			System.IO.StringWriter sw = new System.IO.StringWriter();
			mXmlDoc.Save(sw);
			sw.Flush();
			sw.Close();
			return sw.ToString();
		}
	
	}
}
