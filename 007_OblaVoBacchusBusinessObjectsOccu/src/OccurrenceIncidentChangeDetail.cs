/*
 * Wraps one change description as a string that is fixed at construction and read through a
 * virtual getter, which subclasses may override.
 */
using System;
using OblaVo.CommonStructures;
using OblaVo.Bacchus.BusinessObjects.Core;
using Csla;
using System.Xml.Serialization;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  [Serializable()]
  public class OccurrenceIncidentChangeDetail
  {
    private readonly string mChangeText;

    public OccurrenceIncidentChangeDetail(string changeText)
    {
      mChangeText = changeText;
    }

    public virtual string ChangeText
    {
      get
      {
        return mChangeText;
      }
    }
  }
}
