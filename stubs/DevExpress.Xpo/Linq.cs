// Stands in for DevExpress XPO's LINQ support (XPQuery<T>, DevExpress.Data.Linq), written from the calls this
// product makes: queries run as LINQ to Objects over the session's objects of the class, and TransformExpression
// turns a predicate into criteria.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using DevExpress.Data.Filtering;

namespace DevExpress.Data.Linq
{
    public interface ICriteriaToExpressionConverter
    {
    }
}

namespace DevExpress.Xpo
{
    public static class XpoLinqExtensions
    {
        public static XPQuery<T> Query<T>(this Session session) { return new XPQuery<T>(session); }
    }

    internal interface IXPQuerySource
    {
        IQueryable Objects();
    }

    public class XPQuery<T> : IOrderedQueryable<T>, IQueryProvider, IXPQuerySource
    {
        private readonly Session session;
        private readonly Expression expression;

        public XPQuery(Session session)
        {
            this.session = session;
            expression = Expression.Constant(this);
        }

        private XPQuery(Session session, Expression expression)
        {
            this.session = session;
            this.expression = expression;
        }

        public Session Session { get { return session; } }
        public Type ElementType { get { return typeof(T); } }
        public Expression Expression { get { return expression; } }
        public IQueryProvider Provider { get { return this; } }

        /// <summary>
        /// Every query loads all objects of the class through the session and filters them in
        /// memory, so comparisons, string matching and null handling follow .NET rules. XPO's
        /// XPQuery instead turns the query into criteria and runs it in the database.
        /// </summary>
        IQueryable IXPQuerySource.Objects()
        {
            return session.GetObjects(session.GetClassInfo(typeof(T)), null, null, 0, 0, false, false).Cast<T>().ToList().AsQueryable();
        }

        public IQueryable<TElement> CreateQuery<TElement>(Expression query) { return new XPQuery<TElement>(session, query); }

        public IQueryable CreateQuery(Expression query)
        {
            var elementType = query.Type.GetInterfaces().Concat(new[] { query.Type })
                .First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>)).GetGenericArguments()[0];
            return (IQueryable)Activator.CreateInstance(typeof(XPQuery<>).MakeGenericType(elementType), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { session, query }, null);
        }

        /// <summary>Runs the query with LINQ to Objects, each XPQuery in it replaced by the objects it stands for.</summary>
        public TResult Execute<TResult>(Expression query)
        {
            IQueryProvider objects = Enumerable.Empty<T>().AsQueryable().Provider;
            return objects.Execute<TResult>(new SourceReplacer().Visit(query));
        }

        public object Execute(Expression query) { return Execute<object>(query); }

        public IEnumerator<T> GetEnumerator() { return Execute<IEnumerable<T>>(expression).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        /// <summary>The criteria for a predicate over T, as XPO would send to the database.</summary>
        public CriteriaOperator TransformExpression(Expression<Func<T, bool>> expression)
        {
            return new CriteriaBuilder().Build(expression);
        }

        private sealed class SourceReplacer : ExpressionVisitor
        {
            protected override Expression VisitConstant(ConstantExpression node)
            {
                var source = node.Value as IXPQuerySource;
                return source == null ? node : Expression.Constant(source.Objects(), node.Type.GetInterfaces().First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IQueryable<>)));
            }
        }
    }

    /// <summary>Turns a LINQ predicate into criteria: member paths, comparisons, And/Or/Not, Any/Count over collections and Contains over values.</summary>
    internal sealed class CriteriaBuilder
    {
        private readonly List<ParameterExpression> scopes = new List<ParameterExpression>();

        public CriteriaOperator Build(LambdaExpression lambda)
        {
            scopes.Add(lambda.Parameters[0]);
            try
            {
                return Convert(lambda.Body);
            }
            finally
            {
                scopes.RemoveAt(scopes.Count - 1);
            }
        }

        private static readonly Dictionary<ExpressionType, BinaryOperatorType> Binaries = new Dictionary<ExpressionType, BinaryOperatorType>
        {
            { ExpressionType.Equal, BinaryOperatorType.Equal }, { ExpressionType.NotEqual, BinaryOperatorType.NotEqual },
            { ExpressionType.GreaterThan, BinaryOperatorType.Greater }, { ExpressionType.GreaterThanOrEqual, BinaryOperatorType.GreaterOrEqual },
            { ExpressionType.LessThan, BinaryOperatorType.Less }, { ExpressionType.LessThanOrEqual, BinaryOperatorType.LessOrEqual },
            { ExpressionType.Add, BinaryOperatorType.Plus }, { ExpressionType.Subtract, BinaryOperatorType.Minus },
            { ExpressionType.Multiply, BinaryOperatorType.Multiply }, { ExpressionType.Divide, BinaryOperatorType.Divide },
            { ExpressionType.Modulo, BinaryOperatorType.Modulo }, { ExpressionType.And, BinaryOperatorType.BitwiseAnd },
            { ExpressionType.Or, BinaryOperatorType.BitwiseOr }, { ExpressionType.ExclusiveOr, BinaryOperatorType.BitwiseXor },
        };

        private CriteriaOperator Convert(Expression node)
        {
            if (!DependsOnScope(node)) return new OperandValue(Expression.Lambda(node).Compile().DynamicInvoke());
            switch (node.NodeType)
            {
                case ExpressionType.AndAlso:
                case ExpressionType.OrElse:
                    var logical = (BinaryExpression)node;
                    return GroupOperator.Combine(node.NodeType == ExpressionType.AndAlso ? GroupOperatorType.And : GroupOperatorType.Or, Convert(logical.Left), Convert(logical.Right));
                case ExpressionType.Not:
                    return new NotOperator(Convert(((UnaryExpression)node).Operand));
                case ExpressionType.Convert:
                case ExpressionType.ConvertChecked:
                case ExpressionType.Quote:
                    return Convert(((UnaryExpression)node).Operand);
                case ExpressionType.Lambda:
                    return Build((LambdaExpression)node);
                case ExpressionType.MemberAccess:
                case ExpressionType.Parameter:
                    return new OperandProperty(Path(node));
                case ExpressionType.Call:
                    return ConvertCall((MethodCallExpression)node);
                case ExpressionType.Conditional:
                    var conditional = (ConditionalExpression)node;
                    return new FunctionOperator(FunctionOperatorType.Iif, Convert(conditional.Test), Convert(conditional.IfTrue), Convert(conditional.IfFalse));
            }
            var binary = node as BinaryExpression;
            BinaryOperatorType type;
            if (binary != null && Binaries.TryGetValue(node.NodeType, out type))
            {
                if (type == BinaryOperatorType.Equal && IsNullConstant(binary.Right)) return new NullOperator(Convert(binary.Left));
                if (type == BinaryOperatorType.NotEqual && IsNullConstant(binary.Right)) return new NotOperator(new NullOperator(Convert(binary.Left)));
                return new BinaryOperator(Convert(binary.Left), Convert(binary.Right), type);
            }
            throw new NotSupportedException("The expression " + node + " cannot be turned into criteria.");
        }

        private static bool IsNullConstant(Expression node)
        {
            while (node.NodeType == ExpressionType.Convert) node = ((UnaryExpression)node).Operand;
            return node is ConstantExpression && ((ConstantExpression)node).Value == null;
        }

        private CriteriaOperator ConvertCall(MethodCallExpression call)
        {
            var arguments = call.Object != null ? new[] { call.Object }.Concat(call.Arguments).ToList() : call.Arguments.ToList();
            string name = call.Method.Name;
            if (call.Method.DeclaringType == typeof(string) && call.Object != null && (name == "Contains" || name == "StartsWith" || name == "EndsWith"))
                return new FunctionOperator((FunctionOperatorType)Enum.Parse(typeof(FunctionOperatorType), name), Convert(arguments[0]), Convert(arguments[1]));
            if (name == "Contains" && arguments.Count == 2 && !DependsOnScope(arguments[0]))
            {
                var values = (IEnumerable)Expression.Lambda(arguments[0]).Compile().DynamicInvoke();
                return new InOperator(Convert(arguments[1]), values.Cast<object>().Select(v => (CriteriaOperator)new OperandValue(v)));
            }
            if (call.Method.DeclaringType == typeof(Enumerable) && (name == "Any" || name == "Count" || name == "All"))
            {
                var collection = (OperandProperty)Convert(arguments[0]);
                CriteriaOperator condition = arguments.Count > 1 ? Convert(arguments[1]) : null;
                if (name == "All") return new NotOperator(new AggregateOperand(collection, null, Aggregate.Exists, new NotOperator(condition)));
                return new AggregateOperand(collection, null, name == "Any" ? Aggregate.Exists : Aggregate.Count, condition);
            }
            throw new NotSupportedException("The method " + call.Method + " cannot be turned into criteria.");
        }

        /// <summary>A member path from a lambda parameter; a parameter of an outer lambda is reached with "^.".</summary>
        private string Path(Expression node)
        {
            var parts = new List<string>();
            while (node is MemberExpression)
            {
                parts.Insert(0, ((MemberExpression)node).Member.Name);
                node = ((MemberExpression)node).Expression;
            }
            int depth = scopes.Count - 1 - scopes.IndexOf((ParameterExpression)node);
            string up = string.Concat(Enumerable.Repeat("^.", depth));
            return parts.Count == 0 ? (depth == 0 ? "This" : up.TrimEnd('.')) : up + string.Join(".", parts);
        }

        private bool DependsOnScope(Expression node)
        {
            var finder = new ParameterFinder();
            finder.Visit(node);
            return finder.Found;
        }

        private sealed class ParameterFinder : ExpressionVisitor
        {
            public bool Found;

            protected override Expression VisitParameter(ParameterExpression node)
            {
                Found = true;
                return node;
            }
        }
    }
}
