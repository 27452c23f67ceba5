using System;

namespace CSLA.BrokenRules
{
  /// <summary>
  /// A broken rule: its name, the text shown to the user and the property it concerns.
  /// </summary>
  [Serializable()]
  public struct Rule
  {
    private string mName;
    private string mDescription;
    private string mProperty;

    public Rule(string name, string description, string property)
    {
      mName = name;
      mDescription = description;
      mProperty = property;
    }

    public string Name
    {
      get { return mName; }
    }

    public string Description
    {
      get { return mDescription; }
    }

    public string Property
    {
      get { return mProperty; }
    }
  }
}
