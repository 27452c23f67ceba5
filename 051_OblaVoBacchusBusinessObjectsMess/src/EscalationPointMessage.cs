/*
 * Holds the message setting attached to an escalation point and adds a Priority value to what
 * MessageSettingBase stores. Every instance is created as a child with ID -1. Rows are read in
 * text-based mode with Priority read before the base fields. Priority is appended to the base save
 * parameters for inserts and modifications.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Data;
using System.Data.SqlTypes;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Administration;

namespace OblaVo.Bacchus.BusinessObjects.Messaging
{
	/// <summary>
	/// Summary description for EscalationPointMessage.
	/// </summary>
	[Serializable()]
	public class EscalationPointMessage : MessageSettingBase
	{
		#region Fields & Properties 

        int mPriority;

        /// <summary>
        /// Assigning an equal value does nothing; a different value is stored and reported through
        /// MarkDirtyNotify.
        /// </summary>
        public int Priority
        {
            get { return mPriority; }
            set
            {
                if (mPriority != value)
                {
                    mPriority = value;
                    MarkDirtyNotify("Priority", mPriority);
                }
            }
        }

		#endregion

		#region Overrides

        /// <summary>
        /// Left empty, so refetching this object does nothing.
        /// </summary>
        protected override void ReFetch()
        {
        }

        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject == null)
                return null;

            return (parentServerObject as EscalationPoint).Message;
        }

        /// <summary>
        /// Only text-based reads are allowed, and the assertion fails otherwise. The column is read
        /// as a 16-bit integer and widened to int. Because it is assigned through the property, it
        /// also marks the object dirty when it differs from the current value.
        /// </summary>
        protected override void Fetch(SafeDataReader reader, bool textBased) 
        {
            Trace.Assert(textBased);

            Priority = reader.GetInt16("Priority");  
            base.Fetch(reader, textBased);
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Insert || updateType == BusinessBaseUpdateType.Modify)
            {             
                IDataParameter[] inheritedParam = base.GetParametersCollection(updateType);
                ArrayList arrayList = new ArrayList(inheritedParam);
                // Priority is added after all inherited parameters. For example, three base
                // parameters give a four-entry array with @Priority last.
                arrayList.Add(ConnectionFactory.GetParameter("@Priority", this.Priority));              
                return (IDataParameter[])arrayList.ToArray(typeof(IDataParameter));
            }
            return base.GetParametersCollection (updateType);
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Every instance starts with ID -1 and is marked as a child object.
        /// </summary>
        private EscalationPointMessage() : base(-1)
        {
            MarkAsChild();
        }

        public static EscalationPointMessage NewEscalationPointMessage()
		{
            return new EscalationPointMessage();
		}

        /// <summary>
        /// Loads the message through Session2 by ID; a result of another type becomes null.
        /// </summary>
        public static EscalationPointMessage GetEscalationPointMessage(int ID)
		{
            return Session2.Instance().GetObject(new DefaultCriteria(ID, 
                typeof (EscalationPointMessage))) as EscalationPointMessage;
		}

        internal static EscalationPointMessage GetEscalationPointMessage (SafeDataReader reader)
		{
           
            EscalationPointMessage emsg = new EscalationPointMessage();
            emsg.Fetch(reader,true);
            return emsg;
		}

        #endregion

    }
}
