/*
 * Defines a condition that combines child conditions under one junction, plus the Conjunction and
 * Disjunction shorthands, which start as And and Or. Children live in a lazily created
 * ConditionCollection owned by the compound, and that collection sets each child's Parent as it is
 * added. Invert, ToString and Evaluate all recurse through the children, so one call on a root
 * covers the whole tree. Children that are null in the Condition.Null sense are skipped when
 * evaluating and when deciding whether the compound is null or degenerate.
 */
using System;
using System.Collections;
using System.IO;
using System.Security.AccessControl;
using System.Text;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace OblaVo.Filters.Conditions
{
    [Serializable()]
    public class CompoundCondition : Condition
    {
        #region Private Fields

        private Junction mJunction;
        private ConditionCollection mConditions;

        #endregion

        public CompoundCondition()
        {
            // New compounds default to And; Disjunction switches to Or only after its base
            // constructor has added the children.
            mJunction = Junction.And;
        }

        public CompoundCondition(params Condition[] conditions) : this()
        {
            // A null array leaves the compound empty, and ConditionCollection.Add drops null
            // entries, returning -1 for them.
            if (conditions != null)
            {
                foreach (Condition C in conditions)
                {
                    this.Add(C);
                }
            }
        }


        public Junction Junction
        {
            get { return mJunction; }
            set { mJunction = value; }
        }

        public override void Invert()
        {
            // Toggles the junction by Junction.AndOr and inverts every child in place, so the
            // whole subtree changes; operator ! in Condition clones first so the original stays
            // intact.
            Junction ^= Junction.AndOr;
            foreach (Condition C in this)
            {
                C.Invert();
            }
        }

        /// <summary>
        /// True when at most one child is non-null, so an empty compound counts too; counting stops
        /// at the second real child.
        /// </summary>
        public bool IsDegenerate
        {
            get
            {
                int count = 0;
                foreach (Condition condition in this)
                    if (!Condition.Null(condition) && ++count > 1)
                        return false;
                return true;
            }
        }

        /// <summary>
        /// A compound is null when it has no children or every child is null, checked recursively
        /// through nested compounds.
        /// </summary>
        protected override bool IsNull
        {
            get
            {
                foreach (Condition condition in this)
                    if (!Condition.Null(condition))
                        return false;
                return true;
            }
        }

        #region Collection-related Stuff

        /// <summary>
        /// Created on first access with this compound as owner, which is what makes added children
        /// point back here through Parent.
        /// </summary>
        public ConditionCollection Conditions
        {
            get
            {
                if (mConditions == null)
                    mConditions = new ConditionCollection(this);
                return mConditions;
            }
        }

        /// <summary>
        /// Returns the new index, or -1 when the condition is null and nothing is added.
        /// </summary>
        public int Add(Condition condition)
        {
            return this.Conditions.Add(condition);
        }

        public int Add(string expression)
        {
            return this.Add(new SimpleCondition(expression));
        }

        public int Add(string fieldName, char symbol)
        {
            return this.Add(new SimpleCondition(fieldName, symbol));
        }

        public int Add(string fieldName, string symbol)
        {
            return this.Add(new SimpleCondition(fieldName, symbol));
        }

        public int Add(string fieldName, Operator code)
        {
            return this.Add(new SimpleCondition(fieldName, code));
        }

        public int Add(string fieldName, char symbol, object value)
        {
            return this.Add(new SimpleCondition(fieldName, symbol, value));
        }

        public int Add(string fieldName, string symbol, object value)
        {
            return this.Add(new SimpleCondition(fieldName, symbol, value));
        }

        public int Add(string fieldName, Operator code, object value)
        {
            return this.Add(new SimpleCondition(fieldName, code, value));
        }

        public int Add(string fieldName, char symbol, object value1, object value2)
        {
            return this.Add(new SimpleCondition(fieldName, symbol, value1, value2));
        }

        public int Add(string fieldName, string symbol, object value1, object value2)
        {
            return this.Add(new SimpleCondition(fieldName, symbol, value1, value2));
        }

        public int Add(string fieldName, Operator code, object value1, object value2)
        {
            return this.Add(new SimpleCondition(fieldName, code, value1, value2));
        }

        public void Insert(int index, Condition condition)
        {
            this.Conditions.Insert(index, condition);
        }

        /// <summary>
        /// Reads the field rather than Conditions, so asking for the count never creates the
        /// collection; an untouched compound reports 0.
        /// </summary>
        public int Count
        {
            get
            {
                if (mConditions == null)
                    return 0;
                return mConditions.Count;
            }
        }

        /// <summary>
        /// foreach over a CompoundCondition binds to this public method by pattern; calling it
        /// creates the collection if needed.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return this.Conditions.GetEnumerator();
        }

        public Condition this[int index]
        {
            get { return this.Conditions[index]; }
        }

        #endregion

        public override string ToString(Format flags)
        {
            StringBuilder result = new StringBuilder();
            Junction junction = Junction;

            #region Negation

            // Junction values at or above Junction.Not are written as NOT( ... ), and the Not bit
            // is cleared so the separator word comes from the remaining junction.
            if (junction >= Junction.Not)
            {
                result.Append("NOT" + "(");
                junction ^= Junction.Not;
            }

            #endregion


            bool first = true;
            foreach (Condition condition in this)
            {

                #region Junction Separator

                if (!first)
                    result.Append(' ' + Words.Say(junction, TextCase.Upper) + ' ');

                #endregion

                #region Condition

                // Only nested compounds are parenthesised: children s1 and a compound c2 print as
                // s1, the separator word, then (c2).
                bool isCompound = (condition is CompoundCondition);
                if (isCompound)
                    result.Append('(');

                result.Append(condition.ToString(flags)); // recursive call

                if (isCompound)
                    result.Append(')');

                #endregion
                first = false;
            }
            if (mJunction >= Junction.Not)
                result.Append(")");

            return result.ToString();
        }


        /// <summary>
        /// Returns null rather than throwing when the stream holds a Condition that is not a
        /// CompoundCondition.
        /// </summary>
        static public new CompoundCondition FromStream(Stream stream)
        {
            return Condition.FromStream(stream) as CompoundCondition;
        }

        static public new CompoundCondition FromXml(Stream stream)
        {
            return Condition.FromXml(stream) as CompoundCondition;
        }

        /// <summary>
        /// Short-circuits. result is the outcome when no child breaks the junction's rule, and
        /// !result is returned at the first non-null child whose value differs from isAnd. For And,
        /// result is true and the first false child gives false. For Or, result is false and the
        /// first true child gives true. For And with Not, result is false and the first false child
        /// gives true. An empty And is true and an empty Or is false. Any junction whose non-Not
        /// bits are not exactly And is treated as Or.
        /// </summary>
        public override bool Evaluate(IDictionary data)
        {
            bool isAnd = ((Junction & ~Junction.Not) == Junction.And);
            bool negated = ((Junction & Junction.Not) != 0);
            bool result = (isAnd != negated);
            if (mConditions != null)
            {
                foreach (Condition condition in this.Conditions)
                {
                    if (! Condition.Null(condition) && (condition.Evaluate(data) != isAnd))
                    {
                        return !result;
                    }
                }
            }
            return result;
        }
    }

    [Serializable()]
    public class Conjunction : CompoundCondition
    {
        /// <summary>
        /// The cast makes the call bind to the params constructor with a null array, giving an
        /// empty And compound.
        /// </summary>
        public Conjunction()
            : this((Condition[])null)
        {
        }
        public Conjunction(params Condition[] conditions) : base(conditions)
        {
        }
    }

    [Serializable()]
    public class Disjunction : CompoundCondition
    {
        public Disjunction()
            : this((Condition[])null)
        {
        }
        public Disjunction(params Condition[] conditions)
            : base(conditions)
        {
            Junction = Junction.Or;
        }
    }
}
