/*
 * Forwards property reads and writes from the grid-facing proxy to the incident it wraps. For
 * Stages, Classifications or Occurrences, GetValue reads the value first and then calls the
 * matching load method, so the value returned is the one read before that load ran.
 */
using System.Diagnostics;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  public class OccurrenceIncidentPropertyDescriptorWrapper : PropertyDescriptorWrapper<OccurrenceIncidentProxy>
  {
    public OccurrenceIncidentPropertyDescriptorWrapper(System.ComponentModel.PropertyDescriptor descriptor) : base(descriptor)
    {   
    }

    public override object GetValue(object component)
    {
      var result = mPropertyDescriptor.GetValue(((OccurrenceIncidentProxy)component).OccurrenceIncident);
      DebugGetProxyValue(result);
      switch (mPropertyDescriptor.Name)
      {
        case "Stages":
          ((OccurrenceIncidentProxy)component).OccurrenceIncident.LoadStages();
          break;
        case "Classifications":
          ((OccurrenceIncidentProxy)component).OccurrenceIncident.LoadClassifications();
          break;
        case "Occurrences":
          ((OccurrenceIncidentProxy)component).OccurrenceIncident.LoadOccurrences();
          break;
      }

      return result;
    }

    public override void SetValue(object component, object value)
    {
      mPropertyDescriptor.SetValue(((OccurrenceIncidentProxy)component).OccurrenceIncident, value);
    }

    /// <summary>
    /// Calls to this method are compiled only when a symbol named exactly "Debug" is defined.
    /// </summary>
    [Conditional("Debug")]
    private void DebugGetProxyValue(object result)
    {
    }


  }
}
