/*
 * Compares two audit states as byte arrays, element by element. Two nulls are equal and one null
 * is not; arrays of different lengths differ without a scan; non-array arguments fail the cast.
 */
namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
	public class ByteArrayComparer : IComparison
	{
		#region IComparison Members

		public bool AreEqual(object oldState, object newState)
		{
			byte[] oldBytes = (byte[])oldState;
			byte[] newBytes = (byte[])newState;

			if(oldBytes == null && newBytes == null)
				return true;
			if( !(oldBytes != null && newBytes != null))
				return false;
			if(oldBytes.Length != newBytes.Length)
				return false;

			for(int i=0;i<oldBytes.Length;++i)
			{
				if(oldBytes[i]!=newBytes[i])
					return false;
			}
			return true;
		}

		#endregion
	}
}
