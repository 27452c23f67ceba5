using System;

namespace OblaVo.ActiveObjects
{
    /// <summary>
    /// An active list of root objects, each saved on its own: removing an item only takes it out
    /// of the list (it is not marked deleted), and disposing the list empties it without disposing
    /// the items.
    /// </summary>
    [Serializable]
    public abstract class ActiveRootListBase<T, C> : ActiveBusinessListBase<T, C>
        where T : ActiveRootListBase<T, C>
        where C : Csla.Core.BusinessBase
    {
        protected override void RemoveItem(int index)
        {
            C item = this[index];
            CompletelyRemoveChild(item);
            LinkItem(item, false);
        }

        internal override void DisposeItems()
        {
            Clear();
        }
    }
}
