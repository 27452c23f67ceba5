using System;

namespace OblaVo.Filters.Conditions
{
    /// <summary>
    /// Facts about an operator: how many terms it takes (the field counts as one), and which
    /// operator a comparison symbol such as "=" or "&lt;&gt;" names.
    /// </summary>
    public static class Verb
    {
        public static int GetArity(Operator code)
        {
            switch (code & ~Operator.Boxed)
            {
                case 0: return 0;
                case Operator.Empty:
                case Operator.Null:
                case Operator.True:
                case Operator.XmlFieldExists: return 1;
                case Operator.Between: return 3;
                default: return 2;
            }
        }

        public static Operator Parse(string symbol)
        {
            switch ((symbol ?? String.Empty).Trim())
            {
                case "=":
                case "==": return Operator.EqualTo;
                case "<>":
                case "!=": return Operator.NotEqualTo;
                case "<": return Operator.LessThan;
                case ">": return Operator.GreaterThan;
                case "<=": return Operator.NotGreaterThan;
                case ">=": return Operator.NotLessThan;
            }
            throw new ArgumentException(String.Format("'{0}' is not a comparison symbol.", symbol), "symbol");
        }
    }
}
