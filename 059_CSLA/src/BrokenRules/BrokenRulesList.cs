using System;
using System.Collections;

namespace CSLA.BrokenRules
{
  /// <summary>
  /// A rule check: a method of the business object that asserts its own broken rules.
  /// </summary>
  public delegate void RuleHandler();

  /// <summary>
  /// The broken rules of one business object (BusinessBase.BrokenRules). Assert adds or removes a
  /// rule; CheckRules runs the checks added with AddRule, all of them or those of one name.
  /// </summary>
  [Serializable()]
  public class BrokenRulesList
  {
    private RulesCollection mRules = new RulesCollection();

    /// <summary>
    /// Rule name -> RuleHandler; handed in by the owning object, which keeps them out of undo.
    /// </summary>
    [NonSerialized()]
    internal Hashtable mHandlers;

    public void Assert(string name, string description, bool isBroken)
    {
      Assert(name, description, string.Empty, isBroken);
    }

    public void Assert(string name, string description, string property, bool isBroken)
    {
      if (isBroken)
        mRules.Add(name, description, property);
      else
        mRules.Remove(name);
    }

    public bool IsBroken(string name)
    {
      return mRules.Contains(name);
    }

    public bool IsValid
    {
      get { return mRules.Count == 0; }
    }

    public int Count
    {
      get { return mRules.Count; }
    }

    public RulesCollection BrokenRulesCollection
    {
      get { return mRules; }
    }

    public void AddRule(string ruleName, RuleHandler rule)
    {
      mHandlers[ruleName] = Delegate.Combine((Delegate)mHandlers[ruleName], rule);
    }

    public void CheckRules(string ruleName)
    {
      RuleHandler rule = (RuleHandler)mHandlers[ruleName];
      if (rule != null)
        rule();
    }

    public void CheckRules()
    {
      foreach (RuleHandler rule in new ArrayList(mHandlers.Values))
        rule();
    }

    internal void Remove(string name)
    {
      mRules.Remove(name);
    }

    internal void Clear()
    {
      mRules.Clear();
    }

    public override string ToString()
    {
      return mRules.ToString();
    }
  }
}
