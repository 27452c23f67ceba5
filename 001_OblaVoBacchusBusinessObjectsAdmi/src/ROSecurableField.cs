using System;

using CSLA;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{

    /// <summary>
    /// Defines a specifiable field in the database
    /// </summary>
    /// <version>$Revision$</version>
    [Serializable]
    public class ROSecurableField
    {
        #region Constructors

        /// <summary>
        /// Holds no data; it only provides an empty public type.
        /// </summary>
        public ROSecurableField() 
        {
        }

        #endregion // Constructors
    }
}
