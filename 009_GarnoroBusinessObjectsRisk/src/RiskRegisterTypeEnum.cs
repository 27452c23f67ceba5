/*
 * Register kinds whose names RiskRequest writes unchanged into the registerType query value.
 */
namespace Garnoro.BusinessObjects.Risk
{
    public enum RiskRegisterTypeEnum
    {
        Asset,
        Hazard
    }
}
