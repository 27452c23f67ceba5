using System.Collections;

namespace OblaVo.CommonInterfaces
{
	/// <summary>
	/// Creates the reference lists a reference list cache holds, by list type name.
	/// </summary>
	public interface IReferenceListFactory
	{
		IList NewReferenceList(string listTypeName);
	}
}
