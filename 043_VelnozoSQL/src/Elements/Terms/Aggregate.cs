/*
 * Models one SQL aggregate call, such as AVG, COUNT or SUM, as a Function whose only parameter is
 * the aggregated term. The enum value's name becomes the function name passed to the base. Each
 * aggregate has a pair of static factories: the one-argument form forwards with Selectivity.ALL,
 * and the two-argument form calls the constructor. The chosen selectivity is kept on the instance
 * and read again when parameters are written, where DISTINCT is emitted ahead of the term. A
 * static constructor hands this type to AddMethodInfos once, before the type is first used.
 */
#region Using Directives

using System;

using OblaVo.Utilities;

using Velnozo.SQL.Attributes;
using Velnozo.SQL.Elements.Clauses;

#endregion

namespace Velnozo.SQL.Elements.Terms
{
    public class Aggregate : Function
    {
        #region Constructors

        /// <summary>
        /// Runs once per application domain, before any factory or constructor here is used, so the
        /// registration through AddMethodInfos happens before callers can reach these methods.
        /// </summary>
        static Aggregate()
        {
            AddMethodInfos(typeof(Aggregate));
        }

        /// <summary>
        /// Selectivity defaults to ALL, which writes no keyword in WriteParameters.
        /// </summary>
        public Aggregate(AggregateFunction aggregateFunction, Term term) : this(aggregateFunction, term, Selectivity.ALL)
        {
        }

        /// <summary>
        /// The enum's ToString gives its member name, so AggregateFunction.COUNT_BIG is passed to
        /// the base as the name "COUNT_BIG". The term is wrapped as the single element of the
        /// parameter array, which the Term property later reads back at index 0.
        /// </summary>
        public Aggregate(AggregateFunction aggregateFunction, Term term, Selectivity selectivity) : base(aggregateFunction.ToString(), new object[] { term })
        {
            AggregateFunction = aggregateFunction;
            Selectivity = selectivity;
        }

        #endregion

        /// <summary>
        /// Set only by the constructor, so it always matches the name given to the base.
        /// </summary>
        public AggregateFunction AggregateFunction
        {
            get;
            private set;
        }

        /// <summary>
        /// Only COUNT reports Int. Every other aggregate, COUNT_BIG and CHECKSUM_AGG included,
        /// takes the kind of its term. For example, MAX over a date column reports the column's
        /// kind, not the Decimal named in its attribute.
        /// </summary>
        public override DataKind DataKind
        {
            get
            {
                if (AggregateFunction == AggregateFunction.COUNT)
                {
                    return DataKind.Int;
                }
                else
                {
                    // Evaluated on each read, so it follows the wrapped term's current kind.
                    return Term.DataKind;
                }
            }
        }

        /// <summary>
        /// Only DISTINCT changes the SQL output. Any other value writes nothing extra.
        /// </summary>
        public Selectivity Selectivity
        {
            get;
            private set;
        }

        /// <summary>
        /// The cast succeeds because the constructor always stores a Term as the first and only
        /// parameter.
        /// </summary>
        public Term Term => (Term)Parameters[0];

        #region Category Aggregate

        /// <summary>
        /// Each aggregate appears as a pair of overloads. The one-argument overload delegates to
        /// the two-argument overload with ALL, so both build the same instance for ALL.
        /// </summary>
        [Attributes.CategoryAttribute(Velnozo.SQL.Attributes.FunctionCategory.Aggregate), Attributes.ResultAttribute(DataKind.Decimal)]
        public static Aggregate Avg(Term term) => Avg(term, Selectivity.ALL);

        [Attributes.CategoryAttribute(Velnozo.SQL.Attributes.FunctionCategory.Aggregate), Attributes.ResultAttribute(DataKind.Decimal)]
        public static Aggregate Avg(Term term, Selectivity selectivity) => new Aggregate(AggregateFunction.AVG, term, selectivity);

        [Attributes.CategoryAttribute(Velnozo.SQL.Attributes.FunctionCategory.Aggregate), Attributes.ResultAttribute(DataKind.Int)]
        public static Aggregate ChecksumAgg(Term term) => ChecksumAgg(term, Selectivity.ALL);

        [Attributes.CategoryAttribute(Velnozo.SQL.Attributes.FunctionCategory.Aggregate), Attributes.ResultAttribute(DataKind.Int)]
        public static Aggregate ChecksumAgg(Term term, Selectivity selectivity) => new Aggregate(AggregateFunction.CHECKSUM_AGG, term, selectivity);

        [Attributes.CategoryAttribute(Velnozo.SQL.Attributes.FunctionCategory.Aggregate), Attributes.ResultAttribute(DataKind.Int)]
        public static Aggregate Count(Term term) => Count(term, Selectivity.ALL);

        [Attributes.CategoryAttribute(Velnozo.SQL.Attributes.FunctionCategory.Aggregate), Attributes.ResultAttribute(DataKind.Int)]
        public static Aggregate Count(Term term, Selectivity selectivity) => new Aggregate(AggregateFunction.COUNT, term, selectivity);

        [Attributes.CategoryAttribute(Velnozo.SQL.Attributes.FunctionCategory.Aggregate), Attributes.ResultAttribute(DataKind.Int)]
        public static Aggregate CountBig(Term term) => CountBig(term, Selectivity.ALL);

        [Attributes.CategoryAttribute(Velnozo.SQL.Attributes.FunctionCategory.Aggregate), Attributes.ResultAttribute(DataKind.Int)]
        public static Aggregate CountBig(Term term, Selectivity selectivity) => new Aggregate(AggregateFunction.COUNT_BIG, term, selectivity);

        /// <summary>
        /// GROUPING is built through the two-argument constructor and so always gets ALL. Unlike
        /// the other factories here, it carries no category or result attributes.
        /// </summary>
        public static Aggregate Grouping(Term term) => new Aggregate(AggregateFunction.GROUPING, term);

        /// <summary>
        /// The selectivity argument is not read; this overload returns the same result as
        /// Grouping(term), so DISTINCT is never written for GROUPING.
        /// </summary>
        public static Aggregate Grouping(Term term, Selectivity selectivity) => Grouping(term);

        [Attributes.CategoryAttribute(Velnozo.SQL.Attributes.FunctionCategory.Aggregate), Attributes.ResultAttribute(DataKind.Decimal)]
        public static Aggregate Max(Term term) => Max(term, Selectivity.ALL);

        [Attributes.CategoryAttribute(Velnozo.SQL.Attributes.FunctionCategory.Aggregate), Attributes.ResultAttribute(DataKind.Decimal)]
        public static Aggregate Max(Term term, Selectivity selectivity) => new Aggregate(AggregateFunction.MAX, term, selectivity);

        [Attributes.CategoryAttribute(Velnozo.SQL.Attributes.FunctionCategory.Aggregate), Attributes.ResultAttribute(DataKind.Decimal)]
        public static Aggregate Min(Term term) => Min(term, Selectivity.ALL);

        [Attributes.CategoryAttribute(Velnozo.SQL.Attributes.FunctionCategory.Aggregate), Attributes.ResultAttribute(DataKind.Decimal)]
        public static Aggregate Min(Term term, Selectivity selectivity) => new Aggregate(AggregateFunction.MIN, term, selectivity);

        [Attributes.CategoryAttribute(Velnozo.SQL.Attributes.FunctionCategory.Aggregate), Attributes.ResultAttribute(DataKind.Decimal)]
        public static Aggregate Sum(Term term) => Sum(term, Selectivity.ALL);

        [Attributes.CategoryAttribute(Velnozo.SQL.Attributes.FunctionCategory.Aggregate), Attributes.ResultAttribute(DataKind.Decimal)]
        public static Aggregate Sum(Term term, Selectivity selectivity) => new Aggregate(AggregateFunction.SUM, term, selectivity);

        [Attributes.CategoryAttribute(Velnozo.SQL.Attributes.FunctionCategory.Aggregate), Attributes.ResultAttribute(DataKind.Decimal)]
        public static Aggregate Stdev(Term term) => Stdev(term, Selectivity.ALL);

        [Attributes.CategoryAttribute(Velnozo.SQL.Attributes.FunctionCategory.Aggregate), Attributes.ResultAttribute(DataKind.Decimal)]
        public static Aggregate Stdev(Term term, Selectivity selectivity) => new Aggregate(AggregateFunction.STDEV, term, selectivity);

        [Attributes.CategoryAttribute(Velnozo.SQL.Attributes.FunctionCategory.Aggregate), Attributes.ResultAttribute(DataKind.Decimal)]
        public static Aggregate Stdevp(Term term) => Stdevp(term, Selectivity.ALL);

        [Attributes.CategoryAttribute(Velnozo.SQL.Attributes.FunctionCategory.Aggregate), Attributes.ResultAttribute(DataKind.Decimal)]
        public static Aggregate Stdevp(Term term, Selectivity selectivity) => new Aggregate(AggregateFunction.STDEVP, term, selectivity);

        [Attributes.CategoryAttribute(Velnozo.SQL.Attributes.FunctionCategory.Aggregate), Attributes.ResultAttribute(DataKind.Decimal)]
        public static Aggregate Var(Term term) => Var(term, Selectivity.ALL);

        [Attributes.CategoryAttribute(Velnozo.SQL.Attributes.FunctionCategory.Aggregate), Attributes.ResultAttribute(DataKind.Decimal)]
        public static Aggregate Var(Term term, Selectivity selectivity) => new Aggregate(AggregateFunction.VAR, term, selectivity);

        [Attributes.CategoryAttribute(Velnozo.SQL.Attributes.FunctionCategory.Aggregate), Attributes.ResultAttribute(DataKind.Decimal)]
        public static Aggregate Varp(Term term) => Varp(term, Selectivity.ALL);

        [Attributes.CategoryAttribute(Velnozo.SQL.Attributes.FunctionCategory.Aggregate), Attributes.ResultAttribute(DataKind.Decimal)]
        public static Aggregate Varp(Term term, Selectivity selectivity) => new Aggregate(AggregateFunction.VARP, term, selectivity);

        #endregion

        #region Protected

        /// <summary>
        /// DISTINCT is added to the builder before the base writes the parameters, so the keyword
        /// precedes the term. For example, Count(col, DISTINCT) emits "DISTINCT " and then the
        /// column. The builder returned by the base is passed back so calls can chain.
        /// </summary>
        protected override SqlBuilder WriteParameters(SqlBuilder s)
        {
            if (Selectivity == Selectivity.DISTINCT)
            {
                s.Add("DISTINCT ");
            }

            return base.WriteParameters(s);
        }

        #endregion
    }
}
