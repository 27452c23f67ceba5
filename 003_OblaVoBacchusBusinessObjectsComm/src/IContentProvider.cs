/*
 * Upload source: prepares streamable content per file name, starts and completes uploads, reports
 * progress and deletes files.
 */
using CSLA;
using System.Runtime.Remoting.Messaging;


namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface IContentProvider
	{
		void UploadComplete();

		/// <summary>
		/// With OneWay, a remoting caller does not wait for this call and gets no result or
		/// exception back.
		/// </summary>
		[OneWay]
		void OneWayProgress( int percent, string currentTask );
		IStreamableContent PrepareContent( string fileName );

		void StartUpload();

		void DeleteFile( string path );
	}

}
