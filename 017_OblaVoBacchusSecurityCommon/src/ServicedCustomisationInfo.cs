/*
 * Serializable value holding label, reporting and customisation settings for one item; as a struct
 * it is copied on assignment, and unset fields default to false or null.
 */
namespace OblaVo.Bacchus.Security.Common
{
    using System;

    [Serializable()]
    public struct ServicedCustomisationInfo
    {
        public string Label;
        public bool IsReportable;
        public bool IsDefaultReportable;
        public bool IsCustomisable;
        public bool IsCollection;
        public bool CanQuickAdd;
        public string DefaultSearchFields;
    }
}
