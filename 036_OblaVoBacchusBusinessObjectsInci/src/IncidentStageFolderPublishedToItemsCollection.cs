/*
 * Child collection of the people and groups an incident stage folder is published to. Its
 * overrides give the FolderPublishedToItemsCollection base class the stored procedure name, the
 * row-to-item mapping and a factory that builds a new person or group entry. Instances come from
 * an empty internal factory or from one that loads the entries for a given folder.
 */
using System;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.TypeFactory;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Administration;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    //< doc:Base/Business Base or Business Base Ex inheritance
    /// <summary>
    /// This is a generated <see cref="IncidentStageFolderPublishedToItemsCollection"/> business object.
    /// </summary>
    [Serializable()]
    public class IncidentStageFolderPublishedToItemsCollection : FolderPublishedToItemsCollection
    {

        #region Constructors


        private IncidentStageFolderPublishedToItemsCollection()
        {
            //< doc:Constructor/Private Constructor(s)/IncidentStageFolderPublishedToItemsCollection

            // prevent direct creation
            AllowSort = true;
            AllowFind = true;

            // MarkAsChild makes the collection a CSLA child that is saved through its folder
            // rather than on its own.
            MarkAsChild();
            RegisterToObjects();
            //>
        }
        #endregion

        #region Factory Methods


        //< doc:IncidentStageFolderPublishedToItemsCollection/Factory Methods
        internal static IncidentStageFolderPublishedToItemsCollection NewIncidentStageFolderPublishedToItemsCollection()
        {
            return new IncidentStageFolderPublishedToItemsCollection();
        }

        internal static IncidentStageFolderPublishedToItemsCollection GetIncidentStageFolderPublishedToItemsCollection(IncidentStageFolder parent)
        {
            IncidentStageFolderPublishedToItemsCollection folderRelatedObjectsCollection = new IncidentStageFolderPublishedToItemsCollection();
            // The folder is passed to the base Fetch, which reads rows with the procedure named in
            // FetchSprocName.
            folderRelatedObjectsCollection.Fetch(parent);
            return folderRelatedObjectsCollection;
        }
        //>
        #endregion

        //< doc:Methods/PopulateChildObject
        protected override OblaVo.Bacchus.BusinessObjects.Common.BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
        {
            // Each reader row becomes a published-to item through the item's reader factory.
            return IncidentStageFolderPublishedToItem.GetIncidentStageFolderPublishedToItem(reader);
        }
        //>

        //< doc:Methds/FetchSprocName
        protected override string FetchSprocName
        {
            // Name of the stored procedure the base Fetch runs to load this folder's entries.
            get { return "SelectIncidentStageFolderPublishedToItemsByIncidentStageFolderID"; }
        }
        //>

        protected override FolderPublishedToItem CreateNewPublishedToItem(int id, string name, bool isGroup)
        {
            // The new item gets its own fresh session ID, which is separate from the person or
            // group ID passed in.
            IncidentStageFolderPublishedToItem publishedToItem = IncidentStageFolderPublishedToItem.NewIncidentStageFolderPublishedToItem();

            // isGroup decides which pair of fields receives the ID and name. For example, a call
            // with id 5 and isGroup false sets PersonID to 5 and PersonName to the name, and
            // leaves the group fields untouched.
            if (!isGroup)
            {
                publishedToItem.PersonID = id;
                publishedToItem.PersonName = name;
            }
            else
            {
                publishedToItem.GroupID = id;
                publishedToItem.GroupName = name;
            }

            return publishedToItem;
        }
    }
}
