using DevExpress.Data.Filtering;
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Xpo.Common
{
    /// <summary>
    /// interface qui défini les fonctionnalités de sécurité sur les select de données
    /// </summary>
    public interface ISecureSelectData
    {
        /// <summary>
        /// sécuirise les select data des query
        /// </summary>
        /// <param name="dictionary"></param>
        /// <param name="query"></param>
        /// <returns></returns>
        object[][] SecureSelectData(XPDictionaryStub dictionary, ObjectStubsQuery query,
          CriteriaOperatorCollection properties, CriteriaOperatorCollection groupProperties, CriteriaOperator groupCriteria);
    }
}
