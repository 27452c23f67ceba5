/*
 * Presents a filtered view of a bindable source list that keeps only items whose ID matches a
 * user's selection. The constructors subscribe to the source's ListChanged event, so every source
 * change re-runs the filter with the current comparer. ApplyUserSelection replaces that comparer
 * and filters again, and Dispose unsubscribes and clears the view.
 */
using CSLA;
using Csla;
using Csla.Core;
using System.Collections;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;


namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable()]
    public class IDListFilterableCollection : FilterableCollectionBase, IDisposable
    {
        private UserSettingsIDListComparer mIDComparer;
        private bool mDisposed;




        // The default constructor is private.
        private IDListFilterableCollection()
        {
        }

        public IDListFilterableCollection(IBindingList incidentTemplates, ArrayList userSelection) : this(incidentTemplates)
        {
            // With a null selection, no comparer is built and no filter is applied here.
            if (userSelection != null)
            {
                mIDComparer = new UserSettingsIDListComparer(nameof(BacchusBusinessBase.ID), userSelection);
                ApplyFilter(mIDComparer);
            }
        }

        public IDListFilterableCollection(IBindingList incidentTemplates) : base(incidentTemplates)
        {
            if (Source != null)
            {
                // BaseListChanged re-applies the filter after each change in the source.
                Source.ListChanged += BaseListChanged;
            }
        }

        public void ApplyUserSelection(ArrayList userSelection)
        {
            mIDComparer = new UserSettingsIDListComparer(nameof(BacchusBusinessBase.ID), userSelection);
            ApplyFilter(mIDComparer);
        }

        private void BaseListChanged(object sender, ListChangedEventArgs e)
        {
            ApplyFilter(mIDComparer);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~IDListFilterableCollection()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!mDisposed)
            {
                // Only an explicit Dispose unsubscribes and clears, because during finalization
                // other managed objects may already have been finalized.
                if (disposing)
                {
                    if (Source != null)
                    {
                        Source.ListChanged -= BaseListChanged;
                    }
                    Clear();
                }

            }
            mDisposed = true;
        }

        public BacchusBusinessBase ObjectByIndex(int index)
        {
            

            // An index at or past the count yields null, and so does an item that is not a
            // BacchusBusinessBase.
            if (index < List.Count)
            {
                return List[index] as BacchusBusinessBase;
            }
            else
            {
                return null;
            }
        }
    }
}
