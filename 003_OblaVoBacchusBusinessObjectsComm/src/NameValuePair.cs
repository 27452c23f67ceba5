/*
 * Builds a fixed lookup list that pairs each of the three Response values with a display name, for
 * binding; NoDecision pairs with an empty name. NameValuePair holds one value and its label, and
 * neither can change after construction.
 */
using System.Collections;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public class ResponseLookupList
	{
		private ResponseLookupList()
		{
		}
		
		public static ArrayList GetResponseLookupList()
		{
			ArrayList list = new ArrayList();
			list.Add(new NameValuePair(Response.NoDecision, string.Empty));
			list.Add(new NameValuePair(Response.Accepted, "Accept"));
			list.Add(new NameValuePair(Response.Rejected, "Reject"));
			return list;
		}
	}

	public class NameValuePair
	{
		private object mValue;
		private string mName;

		public NameValuePair(object value, string name)
		{
			this.mValue = value;
			this.mName = name;
		}

		public object Value
		{
			get
			{
				return mValue;
			}
		}

		public string Name
		{
			get
			{
				return mName;
			}
		}
	}
}
