/*
 * Builds a lookup list of resource-labelled true and false entries, placed after the placeholder
 * entry (ID -1) that LookupItemList adds itself.
 */
namespace OblaVo.Bacchus.CommonTypes
{
	public class BooleanLogicList
	{
		public static LookupItemList GetBooleanLogicList()
		{
			LookupItemList booleanList = new LookupItemList(null);

			booleanList.AddNewAdditionalItem( new LookupItem(true, CommonStrings.GetResourceString("SBooleanTrueLabel")) );
			booleanList.AddNewAdditionalItem( new LookupItem(false, CommonStrings.GetResourceString("SBooleanFalseLabel")) );

			return booleanList;
		}
	}
}
