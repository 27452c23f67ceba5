/*
 * Supplies binding property lists for incident data that exposes a nested OccurrenceProxyList.
 * When a binder asks for that nested list's properties, the typed list returns Occurrence's
 * standard properties followed by the Occurrence descriptor's dynamic summary fields. It builds
 * this array once and caches it, unless a prebuilt array was passed to the constructor. Every
 * other request falls through to the base TypedList.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Occurrences;
using OblaVo.CommonStructures;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  [Serializable]
  public class OccurrenceIncidentTypedList : TypedList
  {
    private PropertyDescriptor[] mOccurrenceProxyPropertyDescriptors = null;

    public OccurrenceIncidentTypedList(Type itemType)
          : base(itemType)
    {
    }

    /// <summary>
    /// Passing prebuilt descriptors skips the store lookup on the first nested request.
    /// </summary>
    public OccurrenceIncidentTypedList(Type itemType, PropertyDescriptor[] occurrenceProxyPropertyDescriptors)
          : base(itemType)
    {
      mOccurrenceProxyPropertyDescriptors = occurrenceProxyPropertyDescriptors;
    }

    public override PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
    {
      // Only a single accessor of type OccurrenceProxyList takes this path; deeper or other
      // accessors get the base behaviour.
      if ((listAccessors != null) && (listAccessors.Length == 1) && (listAccessors[0] != null) &&
          (listAccessors[0].PropertyType == typeof(OccurrenceProxyList)))
      {
        if (mOccurrenceProxyPropertyDescriptors == null)
        {
          BusinessObjectDescriptor businessObjectDescriptor;
          ObjectDescriptorStore.Instance.TryGetObjectDescriptor("Occurrence", out businessObjectDescriptor);

          // The array is built once and kept in the field, so later calls reuse it.
          mOccurrenceProxyPropertyDescriptors = OccurrencePropertyHelper.GetProperties(businessObjectDescriptor);
        }

        return new PropertyDescriptorCollection(mOccurrenceProxyPropertyDescriptors);
      }

      return base.GetItemProperties(listAccessors);
    }
  }

  internal sealed class OccurrencePropertyHelper
  {
    public static PropertyDescriptor[] GetProperties(BusinessObjectDescriptor businessObjectDescriptor)
    {
      PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(Occurrence));
      // Keeps only dynamic fields flagged as summary; the enumeration is
      // evaluated twice, once to count and once to fill.
      IEnumerable<BusinessObjectFieldDescriptor> dynamicFields = businessObjectDescriptor.FieldDescriptors.Where(f => f.IsDynamicField && f.IsSummaryField);

      int standardPropertiesCount = properties.Count;
      int dynamicPropertiesCount = dynamicFields.Count();
      // Example: 20 standard properties and 3 summary dynamic fields give an array of 23, with the
      // dynamic ones at indices 20 to 22.
      int totalPropertiesCount = standardPropertiesCount + dynamicPropertiesCount;

      var persistedFields = new PropertyDescriptor[totalPropertiesCount];
      for (int i = 0; i < standardPropertiesCount; i++)
      {
        persistedFields[i] = new OccurrencePropertyDescriptorWrapper(properties[i]);
      }

      int index = standardPropertiesCount;
      foreach (BusinessObjectFieldDescriptor dynamicField in dynamicFields)
      {
        // Each dynamic field is exposed by its name and data kind and is marked visible in the
        // grid.
        persistedFields[index] = new OccurrencePropertyDescriptorWrapper(new OccurrenceProxyUIElementPropertyDescriptor(dynamicField.Name, dynamicField.DataKind, new Attribute[] { new OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityAttribute(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.Grid) }));
        index++;
      }

      return persistedFields;
    }
  }
}
