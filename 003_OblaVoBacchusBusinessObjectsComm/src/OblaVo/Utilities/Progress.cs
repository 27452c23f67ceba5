/*
 * Tracks a progress meter's maximum, position, message and cancel flag, and raises an event when
 * the meter is initialised or updated. The events are raised through ThreadUtils.ProcessDelegate,
 * which calls each handler in turn.
 */
using System;
using System.Data.SqlClient;
using System.Runtime;
using OblaVo.Utilities.ThreadUtils;
namespace OblaVo.Utilities
{
	/// <summary>
	/// This provides default implementation of a progress meter
	/// </summary>
	[Serializable]
	public class Progress : MarshalByRefObject, IProgress
	{
		private String mProgressMessage;
		private int mPosition;
		private bool mCancelled;
		private int mProgressMax;

		public int ProgressMax
		{
			get{return mProgressMax;}
			set{this.mProgressMax = value;}
		}

		public String ProgressMessage
		{
			get{return mProgressMessage;}
			set{this.mProgressMessage = value;}
		}

		public int Position
		{
			get{return mPosition;}
			set{this.mPosition = value;}
		}

		public bool Cancelled
		{
			get{return mCancelled;}
			set{mCancelled = value;}
		}

		#region IProgress Members

		public void InitializeProgress(int progressMax)
		{
			mProgressMax = progressMax;
			// A null sync control means handlers whose target is not an ISynchronizeInvoke run on
			// the calling thread.
			if(OnInitializeProgress != null)
				ThreadUtils.ThreadUtils.ProcessDelegate(OnInitializeProgress, null, this, new EventArgs());
		}

		/// <summary>
		/// Cancelled is read after the handlers have been invoked, so a handler that sets Cancelled
		/// during this call is reflected in the return value.
		/// </summary>
		public bool UpdateProgress(string progressMessage, int newPosition)
		{
			mProgressMessage = progressMessage;
			this.Position = newPosition;
			if(OnUpdateProgress != null)
				ThreadUtils.ThreadUtils.ProcessDelegate(OnUpdateProgress, null, this, new EventArgs());

			return this.Cancelled;
		}

		public event System.EventHandler OnUpdateProgress;
		public event System.EventHandler OnInitializeProgress;
#endregion

	}
}
