using System;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	/// <summary>
	/// Base of the number sequences, the numbering schemes that items derived from
	/// <see cref="NumberSequenceAssignedItem"/> are assigned to; <see cref="NumberSequencesList"/> holds them.
	/// </summary>
	[Serializable]
	public abstract class NumberSequence : BacchusBusinessBase
	{
		protected NumberSequence() : base() { }
	}
}
