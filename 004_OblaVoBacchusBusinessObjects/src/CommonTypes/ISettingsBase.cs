using System.Collections;

namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
    /// <summary>
    /// Interface for settings object containing common properties for metriq based modules
    /// </summary>
    public  interface ISettingsBase
    {
        /// <summary>
        /// Look ahead time for soon to be due metrics
        /// </summary>
        int MetricLookAhead { get; set; }

        /// <summary>
        /// Folders that are being searched by the user - read only
        /// </summary>
        ArrayList SearchFoldersIDList { get;}

        /// <summary>
        /// My folders - the folders the user considers important
        /// This is an editable list
        /// </summary>
        ArrayList MyFoldersIDList { get; set;}
    }
}
