/*
 * Declares an abstract root list of NumberSequence objects that derives from
 * BacchusRootCollectionBase and leaves adding to derived lists.
 */
using System;
using Csla;

using CSLA = Csla;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Security;


namespace OblaVo.Bacchus.BusinessObjects.Administration
{
    /// <summary>
    /// Abstract root list of number sequences.
    /// </summary>
    [Serializable]
    public abstract class NumberSequencesList : BacchusRootCollectionBase
    {
        /// <summary>
        /// Abstract, so each concrete list defines how a NumberSequence is stored.
        /// </summary>
        public abstract void Add(NumberSequence numberSequence);

        /// <summary>
        /// Constructor
        /// </summary>
        protected NumberSequencesList() : base() { }
    }
}
