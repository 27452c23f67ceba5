/*
 * Property attribute whose SortableField is set by a named argument and stays null when unset.
 */
namespace OblaVo.Bacchus.BusinessObjects.XPO.Common
{
	using System;

    [AttributeUsage(AttributeTargets.Property)]
    public class GridColumnAttribute : Attribute
    {
        public string SortableField { get; set; }
    }
}
