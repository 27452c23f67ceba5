/*
 * Enumerations for how an activity's period is measured: either a fixed duration in calendar
 * units, or usage counted by frequency or utilisation. Each enum keeps 0 as Undefined, its default
 * value.
 */
#pragma warning disable 1591

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
    public enum ActivityPeriodType
    {
        Undefined = 0,
        Fixed = 1,
        Usage = 2
    }

    public enum FixedDurationMeasure
    {
        Undefined = 0,
        Hours = 1,
        Days = 2,
        Weeks = 3,
        Months = 4,
        Years = 5
    }

    public enum FrequencyOfUseMeasure
    {
        Undefined = 0,
        PerDay = 1,
        PerHour = 2
    }

    public enum UtilisationMeasure
    {
        Undefined = 0,
        Hours = 1,
        Uses = 2
    }
}


#pragma warning restore 1591
