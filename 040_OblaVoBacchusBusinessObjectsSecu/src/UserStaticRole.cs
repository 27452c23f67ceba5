using System;

namespace OblaVo.Bacchus.BusinessObjects.Security
{
	[Serializable]
	public class UserStaticRole:IComparable
	{
		//The Id of the role
		private int mRoleID;
		//The priority attached to the role 0-9 lowest - highest
		private int mPriority;


		public UserStaticRole(){
			
		}

		/// <summary>
		///  The Id of the role
		/// </summary>
		public int RoleID {
			set {this.mRoleID = value;}
			get {return this.mRoleID;}
		}
		/// <summary>
		///  The priority attached to the role 0-9 lowest - highest
		/// </summary>
		public int Priority {
			set {this.mPriority = value;}
			get {return this.mPriority;}
		}

		/// <summary>
		/// Higher priorities sort first. Equal priorities return 1 both ways, so the order among
		/// ties is not stable.
		/// </summary>
		public int CompareTo(object obj)
		{
			if(obj is UserStaticRole){
				UserStaticRole compareTo = (UserStaticRole)obj;
				if (compareTo.Priority < this.Priority) {
					return -1;
				}
				else {
					return 1;}
			}
			else {
				throw new ArgumentException("Object is not of type UserStaticRole");
			}
		}

		
	}
}
