using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using System.Reflection;
using System.Linq;

using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Traceability;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// Change-set generator for occurrences that writes occurrence collections as lists of
    /// additions and deletions instead of the generic collection output.
    /// </summary>
    internal class OccurrenceChangeSetGenerator : XmlChangeSetGenerator
    {
        /// <summary>
        /// Matches on the type's short name only, so any type with this name is treated as an
        /// occurrences collection.
        /// </summary>
        new private bool IsOccurrencesCollection(PropertyDescriptor property)
        {
            return property.PropertyType.Name == "OccurrencesCollection";
        }

        /// <summary>
        /// Lists entries in the new collection that are absent from the old, and entries in the old
        /// collection that are absent from the new, using each list's Contains.
        /// </summary>
        new private XmlNode ProcessOccurrenceCollection(object oldState, object newState, PropertyDescriptor property)
        {
            //get stuff up top
            XmlNode node = mXmlDoc.CreateElement("collectionChanges");
            XmlAttribute attrib = mXmlDoc.CreateAttribute("typeName");
            attrib.Value = property.PropertyType.Name;
            node.Attributes.Append(attrib);
            attrib = mXmlDoc.CreateAttribute("name");
            attrib.Value = property.Name;
            node.Attributes.Append(attrib);

            // A missing state object gives a null collection. A non-ICollection value also becomes
            // null through the as cast.
            ICollection newCol = (newState != null ? property.GetValue(newState) : null) as ICollection;
            ICollection oldCol = (oldState != null ? property.GetValue(oldState) : null) as ICollection;

            if (newCol is IList)
            {
                IList newList = (IList)newCol;
                IList oldList = oldCol as IList;

                foreach (object obj in newList)
                {
                    // Additions are recorded only when an old list exists. Creating from nothing
                    // therefore logs no additions.
                    if (oldList != null && !oldList.Contains(obj))
                    {
                        XmlNode siblingNode = mXmlDoc.CreateElement("addition");
                        XmlAttribute siblingAttrib = mXmlDoc.CreateAttribute("typeName");
                        siblingAttrib.Value = GetObjectTypeName(obj.GetType());
                        siblingNode.Attributes.Append(siblingAttrib);

                        siblingAttrib = mXmlDoc.CreateAttribute("name");
                        siblingAttrib.Value = OblaVo.Bacchus.BusinessObjects.Attributes.FriendlyNameHelper.GetFriendlyName(obj);
                        siblingNode.Attributes.Append(siblingAttrib);

                        siblingAttrib = mXmlDoc.CreateAttribute("id");
                        siblingAttrib.Value = GetObjectID(obj).ToString();
                        siblingNode.Attributes.Append(siblingAttrib);

                        node.AppendChild(siblingNode);
                    }
                }
            }
            if (oldCol is IList)
            {
                IList oldList = (IList)oldCol;
                IList newList = newCol as IList;

                foreach (object oldObj in oldList)
                {
                    // In the same way, deletions need a new list, so deleting the whole object
                    // logs no deletions.
                    if (newList != null && !newList.Contains(oldObj))
                    {
                        XmlNode deletionNode = mXmlDoc.CreateElement("deletion");
                        XmlAttribute attribute = mXmlDoc.CreateAttribute("typeName");
                        attribute.Value = GetObjectTypeName(oldObj.GetType());
                        deletionNode.Attributes.Append(attribute);
                        attribute = mXmlDoc.CreateAttribute("name");
                        attribute.Value = OblaVo.Bacchus.BusinessObjects.Attributes.FriendlyNameHelper.GetFriendlyName(oldObj);
                        deletionNode.Attributes.Append(attribute);
                        attribute = mXmlDoc.CreateAttribute("id");
                        attribute.Value = GetObjectID(oldObj).ToString();
                        deletionNode.Attributes.Append(attribute);

                        node.AppendChild(deletionNode);
                    }
                }
            }
            // Returning null when nothing changed lets the caller leave out an empty
            // collectionChanges element.
            if (node.ChildNodes.Count > 0)
                return node;
            return null;
        }

        /// <summary>
        /// Builds a change node for the two objects passed in, using the friendly name and id of the first non-null state.
        /// It then iterates through all of the properties of that state. For each property that is not ignored,
        /// an occurrences collection is processed as such, any other collection is processed as a collection property,
        /// and everything else is processed as a standard property.
        /// The returned XmlNode from these methods are then appended into the current node.
        /// </summary>
        /// <param name="oldState">The old object</param>
        /// <param name="newState">The new object</param>
        /// <returns>The resulting ChangeSet based on the two objects passed in</returns>
        override protected XmlNode DoGenerateChangeSet(object oldState, object newState, Type type)
        {
            //get the first non null state
            object obj = newState != null ? newState : oldState;

            //start up our node
            XmlNode incidentNode = mXmlDoc.CreateElement("changes");
            // The typeName comes from the passed type rather than from obj, so it holds even when
            // only one state is non-null.
            XmlAttribute attribute = mXmlDoc.CreateAttribute("typeName");

            attribute.Value = GetObjectTypeName(type);
            incidentNode.Attributes.Append(attribute);
            attribute = mXmlDoc.CreateAttribute("name");
            attribute.Value = OblaVo.Bacchus.BusinessObjects.Attributes.FriendlyNameHelper.GetFriendlyName(obj);
            incidentNode.Attributes.Append(attribute);
            attribute = mXmlDoc.CreateAttribute("id");
            attribute.Value = GetObjectID(obj).ToString();
            incidentNode.Attributes.Append(attribute);

            //iterate through the properties
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(obj))
            {
                //if the property is ignored then skip it
                if (IgnoreProperty(property))
                    continue;

                XmlNode propertyNode;

                //if collection process it as such
                if (IsCollection(property))
                {
                    // The occurrences check is reached only for properties that IsCollection
                    // already accepted.
                    if (IsOccurrencesCollection(property))
                        propertyNode = ProcessOccurrenceCollection(oldState, newState, property);
                    else
                        propertyNode = ProcessCollectionProperty(oldState, newState, property);
                }
                //otherwise process it as a normal prop
                else
                {
                    propertyNode = ProcessProperty(oldState, newState, property);
                }

                //add the property node if it has one
                if (propertyNode != null)
                    incidentNode.AppendChild(propertyNode);
            }

            // A change set with no property differences gives null, so unchanged objects add
            // nothing to the audit trail.
            if (incidentNode.ChildNodes.Count > 0)
                return incidentNode;
            else
                return null;
        }
    }
}
