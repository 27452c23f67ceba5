/*
 * Records one reversible edit to a query clause: an action, the target Clause and a Data payload
 * whose type depends on the action. Redo applies the action and Undo applies its inverse. Adding
 * and removing a list element are mirror pairs, as are adding and removing a join. A condition
 * edit swaps the clause's condition with Data, so it is its own inverse. The private typed
 * properties only cast Clause or Data to the shape each action expects, so Clause and Data must
 * match the action or the cast throws.
 */
using System;
using Velnozo.SQL.Elements;
using Velnozo.SQL.Elements.Terms;
using Velnozo.SQL.Elements.Clauses;

namespace Velnozo.SQL.Commands
{
    public class QueryCommand : Command
    {
        public QueryCommand(Query query, Clause clause, Action action, object data, string description)
            : base(query, action, data, description)
        {
            Clause = clause;
        }

        public Clause Clause { get; private set; }

        protected override string DataString
        {
            get
            {
                // With no payload the description text is empty; otherwise it is the SQL rendering
                // of the element held in Data.
                if (Element == null)
                {
                    return string.Empty;
                }

                return Element.ToSQL();
            }
        }

        protected internal override void Redo()
        {
            switch (Action)
            {
                case Action.AddElement:
                    AddElement();
                    break;
                case Action.RemoveElement:
                    RemoveElement();
                    break;
                case Action.AddJoin:
                    AddJoin();
                    break;
                case Action.RemoveJoin:
                    RemoveJoin();
                    break;
                case Action.EditCondition:
                    EditCondition();
                    break;
            }
        }

        protected internal override void Undo()
        {
            switch (Action)
            {
                case Action.AddElement:
                    RemoveElement();
                    break;
                case Action.RemoveElement:
                    AddElement();
                    break;
                case Action.AddJoin:
                    RemoveJoin();
                    break;
                case Action.RemoveJoin:
                    AddJoin();
                    break;
                // Repeating the swap restores the earlier condition, because the previous swap
                // left that condition in Data.
                case Action.EditCondition:
                    EditCondition();
                    break;
            }
        }

        private void AddElement()
        {
            ElementList.Add(Element);
        }

        /// <summary>
        /// Finds the join's left relation among the FROM entries and replaces it in place with the
        /// join, so the join takes that relation's position. Only the first match is replaced, and
        /// nothing changes when no entry matches.
        /// </summary>
        private void AddJoin()
        {
            Relation left = LeftRelation;

            for (int i = 0; i < FromClause.Count; i++)
            {
                if (FromClause[i] == left)
                {
                    FromClause[i] = Relation;
                    return;
                }
            }
        }

        /// <summary>
        /// Example: with condition A in the clause and B in Data, the clause gets B and Data gets
        /// A. A second call gives back A with B in Data, which is why Redo and Undo both call this.
        /// </summary>
        private void EditCondition()
        {
            Term oldTerm = SearchClause.Condition;
            SearchClause.Condition = Term;
            Data = oldTerm;
        }

        private Element Element
        {
            get
            {
                return (Element)Data;
            }
        }

        private ElementList ElementList
        {
            get
            {
                return ((ListClause)Clause).List;
            }
        }

        private FromClause FromClause
        {
            get
            {
                return (FromClause)Clause;
            }
        }

        /// <summary>
        /// Null when Data is not a Join, so the join helpers then look for or write a null entry.
        /// </summary>
        private Relation LeftRelation
        {
            get
            {
                if (Relation is Join)
                {
                    return ((Join)Relation).LeftRelation;
                }
                else

                {
                    return null;
                }
            }
        }

        private Relation Relation
        {
            get
            {
                return (Relation)Data;
            }
        }

        private void RemoveElement()
        {
            ElementList.Remove(Element);
        }

        /// <summary>
        /// Reverse of AddJoin: the join's slot in FROM is handed back to its left relation,
        /// restoring the list as it was before the join was added.
        /// </summary>
        private void RemoveJoin()
        {
            int count = FromClause.Count;

            for (int i = 0; i < count; i++)
            {
                if (FromClause[i] == Relation)
                {
                    FromClause[i] = LeftRelation;
                    return;
                }
            }
        }

        private SearchClause SearchClause
        {
            get
            {
                return (SearchClause)Clause;
            }
        }

        private Term Term
        {
            get
            {
                return (Term)Data;
            }
        }
    }
}
