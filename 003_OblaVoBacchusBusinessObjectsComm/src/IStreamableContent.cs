/*
 * Content read out in portions of a requested size, with a total size and a modified date.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface IStreamableContent
	{
		int StreamSize { get; }
		DateTime ModifiedDate { get; }

		byte[] GetNextPortion( int portionSize );
	}
}
