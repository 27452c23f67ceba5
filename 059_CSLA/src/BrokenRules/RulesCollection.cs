using System;
using System.Collections;
using System.Text;

namespace CSLA.BrokenRules
{
  /// <summary>
  /// A list of broken rules, at most one per rule name.
  /// </summary>
  [Serializable()]
  public class RulesCollection : CollectionBase
  {
    public Rule this[int index]
    {
      get { return (Rule)List[index]; }
    }

    /// <summary>
    /// Adds the rule, replacing one already held under the same name.
    /// </summary>
    public void Add(string name, string description, string property)
    {
      Remove(name);
      List.Add(new Rule(name, description, property));
    }

    public void Remove(string name)
    {
      for (int index = List.Count - 1; index >= 0; index--)
      {
        if (((Rule)List[index]).Name == name)
          List.RemoveAt(index);
      }
    }

    public bool Contains(string name)
    {
      foreach (Rule rule in List)
      {
        if (rule.Name == name)
          return true;
      }
      return false;
    }

    /// <summary>
    /// The rules broken for one property.
    /// </summary>
    public RulesCollection RuleListForProperty(string property)
    {
      RulesCollection rules = new RulesCollection();
      foreach (Rule rule in List)
      {
        if (rule.Property == property)
          rules.List.Add(rule);
      }
      return rules;
    }

    /// <summary>
    /// The descriptions, one a line.
    /// </summary>
    public override string ToString()
    {
      StringBuilder text = new StringBuilder();
      foreach (Rule rule in List)
      {
        if (text.Length > 0)
          text.Append(Environment.NewLine);
        text.Append(rule.Description);
      }
      return text.ToString();
    }
  }
}
