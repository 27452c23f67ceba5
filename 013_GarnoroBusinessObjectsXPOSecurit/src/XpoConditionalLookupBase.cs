/*
 * Resolves named hierarchical node lists for conditional security and keeps each one after it is
 * first built. GetHierarchicalCollection returns a stored list, or asks the derived class's
 * CreateHierarchicalCollections to build it. Derived classes can build that list with
 * MapHierarchicalCollection, which loads every persistent object of one type from the data layer.
 */
namespace Garnoro.BusinessObjects.XPO.Security
{
    using System.Collections.Generic;

    using DevExpress.Xpo;

    using OblaVo.Bacchus.Xpo.Common;

    public abstract class XpoConditionalLookupBase : IConditionalLookup, IDataLayerSupport
    {
        protected readonly IDictionary<string, IEnumerable<IHierarchicalNode>> mListCollection = new Dictionary<string, IEnumerable<IHierarchicalNode>>(); 
        /// <summary>
        /// OnDataLayerUpdated is virtual and is called here, so an override runs before the derived
        /// class's own constructor body has set its fields.
        /// </summary>
        protected XpoConditionalLookupBase(IDataLayer dataLayer)
        {
            this.DataLayer = dataLayer;
            OnDataLayerUpdated();
        }

        public void UpdateDataLayer(IDataLayer dataLayer) {}

        public virtual void OnDataLayerUpdated() {}

        protected virtual IEnumerable<IHierarchicalNode> CreateHierarchicalCollections(string listName)
        {
            return null;
        }

        public IEnumerable<IHierarchicalNode> GetHierarchicalCollection(string listName)
        {
            // Once a list is stored, later calls with the same name return it as is, and this
            // method does not reload it.
            if (this.mListCollection != null && this.mListCollection.ContainsKey(listName))
                return this.mListCollection[listName];

            var collection = this.CreateHierarchicalCollections(listName);
            // A null from the factory is rejected rather than stored, so a name with no builder
            // fails on every call.
            if (collection == null)
                throw new System.InvalidOperationException("HierarchicalCollection cannot be null");

            this.mListCollection.Add(listName, collection);

            return collection;
        }
        protected IEnumerable<IHierarchicalNode> MapHierarchicalCollection<TA>()
            where TA : PersistentBase, IXpoHierarchicalNode
        {
            // Without a data layer nothing can be read, so an empty list is returned instead.
            if (this.DataLayer == null)
                return new List<IHierarchicalNode>();

            using (var session = new Session(this.DataLayer))
            {
                var xpCollection = new XPCollection<TA>(session);
                session.PreFetch(xpCollection, "Children", xpCollection);

                // Load makes the query run now, while the session is still open.
                xpCollection.Load();
                return xpCollection.GetHierarchicalCollection();
            }
        }

        public IDataLayer DataLayer { get; private set; }
    }
}
