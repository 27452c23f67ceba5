/*
 * Child collection of the links between an incident stage folder and its incident stages. The
 * overrides give the FolderRelatedObjectsCollection base class the stored procedure name, the
 * row-to-link mapping and the factory for new links. Instances come only from the two internal
 * factories: an empty one for a new folder, or one filled from the database for a given folder.
 */
using System;
using CSLA;
using OblaVo.CSLAUtils.TypeFactory;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    //< doc:Base/Business Base or Business Base Ex inheritance
    /// <summary>
    /// This is a generated <see cref="IncidentStageFolderIncidentStagesCollection"/> business object.
    /// </summary>
    [Serializable()]
    public class IncidentStageFolderIncidentStagesCollection : FolderRelatedObjectsCollection
    {

        #region Constructors


        private IncidentStageFolderIncidentStagesCollection()
        {
            //< doc:Constructor/Private Constructor(s)/IncidentStageFolderIncidentStagesCollection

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

        #region Collection Methods

        public void Add(IncidentStageFolderIncidentStage item)
        {
            // Adds through the base AddItem, so any checks the base applies there also cover these
            // links.
            AddItem(item);
        }
        #endregion

        #region Factory Methods


        //< doc:IncidentStageFolderIncidentStagesCollection/Factory Methods
        internal static IncidentStageFolderIncidentStagesCollection NewIncidentStageFolderIncidentStagesCollection()
        {
            return new IncidentStageFolderIncidentStagesCollection();
        }

        internal static IncidentStageFolderIncidentStagesCollection GetIncidentStageFolderIncidentStagesCollection(IncidentStageFolder incidentFolder)
        {
            IncidentStageFolderIncidentStagesCollection folderRelatedObjectsCollection = new IncidentStageFolderIncidentStagesCollection();
            // The folder is passed to the base Fetch, which reads rows with the procedure named in
            // FetchSprocName.
            folderRelatedObjectsCollection.Fetch(incidentFolder);
            return folderRelatedObjectsCollection;
        }
        //>
        #endregion

        protected override OblaVo.Bacchus.BusinessObjects.Common.BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
        {
            // Each reader row becomes a link object through the link class's reader factory.
            return IncidentStageFolderIncidentStage.GetIncidentStageFolderIncidentStage(reader);
        }

        protected override FolderRelatedObject CreateNewRelatedObject(int ID)
        {
            // A new link takes the given ID, which is passed straight to SetID.
            return IncidentStageFolderIncidentStage.NewIncidentStageFolderIncidentStage(ID);
        }

        protected override string FetchSprocName
        {
            // Name of the stored procedure the base Fetch runs to load this folder's links.
            get { return "SelectIncidentStageFolderIncidentStagesByIncidentStageFolderID"; }
        }
    }
}
