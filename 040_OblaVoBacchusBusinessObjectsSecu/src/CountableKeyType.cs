using System;
using System.Security.Permissions;

namespace OblaVo.Bacchus.BusinessObjects.Security
{
	[Serializable]
	public enum CountableKeyType {
		/// <summary>
		/// Values follow declaration order starting at zero. Reordering the members changes the
		/// stored numbers and the serialized data.
		/// </summary>
		WorkGroupUsers,//There is a limit as to how many concurrent workgroup users can log into a server
		Viewers, //There is a limit as to how many concurrent viewers can log into a server
		EnterpriseViewers, //There is a limit as to how many concurrent enterprise viewers logged in on a server
		MaxDBCount, //How many databases the client is allowed to use (Naturalised as supplied by a different licence key.)
        Administrator, //Only one of these at a time per database
		Users,
		ConcurrentUsers,
		User,
		Unrestricted,
		Secondary,
		SystemConcurrentUsers,
		SystemActiveRecords,
		FullClient
	}
}
