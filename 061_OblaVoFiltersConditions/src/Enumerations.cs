using System;

namespace OblaVo.Filters.Conditions
{
    /// <summary>
    /// How a CompoundCondition joins its conditions. And and Or are single bits, so xor with AndOr
    /// swaps them; the Not bit negates the whole group (Nand, Nor).
    /// </summary>
    [Flags]
    public enum Junction
    {
        And = 1,
        Or = 2,
        AndOr = And | Or,
        Not = 4,
        Nand = Not | And,
        Nor = Not | Or
    }

    /// <summary>
    /// How a condition on a field of a child collection applies: to some element or to all of them.
    /// </summary>
    public enum Quantifier
    {
        Some,
        All
    }

    /// <summary>
    /// Options of the text form of a condition.
    /// </summary>
    [Flags]
    public enum Format
    {
        Default = 0
    }

    public enum TextCase
    {
        Lower,
        Upper
    }

    /// <summary>
    /// What an advanced search asks for. No caller names a member yet.
    /// </summary>
    public enum AdvancedSearchAction
    {
    }

    public delegate void TranslatePathEventHandler(TranslateTargetPathEventArgs e);

    public delegate void CustomCriteriaEventHandler(CustomCriteriaEventArgs e);
}
