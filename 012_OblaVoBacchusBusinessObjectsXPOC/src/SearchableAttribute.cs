/*
 * Property attribute with a read-only IsSearchable flag. The flag is true when the attribute is
 * applied without arguments and otherwise takes the constructor's value.
 */
namespace OblaVo.Bacchus.BusinessObjects.XPO.Common
{
	using System;

    [AttributeUsage(AttributeTargets.Property)]
    public class SearchableAttribute : Attribute
    {
        public bool IsSearchable { get; private set; }

        public SearchableAttribute()
        {
            IsSearchable = true;
        }

        public SearchableAttribute(bool isSearchable)
        {
            IsSearchable = isSearchable;
        }
    }
}
