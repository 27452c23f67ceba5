/*
 * Base class for message trigger results. It holds the message ID, connection info, optional base
 * data and a typed data list, and guards Data until PrepareData succeeds. Subclasses supply the
 * preparation step, the goto condition, the goto list type and GotoRegister. Deriving from
 * MarshalByRefObject lets it be passed by reference across application domains. Dispose disposes
 * the base data when it is IDisposable.
 */
using System;

using CSLA;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Filters.Conditions;
using OblaVo.CommonStructures;

using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Messaging.ServerInterface;

namespace OblaVo.Bacchus.Messaging.Common
{
	public abstract class MessageTriggerResultBase : MarshalByRefObject, IMessageTriggerResult, IDisposable
	{
		private object		mBaseData;
		private TypedList	mData;
		/// <summary>
		/// Set only from DoPrepareData's return value and cleared by DiscardData.
		/// </summary>
		private bool		mDataPrepared;
		protected	MessageID		mMessageID;
		private bool mDisposed;
        private ConnectionInfo mConnectionInfo;

		
		/// <summary>
		/// Chaining to the private constructor starts the object in the unprepared state.
		/// </summary>
		protected MessageTriggerResultBase(ConnectionInfo connectionInfo, MessageID messageID, TypedList data): this()
        {
            mMessageID = messageID;
			mData = data;
            mConnectionInfo = connectionInfo;
        }

		private MessageTriggerResultBase()
		{
			mDataPrepared = false;
		}

		protected void SetBaseData(object	baseData)
		{
			this.mBaseData = baseData;
		}
		
		protected void SetData(TypedList	data)
		{
			this.mData = data;
		}

		protected void SetMessageID(MessageID messageID)
		{
			this.mMessageID = messageID;
		}

        protected ConnectionInfo ConnectionInfo
        {
            get { return mConnectionInfo; }
        }

		public bool	DataPrepared 	{ get { return mDataPrepared; } }
		
		/// <summary>
		/// If DoPrepareData returns false, Data keeps throwing. PrepareData may be called again to
		/// retry.
		/// </summary>
		public void PrepareData()
		{
			mDataPrepared = DoPrepareData();
		}

		public object BaseData	{ get { return mBaseData;}}
	
		public TypedList Data
		{
			get
			{
				if(DataPrepared)
					return mData;
				else
					throw new MessageException("Data has not been prepared. Call PrepareData() first.");
			}
		}

		/// <summary>
		/// Drops the prepared data; Data throws again until the next PrepareData.
		/// </summary>
		public void DiscardData()
		{
			mData = null;
			mDataPrepared = false;
		}

		public MessageID		ID				{ get { return mMessageID; } }
		
		/// <summary>
		/// Recomputed by the subclass on every access.
		/// </summary>
		public Condition		GotoCondition	{ get {return DoGetGotoCondition();} }
		
		public Type				GotoListType	{ get {return DoGetGotoListType();} }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Base data is disposed only on an explicit Dispose, not from the finalizer. After the
        /// first call, later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.mDisposed)
            {                
                if(disposing && mBaseData is IDisposable)
                    ((IDisposable)mBaseData).Dispose();
            }
            mDisposed = true;
        }
    
        ~MessageTriggerResultBase()
        {
            this.Dispose(false);
        }

        public abstract int GotoRegister { get; set; }

        #region Template methods

        protected abstract bool DoPrepareData();

        protected abstract Condition DoGetGotoCondition();

        protected abstract Type DoGetGotoListType();

        #endregion
    }
}
