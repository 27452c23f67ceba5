/*
 * Contracts for a trigger result that exposes base data, a TypedList of Data with prepare and
 * discard methods and a DataPrepared flag, plus a goto condition, a goto list type and a settable
 * goto register. IMessageTriggerResult2 adds recipient source objects for old, new and
 * trigger-context state.
 */
using System;
using OblaVo.CommonStructures;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.Messaging.Resources;

namespace OblaVo.Bacchus.Messaging.Common
{
	public interface IMessageTriggerResult
	{
		void PrepareData();

		bool DataPrepared
		{
			get;
		}

		object BaseData
		{
			get;
		}

		TypedList Data
		{
			get;
		}

		Condition GotoCondition
		{
			get;
		}

		Type GotoListType
		{
			get;
		}

		MessageID ID
		{
			get;
		}

		void DiscardData();

		int GotoRegister
		{
			get;
			set;
		}
	}

	public interface IMessageTriggerResult2: IMessageTriggerResult
	{
		object RecipientSourceOld
		{
			get;
		}

		object RecipientSourceNew
		{
			get;
		}

		object RecipientSourceTriggerContext
		{
			get;
		}
	}


}
