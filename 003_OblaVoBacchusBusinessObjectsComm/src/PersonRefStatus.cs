/*
 * Reference states for a person. IsReferenced is an alias with the same value as HasRefs, 1.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public enum PersonRefStatus{NoRefs=0,HasRefs=1,HasRefsAndActions=2,IsReferenced=HasRefs}
}
