using System;
using System.Collections;

namespace OblaVo.Bacchus.Messaging.Common
{	
	public class MessageTriggerTypeFactory : IMessageTriggerTypeFactory
	{
		
		private Hashtable mTriggerTypes = new Hashtable();

		/// <summary>
		/// Default constructor.
		/// </summary>
		public MessageTriggerTypeFactory()
		{
		}

		/// <summary>
		/// Registers a IMessageTrigger type with the factory.
		/// </summary>
		/// <param name="name">Arbitrary name under which to register the type.</param>
		/// <param name="triggerType">The IMessageTrigger Type.</param>
		public void Register(string name, Type triggerType)
		{
			// An empty name is rejected with the same ArgumentNullException as a null name.
			if (name == null || name == string.Empty)
			{
				throw new ArgumentNullException("name");
			}

			if (triggerType == null)
			{
				throw new ArgumentNullException("triggerType");
			}

			// The interface is matched by its simple name.
			if (triggerType.GetInterface("IMessageTrigger") == null)
			{				
				throw new ArgumentException("triggerType must implement IMessageTrigger");
			}

			// Registering an existing name replaces the earlier type.
			mTriggerTypes[name] = triggerType;
		}

		/// <summary>
		/// Removes a registered IMessageTrigger from the factory.
		/// </summary>
		/// <param name="name">The name under which the IMessageTrigger is stored.</param>
		public void UnRegister(string name)
		{
			if (name == null || name == string.Empty)
			{
				throw new ArgumentNullException("name");
			}

			// Unknown names are ignored.
			mTriggerTypes.Remove(name);
		}

		/// <summary>
		/// Gets a registered IMessageTrigger type.
		/// </summary>
		/// <param name="name">The name under which the IMessageTrigger was registered.</param>
		/// <returns></returns>
		public Type Get(string name)
		{			
			if (name == null || name == string.Empty)
			{
				throw new ArgumentNullException("name");
			}

			// Null when the name is not registered.
			return mTriggerTypes[name] as Type;
		}
	}
}
