// Stands in for DevExpress XPO's criteria language (DevExpress.Data.Filtering), written from the calls this
// product makes: the criteria operator and operand classes, their text form (ToString and Parse) and their
// evaluation against objects, with the registry of custom functions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpo;
using DevExpress.Xpo.Exceptions;

namespace DevExpress.Data.Filtering
{
    public enum BinaryOperatorType { Equal, NotEqual, Greater, Less, LessOrEqual, GreaterOrEqual, Like, BitwiseAnd, BitwiseOr, BitwiseXor, Divide, Modulo, Multiply, Plus, Minus }
    public enum GroupOperatorType { And, Or }
    public enum UnaryOperatorType { BitwiseNot, Plus, Minus, Not, IsNull }
    public enum Aggregate { Exists, Count, Max, Min, Avg, Sum, Single }
    /// <summary>
    /// Only these function types exist in this stub; the real FunctionOperatorType also has Upper,
    /// Lower, Substring, Now and many others. Criteria text naming one of those is read as a custom
    /// function here, so evaluating it throws unless a function of that name is registered.
    /// </summary>
    public enum FunctionOperatorType
    {
        None, Custom, CustomNonDeterministic, Iif, IsNull, Trim, Len, Concat, ToStr, Round, DateDiffDay, Contains, StartsWith, EndsWith
    }

    public interface ICustomFunctionOperator
    {
        string Name { get; }
        object Evaluate(params object[] operands);
        Type ResultType(params Type[] operands);
    }

    public interface ICustomFunctionOperatorFormattable : ICustomFunctionOperator
    {
        string Format(Type providerType, params string[] operands);
    }

    public interface ICustomFunctionOperatorQueryable : ICustomFunctionOperator
    {
        MethodInfo GetMethodInfo();
    }

    public interface ICustomFunctionOperatorConvertibleToExpression : ICustomFunctionOperator
    {
        Expression Convert(DevExpress.Data.Linq.ICriteriaToExpressionConverter converter, params Expression[] operands);
    }

    [Serializable]
    [System.Runtime.Serialization.KnownType(typeof(OperandProperty))]
    [System.Runtime.Serialization.KnownType(typeof(OperandValue))]
    [System.Runtime.Serialization.KnownType(typeof(ConstantValue))]
    [System.Runtime.Serialization.KnownType(typeof(OperandParameter))]
    [System.Runtime.Serialization.KnownType(typeof(BinaryOperator))]
    [System.Runtime.Serialization.KnownType(typeof(GroupOperator))]
    [System.Runtime.Serialization.KnownType(typeof(UnaryOperator))]
    [System.Runtime.Serialization.KnownType(typeof(InOperator))]
    [System.Runtime.Serialization.KnownType(typeof(BetweenOperator))]
    [System.Runtime.Serialization.KnownType(typeof(FunctionOperator))]
    [System.Runtime.Serialization.KnownType(typeof(AggregateOperand))]
    [System.Runtime.Serialization.KnownType(typeof(DevExpress.Xpo.DB.QueryOperand))]
    [System.Runtime.Serialization.KnownType(typeof(DevExpress.Xpo.DB.ParameterValue))]
    public abstract class CriteriaOperator
    {
        private static readonly Dictionary<string, ICustomFunctionOperator> customFunctions =
            new Dictionary<string, ICustomFunctionOperator>(StringComparer.OrdinalIgnoreCase) { { "Like", new LikeFunction() } };

        public static void RegisterCustomFunction(ICustomFunctionOperator customFunction)
        {
            lock (customFunctions) customFunctions[customFunction.Name] = customFunction;
        }

        public static ICustomFunctionOperator GetCustomFunction(string functionName)
        {
            lock (customFunctions)
            {
                ICustomFunctionOperator f;
                return customFunctions.TryGetValue(functionName, out f) ? f : null;
            }
        }

        public static CriteriaOperator Parse(string criteria, params object[] parameters)
        {
            return CriteriaParser.Parse(criteria, parameters);
        }

        /// <summary>
        /// Only &amp; is defined in this stub; the real CriteriaOperator also defines | for an Or
        /// group.
        /// </summary>
        public static CriteriaOperator operator &(CriteriaOperator left, CriteriaOperator right) { return GroupOperator.Combine(GroupOperatorType.And, left, right); }
        public static CriteriaOperator operator !(CriteriaOperator operand) { return ReferenceEquals(operand, null) ? null : new NotOperator(operand); }
        public static implicit operator CriteriaOperator(DateTime value) { return new OperandValue(value); }
        public static implicit operator CriteriaOperator(string value) { return new OperandValue(value); }

        public CriteriaOperator Not() { return new NotOperator(this); }

        internal abstract object Eval(EvaluatorContext context);
        internal abstract void Write(StringBuilder text);

        public override string ToString()
        {
            var text = new StringBuilder();
            Write(text);
            return text.ToString();
        }

        public static string ToString(CriteriaOperator criteria) { return ReferenceEquals(criteria, null) ? null : criteria.ToString(); }

        public override bool Equals(object obj)
        {
            var other = obj as CriteriaOperator;
            return !ReferenceEquals(other, null) && other.GetType() == GetType() && other.ToString() == ToString();
        }

        public override int GetHashCode() { return ToString().GetHashCode(); }

        internal static void WriteOperand(StringBuilder text, CriteriaOperator operand)
        {
            if (ReferenceEquals(operand, null)) { text.Append("null"); return; }
            bool wrap = operand is BinaryOperator || operand is UnaryOperator || operand is InOperator || operand is BetweenOperator;
            if (wrap) text.Append('(');
            operand.Write(text);
            if (wrap) text.Append(')');
        }

        internal static object EvalOperand(CriteriaOperator operand, EvaluatorContext context)
        {
            return ReferenceEquals(operand, null) ? null : operand.Eval(context);
        }
    }

    [Serializable]
    public class OperandProperty : CriteriaOperator
    {
        public OperandProperty() { }
        public OperandProperty(string propertyName) { PropertyName = propertyName; }
        public string PropertyName { get; set; }

        internal override object Eval(EvaluatorContext context) { return context.GetPropertyValue(PropertyName); }
        internal override void Write(StringBuilder text) { text.Append('[').Append(PropertyName).Append(']'); }
    }

    [Serializable]
    public class OperandValue : CriteriaOperator
    {
        public OperandValue() { }
        public OperandValue(object value) { Value = value; }
        public virtual object Value { get; set; }

        internal override object Eval(EvaluatorContext context) { return Value; }
        internal override void Write(StringBuilder text) { WriteValue(text, Value); }

        internal static void WriteValue(StringBuilder text, object value)
        {
            if (value == null) { text.Append("null"); return; }
            if (value is Enum) value = System.Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
            if (value is string || value is char) text.Append('\'').Append(value.ToString().Replace("'", "''")).Append('\'');
            else if (value is bool) text.Append((bool)value ? "True" : "False");
            else if (value is DateTime) text.Append('#').Append(((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.fffffff", CultureInfo.InvariantCulture)).Append('#');
            else if (value is Guid) text.Append('{').Append(value).Append('}');
            else if (value is decimal) text.Append(((decimal)value).ToString(CultureInfo.InvariantCulture)).Append('m');
            else if (value is double)
            {
                string number = ((double)value).ToString("R", CultureInfo.InvariantCulture);
                text.Append(number).Append(number.IndexOfAny(new[] { '.', 'E' }) >= 0 ? "" : "d");
            }
            else if (value is float) text.Append(((float)value).ToString("R", CultureInfo.InvariantCulture)).Append('f');
            else if (value is long) text.Append(value).Append('L');
            else if (value is IConvertible) text.Append(((IConvertible)value).ToString(CultureInfo.InvariantCulture));
            else text.Append('\'').Append(value.ToString().Replace("'", "''")).Append('\'');
        }
    }

    [Serializable]
    public class ConstantValue : OperandValue
    {
        public ConstantValue() { }
        public ConstantValue(object value) : base(value) { }
    }

    [Serializable]
    public class OperandParameter : OperandValue
    {
        public OperandParameter() { }
        public OperandParameter(string parameterName) { ParameterName = parameterName; }
        public OperandParameter(string parameterName, object value) : base(value) { ParameterName = parameterName; }
        public string ParameterName { get; set; }

        internal override void Write(StringBuilder text)
        {
            if (string.IsNullOrEmpty(ParameterName)) WriteValue(text, Value); else text.Append('?').Append(ParameterName);
        }
    }

    [Serializable]
    public class BinaryOperator : CriteriaOperator
    {
        public BinaryOperator() { }
        public BinaryOperator(CriteriaOperator leftOperand, CriteriaOperator rightOperand, BinaryOperatorType type)
        {
            LeftOperand = leftOperand;
            RightOperand = rightOperand;
            OperatorType = type;
        }
        public BinaryOperator(string propertyName, object value, BinaryOperatorType type)
            : this(new OperandProperty(propertyName), value as CriteriaOperator ?? new OperandValue(value), type) { }
        public BinaryOperator(string propertyName, object value) : this(propertyName, value, BinaryOperatorType.Equal) { }

        public CriteriaOperator LeftOperand { get; set; }
        public CriteriaOperator RightOperand { get; set; }
        public BinaryOperatorType OperatorType { get; set; }

        private static readonly string[] Symbols = { "=", "<>", ">", "<", "<=", ">=", "Like", "&", "|", "^", "/", "%", "*", "+", "-" };

        internal override void Write(StringBuilder text)
        {
            WriteOperand(text, LeftOperand);
            text.Append(' ').Append(Symbols[(int)OperatorType]).Append(' ');
            WriteOperand(text, RightOperand);
        }

        internal override object Eval(EvaluatorContext context)
        {
            object left = EvalOperand(LeftOperand, context), right = EvalOperand(RightOperand, context);
            switch (OperatorType)
            {
                case BinaryOperatorType.Equal: return EvalHelpers.AreEqual(left, right);
                case BinaryOperatorType.NotEqual: return !EvalHelpers.AreEqual(left, right);
                case BinaryOperatorType.Like: return LikeFunction.Match(left, right);
                case BinaryOperatorType.Greater: return left != null && right != null && EvalHelpers.Compare(left, right) > 0;
                case BinaryOperatorType.Less: return left != null && right != null && EvalHelpers.Compare(left, right) < 0;
                case BinaryOperatorType.GreaterOrEqual: return left != null && right != null && EvalHelpers.Compare(left, right) >= 0;
                case BinaryOperatorType.LessOrEqual: return left != null && right != null && EvalHelpers.Compare(left, right) <= 0;
                default: return EvalHelpers.Arithmetic(OperatorType, left, right);
            }
        }
    }

    [Serializable]
    public class GroupOperator : CriteriaOperator
    {
        private CriteriaOperatorCollection operands = new CriteriaOperatorCollection();

        public GroupOperator() { }
        public GroupOperator(params CriteriaOperator[] operands) : this(GroupOperatorType.And, operands) { }
        public GroupOperator(GroupOperatorType type, params CriteriaOperator[] operands) : this(type, (IEnumerable<CriteriaOperator>)operands) { }
        public GroupOperator(GroupOperatorType type, IEnumerable<CriteriaOperator> operands)
        {
            OperatorType = type;
            if (operands != null) this.operands.AddRange(operands.Where(o => !ReferenceEquals(o, null)));
        }

        public GroupOperatorType OperatorType { get; set; }
        public CriteriaOperatorCollection Operands { get { return operands; } set { operands = value; } }

        public static CriteriaOperator Combine(GroupOperatorType type, params CriteriaOperator[] operands)
        {
            var items = operands.Where(o => !ReferenceEquals(o, null)).ToList();
            return items.Count == 0 ? null : items.Count == 1 ? items[0] : new GroupOperator(type, items);
        }

        internal override void Write(StringBuilder text)
        {
            var items = Operands.Where(o => !ReferenceEquals(o, null)).ToList();
            if (items.Count == 0) { text.Append("True"); return; }
            text.Append('(');
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0) text.Append(OperatorType == GroupOperatorType.And ? " And " : " Or ");
                WriteOperand(text, items[i]);
            }
            text.Append(')');
        }

        internal override object Eval(EvaluatorContext context)
        {
            var items = Operands.Where(o => !ReferenceEquals(o, null)).ToList();
            if (OperatorType == GroupOperatorType.And)
                return items.All(o => EvalHelpers.IsTrue(o.Eval(context)));
            return items.Count == 0 || items.Any(o => EvalHelpers.IsTrue(o.Eval(context)));
        }
    }

    [Serializable]
    public class UnaryOperator : CriteriaOperator
    {
        public UnaryOperator() { }
        public UnaryOperator(UnaryOperatorType operatorType, CriteriaOperator operand) { OperatorType = operatorType; Operand = operand; }
        public UnaryOperator(UnaryOperatorType operatorType, string propertyName) : this(operatorType, new OperandProperty(propertyName)) { }

        public UnaryOperatorType OperatorType { get; set; }
        public CriteriaOperator Operand { get; set; }

        internal override void Write(StringBuilder text)
        {
            switch (OperatorType)
            {
                case UnaryOperatorType.IsNull: WriteOperand(text, Operand); text.Append(" Is Null"); return;
                case UnaryOperatorType.Not: text.Append("Not "); break;
                case UnaryOperatorType.Minus: text.Append('-'); break;
                case UnaryOperatorType.Plus: text.Append('+'); break;
                case UnaryOperatorType.BitwiseNot: text.Append('~'); break;
            }
            WriteOperand(text, Operand);
        }

        internal override object Eval(EvaluatorContext context)
        {
            object value = EvalOperand(Operand, context);
            switch (OperatorType)
            {
                case UnaryOperatorType.IsNull: return value == null;
                case UnaryOperatorType.Not: return !EvalHelpers.IsTrue(value);
                case UnaryOperatorType.Plus: return value;
                case UnaryOperatorType.Minus: return EvalHelpers.Arithmetic(BinaryOperatorType.Minus, 0, value);
                default: return value == null ? null : (object)~System.Convert.ToInt64(value);
            }
        }
    }

    [Serializable]
    public class NotOperator : UnaryOperator
    {
        public NotOperator() { OperatorType = UnaryOperatorType.Not; }
        public NotOperator(CriteriaOperator operand) : base(UnaryOperatorType.Not, operand) { }
    }

    [Serializable]
    public class NullOperator : UnaryOperator
    {
        public NullOperator() { OperatorType = UnaryOperatorType.IsNull; }
        public NullOperator(CriteriaOperator operand) : base(UnaryOperatorType.IsNull, operand) { }
        public NullOperator(string propertyName) : base(UnaryOperatorType.IsNull, propertyName) { }
    }

    [Serializable]
    public class InOperator : CriteriaOperator
    {
        private CriteriaOperatorCollection operands = new CriteriaOperatorCollection();

        public InOperator() { }
        public InOperator(CriteriaOperator leftOperand, IEnumerable<CriteriaOperator> operands)
        {
            LeftOperand = leftOperand;
            this.operands.AddRange(operands);
        }
        public InOperator(string propertyName, IEnumerable values)
            : this(new OperandProperty(propertyName), values.Cast<object>().Select(v => v as CriteriaOperator ?? new OperandValue(v))) { }

        public CriteriaOperator LeftOperand { get; set; }
        public CriteriaOperatorCollection Operands { get { return operands; } }

        internal override void Write(StringBuilder text)
        {
            WriteOperand(text, LeftOperand);
            text.Append(" In (");
            for (int i = 0; i < Operands.Count; i++)
            {
                if (i > 0) text.Append(", ");
                WriteOperand(text, Operands[i]);
            }
            text.Append(')');
        }

        internal override object Eval(EvaluatorContext context)
        {
            object left = EvalOperand(LeftOperand, context);
            return Operands.Any(o => EvalHelpers.AreEqual(left, EvalOperand(o, context)));
        }
    }

    [Serializable]
    public class BetweenOperator : CriteriaOperator
    {
        public BetweenOperator() { }
        public BetweenOperator(CriteriaOperator testExpression, CriteriaOperator beginExpression, CriteriaOperator endExpression)
        {
            TestExpression = testExpression;
            BeginExpression = beginExpression;
            EndExpression = endExpression;
        }

        public CriteriaOperator TestExpression { get; set; }
        public CriteriaOperator BeginExpression { get; set; }
        public CriteriaOperator EndExpression { get; set; }

        internal override void Write(StringBuilder text)
        {
            WriteOperand(text, TestExpression);
            text.Append(" Between(");
            WriteOperand(text, BeginExpression);
            text.Append(", ");
            WriteOperand(text, EndExpression);
            text.Append(')');
        }

        internal override object Eval(EvaluatorContext context)
        {
            object test = EvalOperand(TestExpression, context), begin = EvalOperand(BeginExpression, context), end = EvalOperand(EndExpression, context);
            return test != null && begin != null && end != null && EvalHelpers.Compare(test, begin) >= 0 && EvalHelpers.Compare(test, end) <= 0;
        }
    }

    [Serializable]
    public class FunctionOperator : CriteriaOperator
    {
        private CriteriaOperatorCollection operands = new CriteriaOperatorCollection();

        public FunctionOperator() { }
        public FunctionOperator(FunctionOperatorType operatorType, IEnumerable<CriteriaOperator> operands)
        {
            OperatorType = operatorType;
            this.operands.AddRange(operands);
        }
        public FunctionOperator(FunctionOperatorType operatorType, params CriteriaOperator[] operands) : this(operatorType, (IEnumerable<CriteriaOperator>)operands) { }
        public FunctionOperator(string customFunctionName, params CriteriaOperator[] operands)
            : this(FunctionOperatorType.Custom, new CriteriaOperator[] { new ConstantValue(customFunctionName) }.Concat(operands)) { }

        public FunctionOperatorType OperatorType { get; set; }
        public CriteriaOperatorCollection Operands { get { return operands; } }

        private bool IsCustom { get { return OperatorType == FunctionOperatorType.Custom || OperatorType == FunctionOperatorType.CustomNonDeterministic; } }

        internal override void Write(StringBuilder text)
        {
            IEnumerable<CriteriaOperator> args = Operands;
            if (IsCustom)
            {
                text.Append(((OperandValue)Operands[0]).Value);
                args = Operands.Skip(1);
            }
            else text.Append(OperatorType);
            text.Append('(');
            bool first = true;
            foreach (var arg in args)
            {
                if (!first) text.Append(", ");
                first = false;
                WriteOperand(text, arg);
            }
            text.Append(')');
        }

        internal override object Eval(EvaluatorContext context)
        {
            if (OperatorType == FunctionOperatorType.Iif)
            {
                int i = 0;
                for (; i + 1 < Operands.Count; i += 2)
                    if (EvalHelpers.IsTrue(EvalOperand(Operands[i], context))) return EvalOperand(Operands[i + 1], context);
                return i < Operands.Count ? EvalOperand(Operands[i], context) : null;
            }
            var args = Operands.Select(o => EvalOperand(o, context)).ToArray();
            if (IsCustom)
            {
                string name = (string)args[0];
                var function = GetCustomFunction(name);
                if (function == null) throw new InvalidOperationException("The custom function '" + name + "' is not registered.");
                return function.Evaluate(args.Skip(1).ToArray());
            }
            return EvalHelpers.Function(OperatorType, args);
        }
    }

    [Serializable]
    public class AggregateOperand : CriteriaOperator
    {
        public AggregateOperand() { }
        public AggregateOperand(OperandProperty collectionProperty, CriteriaOperator aggregatedExpression, Aggregate aggregateType, CriteriaOperator condition)
        {
            CollectionProperty = collectionProperty;
            AggregatedExpression = aggregatedExpression;
            AggregateType = aggregateType;
            Condition = condition;
        }
        public AggregateOperand(string collectionProperty, Aggregate aggregateType)
            : this(collectionProperty, aggregateType, null) { }
        public AggregateOperand(string collectionProperty, Aggregate aggregateType, CriteriaOperator condition)
            : this(string.IsNullOrEmpty(collectionProperty) ? null : new OperandProperty(collectionProperty), null, aggregateType, condition) { }

        public OperandProperty CollectionProperty { get; set; }
        public CriteriaOperator AggregatedExpression { get; set; }
        public Aggregate AggregateType { get; set; }
        public CriteriaOperator Condition { get; set; }
        public bool IsTopLevel { get { return ReferenceEquals(CollectionProperty, null); } }
        internal bool Pending;

        internal override void Write(StringBuilder text)
        {
            if (!IsTopLevel) CollectionProperty.Write(text);
            if (!ReferenceEquals(Condition, null))
            {
                text.Append('[');
                Condition.Write(text);
                text.Append(']');
            }
            else if (IsTopLevel) text.Append("[]");
            text.Append('.').Append(AggregateType).Append('(');
            if (!ReferenceEquals(AggregatedExpression, null)) AggregatedExpression.Write(text);
            text.Append(')');
        }

        internal override object Eval(EvaluatorContext context)
        {
            IEnumerable source = IsTopLevel ? context.TopLevelSet : context.GetPropertyValue(CollectionProperty.PropertyName) as IEnumerable;
            var items = new List<EvaluatorContext>();
            if (source != null)
                foreach (object item in source)
                {
                    var inner = new EvaluatorContext(item, context);
                    if (ReferenceEquals(Condition, null) || EvalHelpers.IsTrue(Condition.Eval(inner))) items.Add(inner);
                }
            return EvalHelpers.Aggregate(AggregateType, items, AggregatedExpression);
        }
    }

    [Serializable]
    public class ContainsOperator : AggregateOperand
    {
        public ContainsOperator() { AggregateType = Aggregate.Exists; }
        public ContainsOperator(OperandProperty collectionProperty, CriteriaOperator condition) : base(collectionProperty, null, Aggregate.Exists, condition) { }
        public ContainsOperator(string collectionProperty, CriteriaOperator condition) : this(new OperandProperty(collectionProperty), condition) { }
    }

    [Serializable]
    public class CriteriaOperatorCollection : List<CriteriaOperator>
    {
        public CriteriaOperatorCollection() { }
        public CriteriaOperatorCollection(int capacity) : base(capacity) { }
    }

    /// <summary>The SQL LIKE pattern match ('%' any text, '_' one character), registered as "Like".</summary>
    internal sealed class LikeFunction : ICustomFunctionOperator
    {
        public string Name { get { return "Like"; } }
        public object Evaluate(params object[] operands) { return Match(operands[0], operands[1]); }
        public Type ResultType(params Type[] operands) { return typeof(bool); }

        public static bool Match(object value, object pattern)
        {
            if (value == null || pattern == null) return false;
            string regex = "^" + Regex.Escape(pattern.ToString()).Replace("%", ".*").Replace("_", ".") + "$";
            return Regex.IsMatch(value.ToString(), regex, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }
    }
}

namespace DevExpress.Data.Filtering.Helpers
{
    /// <summary>
    /// The object a criteria is evaluated against, with the enclosing object ("^.") for criteria inside a
    /// collection condition, and the set a top-level aggregate runs over.
    /// </summary>
    public sealed class EvaluatorContext
    {
        public EvaluatorContext(object source, EvaluatorContext upLevel) { Source = source; UpLevel = upLevel; }

        public object Source { get; private set; }
        public EvaluatorContext UpLevel { get; private set; }
        internal IEnumerable TopLevelSet { get; set; }

        public object GetPropertyValue(string path)
        {
            var context = this;
            while (path.StartsWith("^."))
            {
                context = context.UpLevel ?? context;
                path = path.Substring(2);
            }
            if (path == "^") return context.UpLevel == null ? null : context.UpLevel.Source;
            return EvalHelpers.GetPathValue(context.Source, path);
        }
    }

    /// <summary>Evaluates a criteria for an object, as the client side of XPO does.</summary>
    public class ExpressionEvaluator
    {
        private readonly CriteriaOperator criteria;

        public ExpressionEvaluator(CriteriaOperator criteria) { this.criteria = criteria; }

        public object Evaluate(object theObject) { return ReferenceEquals(criteria, null) ? null : criteria.Eval(new EvaluatorContext(theObject, null)); }

        public bool Fit(object theObject) { return ReferenceEquals(criteria, null) || EvalHelpers.IsTrue(Evaluate(theObject)); }

        internal static object EvaluateOver(CriteriaOperator expression, IEnumerable set)
        {
            return expression.Eval(new EvaluatorContext(null, null) { TopLevelSet = set });
        }
    }

    internal static class EvalHelpers
    {
        public static bool IsTrue(object value) { return value is bool && (bool)value; }

        public static object GetPathValue(object target, string path)
        {
            if (target == null || string.IsNullOrEmpty(path)) return target;
            var row = target as IDictionary<string, object>;
            object direct;
            if (row != null) return row.TryGetValue(path, out direct) ? direct : null;
            foreach (string part in path.Split('.'))
            {
                if (target == null) return null;
                target = GetMemberValue(target, part);
            }
            return target;
        }

        private static object GetMemberValue(object target, string name)
        {
            if (name == "This") return target;
            var provider = target as PersistentBase;
            if (provider != null)
            {
                var member = provider.ClassInfo.FindMember(name);
                if (member != null) return member.GetValue(target);
            }
            var record = target as ViewRecord;
            if (record != null) return record[name];
            var type = target.GetType();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var t = type; t != null; t = t.BaseType)
            {
                var property = t.GetProperty(name, flags | BindingFlags.DeclaredOnly);
                if (property != null && property.GetIndexParameters().Length == 0) return property.GetValue(target, null);
                var field = t.GetField(name, flags | BindingFlags.DeclaredOnly);
                if (field != null) return field.GetValue(target);
            }
            throw new InvalidPropertyPathException(string.Format("Can't find the '{0}' property of the '{1}' class.", name, type.FullName));
        }

        private static object KeyOf(object value)
        {
            var persistent = value as PersistentBase;
            return persistent != null && persistent.ClassInfo.KeyProperty != null ? persistent.ClassInfo.KeyProperty.GetValue(persistent) : value;
        }

        private static bool IsNumeric(object value)
        {
            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16: case TypeCode.Int32: case TypeCode.UInt32:
                case TypeCode.Int64: case TypeCode.UInt64: case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal: return true;
                default: return false;
            }
        }

        private static object Normalize(object value)
        {
            if (value is Enum) return System.Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
            if (value is char) return value.ToString();
            return value;
        }

        public static bool AreEqual(object left, object right)
        {
            if (left == null || right == null) return left == null && right == null;
            if (ReferenceEquals(left, right)) return true;
            if (left is PersistentBase != right is PersistentBase)
            {
                left = KeyOf(left);
                right = KeyOf(right);
            }
            if (left is PersistentBase || right is PersistentBase) return false;
            return Compare(left, right) == 0;
        }

        public static int Compare(object left, object right)
        {
            if (left == null || right == null) return left == null ? (right == null ? 0 : -1) : 1;
            left = Normalize(left);
            right = Normalize(right);
            if (IsNumeric(left) && IsNumeric(right))
            {
                if (left is double || left is float || right is double || right is float)
                    return System.Convert.ToDouble(left).CompareTo(System.Convert.ToDouble(right));
                return System.Convert.ToDecimal(left).CompareTo(System.Convert.ToDecimal(right));
            }
            if (left is string && right is string) return string.Compare((string)left, (string)right, StringComparison.OrdinalIgnoreCase);
            if (left.GetType() != right.GetType())
            {
                if (left is string) left = System.Convert.ChangeType(left, right.GetType(), CultureInfo.InvariantCulture);
                else right = System.Convert.ChangeType(right, left.GetType(), CultureInfo.InvariantCulture);
            }
            return left is IComparable ? ((IComparable)left).CompareTo(right) : (left.Equals(right) ? 0 : -1);
        }

        public static object Arithmetic(BinaryOperatorType type, object left, object right)
        {
            if (left == null || right == null) return null;
            left = Normalize(left);
            right = Normalize(right);
            if (type == BinaryOperatorType.Plus && (left is string || right is string)) return string.Concat(left, right);
            if (type == BinaryOperatorType.BitwiseAnd || type == BinaryOperatorType.BitwiseOr || type == BinaryOperatorType.BitwiseXor)
            {
                long l = System.Convert.ToInt64(left), r = System.Convert.ToInt64(right);
                long result = type == BinaryOperatorType.BitwiseAnd ? l & r : type == BinaryOperatorType.BitwiseOr ? l | r : l ^ r;
                return left is long || right is long ? (object)result : (int)result;
            }
            if (left is DateTime && right is TimeSpan)
                return type == BinaryOperatorType.Minus ? (DateTime)left - (TimeSpan)right : (DateTime)left + (TimeSpan)right;
            if (left is DateTime && right is DateTime) return (DateTime)left - (DateTime)right;
            if (left is double || left is float || right is double || right is float)
            {
                double l = System.Convert.ToDouble(left), r = System.Convert.ToDouble(right);
                switch (type)
                {
                    case BinaryOperatorType.Plus: return l + r;
                    case BinaryOperatorType.Minus: return l - r;
                    case BinaryOperatorType.Multiply: return l * r;
                    case BinaryOperatorType.Divide: return l / r;
                    default: return l % r;
                }
            }
            bool integral = !(left is decimal || right is decimal);
            decimal a = System.Convert.ToDecimal(left), b = System.Convert.ToDecimal(right), value;
            switch (type)
            {
                case BinaryOperatorType.Plus: value = a + b; break;
                case BinaryOperatorType.Minus: value = a - b; break;
                case BinaryOperatorType.Multiply: value = a * b; break;
                case BinaryOperatorType.Divide: value = integral ? decimal.Truncate(a / b) : a / b; break;
                default: value = a % b; break;
            }
            if (!integral) return value;
            return left is long || right is long || value > int.MaxValue || value < int.MinValue ? (object)(long)value : (int)value;
        }

        public static object Function(FunctionOperatorType type, object[] args)
        {
            switch (type)
            {
                case FunctionOperatorType.IsNull:
                    return args.Length == 1 ? (args[0] == null) : args[0] ?? args[1];
                case FunctionOperatorType.Trim: return args[0] == null ? null : args[0].ToString().Trim();
                case FunctionOperatorType.Len: return args[0] == null ? null : (object)args[0].ToString().Length;
                case FunctionOperatorType.Concat: return string.Concat(args.Select(a => a == null ? null : System.Convert.ToString(a, CultureInfo.CurrentCulture)));
                case FunctionOperatorType.ToStr: return args[0] == null ? null : System.Convert.ToString(args[0], CultureInfo.CurrentCulture);
                case FunctionOperatorType.Round:
                    if (args[0] == null) return null;
                    int digits = args.Length > 1 ? System.Convert.ToInt32(args[1]) : 0;
                    if (args[0] is double || args[0] is float) return Math.Round(System.Convert.ToDouble(args[0]), digits, MidpointRounding.AwayFromZero);
                    return Math.Round(System.Convert.ToDecimal(args[0]), digits, MidpointRounding.AwayFromZero);
                case FunctionOperatorType.DateDiffDay:
                    if (args[0] == null || args[1] == null) return null;
                    return (int)(System.Convert.ToDateTime(args[1]).Date - System.Convert.ToDateTime(args[0]).Date).TotalDays;
                case FunctionOperatorType.Contains: return args[0] != null && args[1] != null && args[0].ToString().IndexOf(args[1].ToString(), StringComparison.OrdinalIgnoreCase) >= 0;
                case FunctionOperatorType.StartsWith: return args[0] != null && args[1] != null && args[0].ToString().StartsWith(args[1].ToString(), StringComparison.OrdinalIgnoreCase);
                case FunctionOperatorType.EndsWith: return args[0] != null && args[1] != null && args[0].ToString().EndsWith(args[1].ToString(), StringComparison.OrdinalIgnoreCase);
                default: throw new NotSupportedException("The function " + type + " is not supported.");
            }
        }

        public static object Aggregate(Aggregate type, List<EvaluatorContext> items, CriteriaOperator expression)
        {
            switch (type)
            {
                case Filtering.Aggregate.Exists: return items.Count > 0;
                case Filtering.Aggregate.Count: return items.Count;
                case Filtering.Aggregate.Single:
                    if (items.Count == 0) return null;
                    return ReferenceEquals(expression, null) ? items[0].Source : expression.Eval(items[0]);
            }
            var values = items.Select(i => ReferenceEquals(expression, null) ? i.Source : expression.Eval(i)).Where(v => v != null).ToList();
            if (values.Count == 0) return null;
            switch (type)
            {
                case Filtering.Aggregate.Max: return values.Aggregate((a, b) => Compare(a, b) >= 0 ? a : b);
                case Filtering.Aggregate.Min: return values.Aggregate((a, b) => Compare(a, b) <= 0 ? a : b);
                case Filtering.Aggregate.Sum: return values.Aggregate((a, b) => Arithmetic(BinaryOperatorType.Plus, a, b));
                default:
                    if (values[0] is double || values[0] is float) return values.Average(v => System.Convert.ToDouble(v));
                    return values.Average(v => System.Convert.ToDecimal(v));
            }
        }
    }

    /// <summary>Reads criteria text, the grammar of XPO's criteria language as far as this product writes it.</summary>
    internal sealed class CriteriaParser
    {
        private readonly string text;
        private readonly object[] parameters;
        private readonly List<GroupOperator> parenthesized = new List<GroupOperator>();
        private int pos, parameterIndex;

        private CriteriaParser(string text, object[] parameters) { this.text = text; this.parameters = parameters ?? new object[0]; }

        public static CriteriaOperator Parse(string text, object[] parameters)
        {
            if (string.IsNullOrWhiteSpace(text)) return null;
            var parser = new CriteriaParser(text, parameters);
            var result = parser.ParseOr();
            parser.SkipSpace();
            if (parser.pos < text.Length) throw parser.Error("Unexpected text");
            return result;
        }

        private CriteriaParserException Error(string message)
        {
            return new CriteriaParserException(string.Format("{0} at position {1} of '{2}'", message, pos, text));
        }

        private void SkipSpace() { while (pos < text.Length && char.IsWhiteSpace(text[pos])) pos++; }

        private bool Symbol(string symbol)
        {
            SkipSpace();
            if (string.CompareOrdinal(text, pos, symbol, 0, symbol.Length) != 0) return false;
            pos += symbol.Length;
            return true;
        }

        private void Expect(string symbol) { if (!Symbol(symbol)) throw Error("'" + symbol + "' expected"); }

        private bool Keyword(string word)
        {
            SkipSpace();
            if (pos + word.Length > text.Length || string.Compare(text, pos, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) != 0) return false;
            int end = pos + word.Length;
            if (end < text.Length && (char.IsLetterOrDigit(text[end]) || text[end] == '_')) return false;
            pos = end;
            return true;
        }

        private CriteriaOperator ParseOr()
        {
            var left = ParseAnd();
            while (Keyword("Or") || Symbol("||")) left = Join(GroupOperatorType.Or, left, ParseAnd());
            return left;
        }

        private CriteriaOperator ParseAnd()
        {
            var left = ParseNot();
            while (Keyword("And") || Symbol("&&")) left = Join(GroupOperatorType.And, left, ParseNot());
            return left;
        }

        private CriteriaOperator Join(GroupOperatorType type, CriteriaOperator left, CriteriaOperator right)
        {
            var group = left as GroupOperator;
            if (group != null && group.OperatorType == type && !parenthesized.Any(g => ReferenceEquals(g, group))) { group.Operands.Add(right); return group; }
            return new GroupOperator(type, left, right);
        }

        private CriteriaOperator ParseNot()
        {
            if (Keyword("Not") || (PeekSymbol("!") && !PeekSymbol("!=") && Symbol("!"))) return new NotOperator(ParseNot());
            return ParseComparison();
        }

        private bool PeekSymbol(string symbol)
        {
            SkipSpace();
            return string.CompareOrdinal(text, pos, symbol, 0, symbol.Length) == 0;
        }

        private CriteriaOperator ParseComparison()
        {
            var left = ParseBitwise();
            while (true)
            {
                BinaryOperatorType type;
                if (Symbol("==") || Symbol("=")) type = BinaryOperatorType.Equal;
                else if (Symbol("!=") || Symbol("<>")) type = BinaryOperatorType.NotEqual;
                else if (Symbol("<=")) type = BinaryOperatorType.LessOrEqual;
                else if (Symbol(">=")) type = BinaryOperatorType.GreaterOrEqual;
                else if (Symbol("<")) type = BinaryOperatorType.Less;
                else if (Symbol(">")) type = BinaryOperatorType.Greater;
                else if (Keyword("Like")) { left = new FunctionOperator("Like", left, ParseBitwise()); continue; }
                else if (Keyword("Is"))
                {
                    bool not = Keyword("Not");
                    if (!Keyword("Null")) throw Error("'Null' expected");
                    left = not ? (CriteriaOperator)new NotOperator(new NullOperator(left)) : new NullOperator(left);
                    continue;
                }
                else if (Keyword("Between"))
                {
                    Expect("(");
                    var begin = ParseOr();
                    Expect(",");
                    var end = ParseOr();
                    Expect(")");
                    left = new BetweenOperator(left, begin, end);
                    continue;
                }
                else if (Keyword("In"))
                {
                    Expect("(");
                    var items = new List<CriteriaOperator>();
                    if (!Symbol(")"))
                    {
                        do items.Add(ParseOr()); while (Symbol(","));
                        Expect(")");
                    }
                    left = new InOperator(left, items);
                    continue;
                }
                else return left;
                left = new BinaryOperator(left, ParseBitwise(), type);
            }
        }

        private CriteriaOperator ParseBitwise()
        {
            var left = ParseAdditive();
            while (true)
            {
                if (PeekSymbol("&&") || PeekSymbol("||")) return left;
                if (Symbol("&")) left = new BinaryOperator(left, ParseAdditive(), BinaryOperatorType.BitwiseAnd);
                else if (Symbol("|")) left = new BinaryOperator(left, ParseAdditive(), BinaryOperatorType.BitwiseOr);
                else if (PeekSymbol("^") && !PeekSymbol("^.") && Symbol("^")) left = new BinaryOperator(left, ParseAdditive(), BinaryOperatorType.BitwiseXor);
                else return left;
            }
        }

        private CriteriaOperator ParseAdditive()
        {
            var left = ParseMultiplicative();
            while (true)
            {
                if (Symbol("+")) left = new BinaryOperator(left, ParseMultiplicative(), BinaryOperatorType.Plus);
                else if (Symbol("-")) left = new BinaryOperator(left, ParseMultiplicative(), BinaryOperatorType.Minus);
                else return left;
            }
        }

        private CriteriaOperator ParseMultiplicative()
        {
            var left = ParseUnary();
            while (true)
            {
                if (Symbol("*")) left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Multiply);
                else if (Symbol("/")) left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Divide);
                else if (Symbol("%")) left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Modulo);
                else return left;
            }
        }

        private CriteriaOperator ParseUnary()
        {
            if (Symbol("-")) return new UnaryOperator(UnaryOperatorType.Minus, ParseUnary());
            if (Symbol("+")) return new UnaryOperator(UnaryOperatorType.Plus, ParseUnary());
            if (Symbol("~")) return new UnaryOperator(UnaryOperatorType.BitwiseNot, ParseUnary());
            return ParsePostfix(ParsePrimary());
        }

        private CriteriaOperator ParsePostfix(CriteriaOperator operand)
        {
            while (true)
            {
                var property = operand as OperandProperty;
                var aggregate = operand as AggregateOperand;
                if (property != null && PeekSymbol("["))
                {
                    Symbol("[");
                    var condition = Symbol("]") ? null : ParseConditionAndClose();
                    operand = new AggregateOperand(property, null, Aggregate.Exists, condition) { Pending = true };
                    continue;
                }
                if ((property != null || (aggregate != null && aggregate.Pending)) && PeekSymbol("."))
                {
                    int save = pos;
                    Symbol(".");
                    string name = ReadIdentifier();
                    Aggregate type;
                    if (name != null && Enum.TryParse(name, true, out type) && !name.All(char.IsDigit))
                    {
                        CriteriaOperator expression = null;
                        if (Symbol("("))
                        {
                            if (!Symbol(")")) { expression = ParseOr(); Expect(")"); }
                        }
                        operand = aggregate != null
                            ? new AggregateOperand(aggregate.CollectionProperty, expression, type, aggregate.Condition)
                            : new AggregateOperand(property, expression, type, null);
                        continue;
                    }
                    pos = save;
                }
                if (aggregate != null && aggregate.Pending) aggregate.Pending = false;
                return operand;
            }
        }

        private CriteriaOperator ParseConditionAndClose()
        {
            var condition = ParseOr();
            Expect("]");
            return condition;
        }

        private string ReadIdentifier()
        {
            SkipSpace();
            int start = pos;
            while (pos < text.Length && (char.IsLetterOrDigit(text[pos]) || text[pos] == '_')) pos++;
            return pos > start ? text.Substring(start, pos - start) : null;
        }

        private string ReadPath()
        {
            SkipSpace();
            var path = new StringBuilder();
            while (Symbol("^."))
                path.Append("^.");
            while (true)
            {
                int save = pos;
                string part = ReadIdentifier();
                if (part == null) { pos = save; break; }
                path.Append(part);
                save = pos;
                if (pos + 1 < text.Length && text[pos] == '.' && (char.IsLetter(text[pos + 1]) || text[pos + 1] == '_'))
                {
                    int afterDot = pos + 1;
                    pos = afterDot;
                    string next = ReadIdentifier();
                    Aggregate type;
                    pos = afterDot;
                    if (next != null && Enum.TryParse(next, true, out type)) { pos = save; break; }
                    path.Append('.');
                    continue;
                }
                break;
            }
            return path.ToString();
        }

        private CriteriaOperator ParsePrimary()
        {
            SkipSpace();
            if (pos >= text.Length) throw Error("Operand expected");
            char c = text[pos];
            if (c == '(')
            {
                pos++;
                var inner = ParseOr();
                Expect(")");
                var group = inner as GroupOperator;
                if (group != null) parenthesized.Add(group);
                return inner;
            }
            if (c == '\'')
            {
                var value = new StringBuilder();
                pos++;
                while (true)
                {
                    if (pos >= text.Length) throw Error("Unterminated string");
                    if (text[pos] == '\'')
                    {
                        if (pos + 1 < text.Length && text[pos + 1] == '\'') { value.Append('\''); pos += 2; continue; }
                        pos++;
                        break;
                    }
                    value.Append(text[pos++]);
                }
                return new OperandValue(value.ToString());
            }
            if (c == '#')
            {
                int end = text.IndexOf('#', pos + 1);
                if (end < 0) throw Error("Unterminated date");
                var date = DateTime.Parse(text.Substring(pos + 1, end - pos - 1), CultureInfo.InvariantCulture);
                pos = end + 1;
                return new OperandValue(date);
            }
            if (c == '{')
            {
                int end = text.IndexOf('}', pos);
                var guid = new Guid(text.Substring(pos + 1, end - pos - 1));
                pos = end + 1;
                return new OperandValue(guid);
            }
            if (c == '?')
            {
                pos++;
                string name = ReadIdentifier();
                object value = parameterIndex < parameters.Length ? parameters[parameterIndex] : null;
                parameterIndex++;
                return value as CriteriaOperator ?? new OperandParameter(name, value);
            }
            if (char.IsDigit(c) || (c == '.' && pos + 1 < text.Length && char.IsDigit(text[pos + 1]))) return ParseNumber();
            if (c == '[')
            {
                pos++;
                int end = text.IndexOf(']', pos);
                if (end < 0) throw Error("']' expected");
                string name = text.Substring(pos, end - pos).Trim();
                pos = end + 1;
                if (name.Length == 0) return new AggregateOperand(null, null, Aggregate.Exists, null) { Pending = true };
                return new OperandProperty(name);
            }
            if (text[pos] == '^' || char.IsLetter(c) || c == '_')
            {
                int save = pos;
                string word = ReadIdentifier();
                if (word != null)
                {
                    if (string.Equals(word, "null", StringComparison.OrdinalIgnoreCase)) return new OperandValue(null);
                    if (string.Equals(word, "true", StringComparison.OrdinalIgnoreCase)) return new OperandValue(true);
                    if (string.Equals(word, "false", StringComparison.OrdinalIgnoreCase)) return new OperandValue(false);
                    if (PeekSymbol("(")) return ParseFunction(word);
                }
                pos = save;
                string path = ReadPath();
                if (path.Length == 0) throw Error("Operand expected");
                return new OperandProperty(path.TrimEnd('.'));
            }
            throw Error("Unexpected character '" + c + "'");
        }

        private CriteriaOperator ParseNumber()
        {
            int start = pos;
            while (pos < text.Length && (char.IsDigit(text[pos]) || text[pos] == '.')) pos++;
            if (pos < text.Length && (text[pos] == 'e' || text[pos] == 'E'))
            {
                pos++;
                if (pos < text.Length && (text[pos] == '+' || text[pos] == '-')) pos++;
                while (pos < text.Length && char.IsDigit(text[pos])) pos++;
            }
            string number = text.Substring(start, pos - start);
            char suffix = pos < text.Length ? char.ToLowerInvariant(text[pos]) : '\0';
            var inv = CultureInfo.InvariantCulture;
            switch (suffix)
            {
                case 'm': pos++; return new OperandValue(decimal.Parse(number, NumberStyles.Float, inv));
                case 'd': pos++; return new OperandValue(double.Parse(number, inv));
                case 'f': pos++; return new OperandValue(float.Parse(number, inv));
                case 'l': pos++; return new OperandValue(long.Parse(number, inv));
            }
            if (number.Contains(".") || number.Contains("e") || number.Contains("E")) return new OperandValue(double.Parse(number, inv));
            int i;
            if (int.TryParse(number, NumberStyles.Integer, inv, out i)) return new OperandValue(i);
            return new OperandValue(long.Parse(number, inv));
        }

        private CriteriaOperator ParseFunction(string name)
        {
            Expect("(");
            var args = new List<CriteriaOperator>();
            if (!Symbol(")"))
            {
                do args.Add(ParseOr()); while (Symbol(","));
                Expect(")");
            }
            FunctionOperatorType type;
            if (Enum.TryParse(name, true, out type) && type != FunctionOperatorType.Custom && type != FunctionOperatorType.CustomNonDeterministic && type != FunctionOperatorType.None)
                return new FunctionOperator(type, args);
            if (string.Equals(name, "Custom", StringComparison.OrdinalIgnoreCase) || string.Equals(name, "CustomNonDeterministic", StringComparison.OrdinalIgnoreCase))
                return new FunctionOperator(string.Equals(name, "Custom", StringComparison.OrdinalIgnoreCase) ? FunctionOperatorType.Custom : FunctionOperatorType.CustomNonDeterministic, args);
            // A built-in function that the stub enum lacks, such as Upper, lands here as a custom
            // function. The real parser builds the built-in operator instead.
            return new FunctionOperator(name, args.ToArray());
        }
    }

    public class CriteriaParserException : Exception
    {
        public CriteriaParserException(string message) : base(message) { }
    }
}
