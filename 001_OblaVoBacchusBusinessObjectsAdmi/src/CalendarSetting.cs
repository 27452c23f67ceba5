/*
 * Picks either a standard calendar year or a 13-period year; Description attributes give the
 * display text.
 */
namespace OblaVo.Bacchus.BusinessObjects.Administration
{
    public enum CalendarSetting
    {
        [System.ComponentModel.Description("Standard Year")]
        StandardYear = 0,

        [System.ComponentModel.Description("13 Period Year")]
        PeriodYear = 1,
    }
}
