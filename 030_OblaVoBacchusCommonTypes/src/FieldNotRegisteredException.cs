/*
 * Serializable ApplicationException subtype with the three usual constructors and no added state,
 * so callers can catch this failure by its type.
 */
using System;

namespace OblaVo.Bacchus.CommonTypes
{
	[Serializable]
	public class FieldNotRegisteredException : ApplicationException
	{
		public FieldNotRegisteredException()
		{
		}

		public FieldNotRegisteredException(string message) : base(message)
		{
		}

		public FieldNotRegisteredException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
