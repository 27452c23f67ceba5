/*
 * Serializable holder for one checklist form column's name, display position and width.
 */
using System;

namespace OblaVo.Bacchus.Audits
{
    [Serializable]
    public class ChecklistFormColumnSetting
    {
        public string ColumnName { get; set; }
        public int VisibleIndex { get; set; }
        public int Width { get; set; }
    }
}
