using Observer;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects
{
	/// <summary>
	/// I have implemented the procedures for lazy loading for child collections to a UI object.
	/// This class manages the lazy load process for the BacchusBusinessBase objects.
	/// </summary>
	public class LazyLoadManager
	{
		public LazyLoadManager()
		{
		}

		public static void CompleteLazyLoad(BacchusBusinessBase parentObject, BacchusBusinessCollectionBase lazyLoadedCollection, int currentEditLevel)
		{
			if (lazyLoadedCollection != null && parentObject != null)
			{
				// Registration and the parent link come before MarkLazyLoaded, so that data
				// sources notified there see a fully attached collection.
				lazyLoadedCollection.Register(parentObject);

				lazyLoadedCollection.Parent = parentObject;
				
				//Notify the datasources.
				lazyLoadedCollection.MarkLazyLoaded();

                // Raises the collection to the parent's edit level, so a later cancel or apply on
                // the parent stays in step; a level of 0 does nothing.
                for (int i = 1; i <= currentEditLevel; i++)
				{
                    lazyLoadedCollection.BeginEdit();
                }
			}
		}
	}
}
