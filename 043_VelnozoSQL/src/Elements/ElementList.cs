/*
 * Keeps an ordered list of elements that reports each Add or Remove to the ListClause given at
 * construction, passing the action, the element and a label. These members hide the List methods
 * rather than override them, so only calls made through an ElementList reference notify the
 * clause; Insert, AddRange, the indexer and calls through List<Element> change the list silently.
 */
using System;
using System.Collections.Generic;
using Velnozo.SQL.Commands;
using Velnozo.SQL.Elements.Clauses;

namespace Velnozo.SQL.Elements
{
    /// <summary>
    /// 元素列表。
    /// </summary>
    public class ElementList : List<Element>
    {
        /// <summary>
        /// 子句。
        /// </summary>
        readonly ListClause ListClause;

        /// <summary>
        /// 初始化一个新实例。
        /// </summary>
        /// <param name="listClause">子句。</param>
        public ElementList(ListClause listClause)
        {
            ListClause = listClause;
        }

        /// <summary>
        /// 尝试将指定的元素添加到列表中。
        /// </summary>
        /// <param name="element">元素。</param>
        public new void Add(Element element)
        {
            base.Add(element);
            // The element is already in the list when the clause is notified, so the clause sees
            // the updated contents.
            ListClause.Changed(Velnozo.SQL.Commands.Action.AddElement, element, "Add Element");
        }

        /// <summary>
        /// 尝试移除指定的元素。
        /// </summary>
        /// <param name="element">元素。</param>
        public new void Remove(Element element)
        {
            base.Remove(element);
            // Changed is raised whether or not the element was found and removed.
            ListClause.Changed(Velnozo.SQL.Commands.Action.RemoveElement, element, "Remove Element");
        }
    }
}
