/*
 * Loads and creates Occurrence module settings through the session, keyed by ID. It forces
 * mLastRegister to 1 whenever an instance is made for a person or its settings are deserialized.
 */
using System;
using System.Xml;

using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Core.Components;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  /// <summary>
  /// Broker of Occurrence Settings.
  /// </summary>
  [Serializable()]
  public class OccurrenceSettings : ModuleSettingsBase<OccurrenceSettings>
  {
    /// <summary>
    /// Create a new Occurrence Settings object
    /// </summary>
    private OccurrenceSettings()
    {
    }

    private OccurrenceSettings(int ID)
    {
      SetID(ID);
      mLastRegister = 1;
    }

    public static OccurrenceSettings NewOccurrenceModuleSettings(int personID)
    {
      // The person ID becomes the settings object's ID.
      return new OccurrenceSettings(personID);
    }

    public static OccurrenceSettings GetOccurrenceModuleSettings(int id)
    {
      return (OccurrenceSettings)Session.Instance().GetObject(new DefaultCriteria(id, typeof(OccurrenceSettings)));
    }

    protected override void DoDeserializeSettings(string settings, XmlTextReader reader)
    {
      base.DoDeserializeSettings(settings, reader);
      // This runs after the base call, so any deserialized value is replaced with 1.
      mLastRegister = 1;
    }
  }
}
