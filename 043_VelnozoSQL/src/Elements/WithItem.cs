/*
 * Base for items that go in a WITH list; records IsVirtual and reports no QueryBuilder.
 */
namespace Velnozo.SQL.Elements
{
	public abstract class WithItem : Element
	{
		protected WithItem(bool isVirtual)
		{
			this.IsVirtual = isVirtual;
		}

		public bool IsVirtual { get; private set; }

		public override QueryBuilder QueryBuilder { get { return null; } }

		//---------------------------------------------
	}
}
