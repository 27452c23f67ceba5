using System;

using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
    /// <summary>
    /// Summary of a collection of securable field objects
    /// </summary>
    /// <version>$Revision$</version>
    [Serializable]
    public class ROSecurableFieldList
    {
        #region Constructors

        /// <summary>
        /// Holds no items and does not derive from the collection base, despite its summary.
        /// </summary>
        public ROSecurableFieldList() 
        {
        }

        #endregion // Contructors
    }
}
