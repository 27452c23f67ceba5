/*
 * Child list of the related objects in an incident folder, either created empty or filled by the
 * base Fetch given the owning folder. That fetch uses the stored procedure named here and builds
 * one IncidentFolderIncident per row. CreateNewRelatedObject supplies the entry type when the base
 * class adds an object by ID.
 */
using System;

using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Administration;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    [Serializable()]
    public class IncidentFolderIncidentsCollection : FolderRelatedObjectsCollection
    {
        #region Base Members

        private IncidentFolderIncidentsCollection()
        {
            // Sorting and find are enabled before the list is marked as a child and registered.
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
            RegisterToObjects();
        }

        #region Public

        #region Indexers

        public IncidentFolderIncident this[int index]
        {
            // An entry of another type comes back as null.
            get { return List[index] as IncidentFolderIncident; }
        }

        #endregion

        #region Methods

        public void Add(IncidentFolderIncident item)
        {
            AddItem(item);
        }

        #endregion

        #endregion

        #region Internal

        #region Static Methods

        internal static IncidentFolderIncidentsCollection NewIncidentFolderIncidentsCollection()
        {
            return new IncidentFolderIncidentsCollection();
        }

        internal static IncidentFolderIncidentsCollection GetIncidentFolderIncidentsCollection(IncidentFolder incidentFolder)
        {
            IncidentFolderIncidentsCollection localObj = new IncidentFolderIncidentsCollection();
            // The folder is passed so the base fetch can select its rows.
            localObj.Fetch(incidentFolder);
            return localObj;
        }

        #endregion

        #endregion

        #endregion

        #region DataPortal Methods

        #region Protected

        protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
        {
            return IncidentFolderIncident.GetIncidentFolderIncident(reader);
        }

        protected override FolderRelatedObject CreateNewRelatedObject(int ID)
        {
            // The new entry takes the related object's ID.
            return IncidentFolderIncident.NewIncidentFolderIncident(ID);
        }

        protected override string FetchSprocName
        {
            get
            {
                return "SelectIncidentFolderIncidentsByIncidentFolderIDOnIncidentFolderID";
            }
        }

        #endregion

        #endregion
    }
}
