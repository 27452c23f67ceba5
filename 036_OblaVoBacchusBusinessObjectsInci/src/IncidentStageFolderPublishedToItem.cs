using System;
using CSLA;
using CSLA.Core;
using CSLA.Data;
using OblaVo.CSLAUtils.TypeFactory;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Security;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    //< doc:Base/Business Base or Business Base Ex inheritance
    /// <summary>
    /// This is a generated <see cref="IncidentStageFolderPublishedToItem"/> business object.
    /// </summary>
    /// <remarks>
    /// This class is an immediate child of <see cref="FolderPublishedToItem"/>.<br/>
    /// </remarks>
    [Serializable()]
    public class IncidentStageFolderPublishedToItem : FolderPublishedToItem
    {
        #region Constructors

        private IncidentStageFolderPublishedToItem()
        {
            //< doc:ClassLibNTemplate/ChildObjectConstructor
            // require use of factory methods
            MarkAsChild();
            //>
        }

        private IncidentStageFolderPublishedToItem(int ID)
            : this()
        {
            SetID(ID);
        }


        #endregion

        #region Factory Methods


        //< doc:ClassLibNTemplate/NewChild
        internal static IncidentStageFolderPublishedToItem NewIncidentStageFolderPublishedToItem()
        {
            // Each new sharing entry gets a fresh session ID. The person or group is set
            // afterwards by the collection.
            return new IncidentStageFolderPublishedToItem(Session2.NewID);
        }
        //>

        //< doc:ClassLibNTemplate/GetChild
        internal static IncidentStageFolderPublishedToItem GetIncidentStageFolderPublishedToItem(SafeDataReader reader)
        {
            IncidentStageFolderPublishedToItem result = new IncidentStageFolderPublishedToItem();
            // Fills the entry from the reader's current row. The caller keeps ownership of the
            // reader.
            result.Fetch(reader);

            return result;
        }

        #endregion
        //>
    }
}
