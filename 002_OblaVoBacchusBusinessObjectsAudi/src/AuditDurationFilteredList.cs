using CSLA;
using System.ComponentModel;




using OblaVo.Bacchus.BusinessObjects.Common;




namespace OblaVo.Bacchus.BusinessObjects.Audits
{
public class AuditDurationFilteredList : FilterableCollectionBase, ITypedList
{
    public AuditDurationFilteredList(DurationUnitLookupList durationUnits) : base(durationUnits)
	{
		this.SetupFilters();
	}


	private void SetupFilters()
	{

		// Shows only duration units whose ID falls in the inclusive range 1 to 2.
		this.Filters.Add(new LongInRangeComparer("ID", 1L, 2L));			
        
	}


























	/// <summary>
	/// Describes the columns for data binding using RODurationUnit properties, whatever the list
	/// accessors are.
	/// </summary>
	public System.ComponentModel.PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
	{
		// we need to get the properties of the items in our list
		PropertyDescriptorCollection propCollection;
		propCollection = TypeDescriptor.GetProperties(typeof(RODurationUnit));
		return propCollection;
	}
	
	
	public string GetListName(PropertyDescriptor[] listAccessors)
	{
		// get the name of our list
		return string.Empty;
	}


}
}
