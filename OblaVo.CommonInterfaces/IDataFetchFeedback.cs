using System;
using System.Collections;

namespace OblaVo.CommonInterfaces
{
	/// <summary>
	/// Receives a list fetch page by page: the fetch reads PageSize rows at a time, hands each page
	/// to NextPage (which may set cancelled to stop it) and the session calls Complete at the end.
	/// </summary>
	public interface IDataFetchFeedback
	{
		int PageSize { get; }

		void NextPage(IList list, int progressValue, ref bool cancelled);

		void Complete(object result, bool cancelled, Exception error);
	}
}
