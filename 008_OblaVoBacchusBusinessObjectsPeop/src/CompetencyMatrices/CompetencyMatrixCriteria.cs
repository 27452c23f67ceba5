/*
 * Generic base for competency matrix criteria. Each subclass passes typeof(T), a
 * MatrixCollectionBase type, to CriteriaBase through the protected constructor.
 */
using System;
using CSLA;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices
{
    [Serializable()]
    public abstract class CompetencyMatrixCriteria<T> : CriteriaBase where T : MatrixCollectionBase
    {
        protected CompetencyMatrixCriteria()
            : base(typeof(T))
        {
        }
        
    }

}
