/*
 * Holds which business object a finding affects, together with a stage index and a finding index.
 * The three values are set once by the constructor and then only read through getters; the class
 * keeps no other state and does nothing with the values itself.
 */
using System;
using System.Xml.Serialization;
using Csla;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.CommonStructures;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  [Serializable ()]
  public class AffectedBusinessObjectFindingInfo 
  {
    #region members

    IBacchusGenericBusinessBase mAffectedBO;
    /// <summary>
    /// The -1 initializers are always overwritten by the only constructor, so a -1 read from a
    /// property was passed in by the caller.
    /// </summary>
    int mStageIndex = -1;
    int mFindingIndex = -1;
  
    #endregion

    #region constructors

    /// <summary>
    /// No checks are made: a null object or a negative or out-of-range index is stored and returned
    /// unchanged.
    /// </summary>
    public AffectedBusinessObjectFindingInfo (
      IBacchusGenericBusinessBase affectedBO,
      int stageIndex,
      int findingIndex)
    {
      mAffectedBO = affectedBO;
      mStageIndex = stageIndex;
      mFindingIndex = findingIndex;
    }

    #endregion

    #region properties

    public IBacchusGenericBusinessBase AffectedObject
    {
      get
      {
        return mAffectedBO;
      }
    }

    public int StageIndex
    {
      get
      {
        return mStageIndex;
      }
    }

    public int FindingIndex
    {
      get
      {
        return mFindingIndex;
      }
    }

    #endregion


  }
}
