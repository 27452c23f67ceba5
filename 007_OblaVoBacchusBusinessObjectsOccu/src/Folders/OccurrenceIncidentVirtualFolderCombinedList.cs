/*
 * Keeps folders of any type in one bindable list and raises list-change events when they report
 * updates. The list registers itself with each child when an item is added, when the list is
 * reset, and when an item is replaced. When a child reports "EndUpdate", the list raises
 * ItemChanged at that child's position so bound views refresh. Lookups go by folder ID alone, or
 * by ID and exact runtime type.
 */
using System;
using System.Linq;
using System.ComponentModel;

using OblaVo.Observer;

using OblaVo.ActiveObjects;

using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Core.Folders;



namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Folders
{
    [Serializable]
    public class OccurrenceIncidentVirtualFolderCombinedList : BindingList<IFolder>, IBacchusRootListBase, IObserver
    {

        #region Lookup methods

        /// <summary>
        /// Returns the position of the first folder with the given ID, or -1 if none matches;
        /// folders of different types that share an ID are not told apart here.
        /// </summary>
        public int IndexOf(int itemID)
        {
            for (int i = 0; i < this.Count; i++)
            {
                IFolder item = base[i];
                if (item.ID == itemID)
                    return i;
            }

            return -1;
        }

        public IFolder ItemByID(int id, Type folderType)
        {
            foreach (IFolder folder in this)
            {
                // GetType() is compared for exact equality, so a folder whose runtime type is a
                // subclass of folderType does not match.
                if (folder.ID == id && folder.GetType() == folderType)
                    return folder;
            }

            return null;
        }

        #endregion

        #region IObserver Members
        public void Notification(IObservable sender, ObserverEventArgs e)
        {
            if (e.Name == "EndUpdate")
            {
                IFolder item = (IFolder)e.Value;
                // This calls the inherited IndexOf(IFolder), which finds the folder object itself,
                // not the ID overload above.
                this.OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, this.IndexOf(item)));
            }
        }

        #endregion

        #region overridden methods
        protected override void OnListChanged(ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                // Registration runs before base.OnListChanged, so the list observes the new child
                // before any bound handler receives the event.
                Object child = this[e.NewIndex];
                ActiveEventHelper.RegisterToChild(this, child);
            }
            else if (e.ListChangedType == ListChangedType.Reset)
            {
                foreach (IFolder child in this)
                {
                    ActiveEventHelper.RegisterToChild(this, child);
                }
            }

            base.OnListChanged(e);
        }

        protected override void SetItem(int index, IFolder item)
        {
            // BindingList.SetItem raises ItemChanged rather than ItemAdded, so the replacement
            // item is registered here instead; the cast throws if the item does not implement
            // IObservable.
            base.SetItem(index, item);
            ((IObservable)item).Register(this);
        }
        #endregion

    }

}
