using System.Collections;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
	/// <summary>
	/// The rows of a matrix as a grid binds them: one BindableMatrixRow per y-value, held in
	/// DataSourceList. The items are untyped, so a grid reads each row's columns from the row.
	/// </summary>
	public class BindableMatrixRowCollection : CollectionBase
	{
		public IList DataSourceList
		{
			get { return InnerList; }
		}
	}
}
