/*
 * One condition of a message setting: its ID, name, priority and a root Conjunction filter. Fetch
 * fills it from a row whose Condition column holds the filter as serialized text. Cloning makes a
 * separate copy of the filter. RootCondition is never null, because every construction path and
 * Fetch assign a Conjunction.
 */
using System;
using System.Data;
using System.Xml.Serialization;
using CSLA.Data;
using OblaVo.CommonStructures;
using OblaVo.Filters.Conditions;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.Messaging.Common
{
	[Serializable]
	public class MessageSettingCondition: ICloneable, ISupportRootCondition
	{
		/// <summary>
		/// -1 until Fetch reads an ID; a condition that was copied keeps its source's ID.
		/// </summary>
		private int mID = -1;
		private string mName = string.Empty;
		private Conjunction mRootCondition;
		private int mPriority;
		[NonSerialized]
		private static XmlSerializer mConditionXmlSerializer;
		
		public MessageSettingCondition(MessageSettingCondition fromCondition)
		{
			if(fromCondition == null) throw new ArgumentNullException("fromCondition");
			mID = fromCondition.mID;
			mName = fromCondition.mName;
			mPriority = fromCondition.mPriority;
			// The root is cloned so that edits to the copy's filter leave the source untouched.
			mRootCondition = (Conjunction) fromCondition.mRootCondition.Clone();
		}

		public MessageSettingCondition()
		{
			mRootCondition = new Conjunction();
		}
		
		/// <summary>
		/// The serializer is taken from Condition.XmlSerializer on first access and reused after
		/// that.
		/// </summary>
		private static XmlSerializer ConditionXmlSerializer
		{
			get
			{
				if(MessageSettingCondition.mConditionXmlSerializer == null)
					MessageSettingCondition.mConditionXmlSerializer = Condition.XmlSerializer;
				return MessageSettingCondition.mConditionXmlSerializer;
			}
		}

		public void Fetch(SafeDataReader reader)
		{
			if(reader == null) throw new ArgumentNullException("reader");
			this.mID = reader.GetInt32("ID");
			this.mName = reader.GetString("Name");
			// Priority is stored as a 16-bit column and widened to int.
			this.mPriority = reader.GetInt16("Priority");
			Condition tempRootCondition = ConditionUtils.DeserializeCondition(reader.GetString("Condition"),
																		ConditionXmlSerializer);
			// A null deserialization result becomes an empty Conjunction. A result that is not a
			// Conjunction makes the cast throw.
			this.mRootCondition = tempRootCondition != null ? (Conjunction) tempRootCondition
															: new Conjunction();
		}

		public object Clone()
		{
			return new MessageSettingCondition(this);
		}
		
		public int ID
		{
			get {return mID;}
		}
		
		public string Name {
			get { return this.mName; }
			set { this.mName = value; }
		}

		public Conjunction RootCondition	
		{
			get {return this.mRootCondition;}
		}
		
		public int	Priority	{
			set	{mPriority = value;}
			get	{return this.mPriority;}
		}


	}
}
