using System;
using System.Collections;

using System.Xml.Serialization;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Holds the collapsed state of the launch-pad tile and pane for one module key.
    /// </summary>
    [Serializable]
    public class LaunchPadTileInfo
    {
        /// <summary>
        /// -1 marks a tile whose module key was never set.
        /// </summary>
        private int mModuleKey = -1;
        private bool mPaneCollapsed;
        /// <summary>
        /// With the single-argument constructor the tile starts collapsed and the pane starts
        /// expanded.
        /// </summary>
        private bool mTileCollapsed = true;

        /// <summary>
        /// LaunchPadTileInfo constructor
        /// </summary>
        public LaunchPadTileInfo(int moduleKey, bool paneCollapsed, bool tileCollapsed)
        {
            ModuleKey = moduleKey;
            PaneCollapsed = paneCollapsed;
            TileCollapsed = tileCollapsed;
        }

        public LaunchPadTileInfo(int moduleKey)
        {
            ModuleKey = moduleKey;
        }

        /// <summary>
        /// Module key property Get and Set Accessors
        /// </summary>
        public int ModuleKey
        {
            get { return mModuleKey; }
            set { mModuleKey = value; }
        }

        /// <summary>
        /// Pane collapsed property Get and Set Accessors
        /// </summary>
        public bool PaneCollapsed
        {
            get { return mPaneCollapsed; }
            set { mPaneCollapsed = value; }
        }

        /// <summary>
        /// Tile collapsed propery Get and Set Accessors
        /// </summary>
        public bool TileCollapsed
        {
            get { return mTileCollapsed; }
            set { mTileCollapsed = value; }
        }
    }

    /// <summary>
    /// Keys are not enforced unique on add; lookups return the first entry whose module key
    /// matches.
    /// </summary>
    [Serializable]
    public class LaunchPadTileInfoList : CollectionBase
    {
        /// <summary>
        /// This function finds the launch pad info object matching the module key
        /// passed and returns it.  If no item can be found, this function returns null.
        /// </summary>
        public LaunchPadTileInfo GetLaunchpadTileInfoByModuleKey(int moduleKey)
        {
            foreach (LaunchPadTileInfo item in this.List)
            {
                if (item.ModuleKey == moduleKey)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// This function adds a new launch pad tile info.
        /// </summary>
        public void AddLaunchPadTileInfo(LaunchPadTileInfo newLaunchPadTileInfo)
        {
            // Does not check for an existing entry with the same key, so use
            // SetLaunchPadTileInfoByModuleKey to keep one entry per module.
            this.List.Add(newLaunchPadTileInfo);
        }

        /// <summary>
        /// This function first checks to see if an exiting launch pad tile info matching the
        /// module key passed exists.  If it does, it sets its properties.  Otherwise,
        /// it creates a new instance and sets its properties.
        /// </summary>
        public void SetLaunchPadTileInfoByModuleKey(int moduleKey, bool paneCollapsed, bool tileCollapsed)
        {
            LaunchPadTileInfo tileInfo = this.GetLaunchpadTileInfoByModuleKey(moduleKey);

            if (null == tileInfo)
            {
                tileInfo = new LaunchPadTileInfo(moduleKey, paneCollapsed, tileCollapsed);
                this.AddLaunchPadTileInfo(tileInfo);
            }
            else
            {
                tileInfo.PaneCollapsed = paneCollapsed;
                tileInfo.TileCollapsed = tileCollapsed;
            }
        }
    }
}
