using DevExpress.Data.Filtering;
using OblaVo.CommonInterfaces;

namespace OblaVo.Filters.Functions
{
    /// <summary>
    /// A custom criteria function that needs the current user; ConditionTranslator.IdentityProvider
    /// hands the provider to each registered one.
    /// </summary>
    public interface IBacchusIdentityCustomFunctionOperator : ICustomFunctionOperator
    {
        IBacchusIdentityProvider IdentityProvider { get; set; }
    }
}
