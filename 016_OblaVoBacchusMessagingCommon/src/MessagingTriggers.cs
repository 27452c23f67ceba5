namespace OblaVo.Bacchus.Messaging.Common
{
	/// <summary>
	/// Standard triggers for the system that must be run to process messages.
	/// </summary>
	public class MessagingTriggers
	{
		#region Public Methods
		
		/// <summary>
		/// Determines if a server needs to be restarted due to changes in messaging
		/// settings.
		/// </summary>
		/// <param name="unitOfWork">Unit of work before its been saved.</param>
		/// <returns>True if changes to messaging have been made.</returns>
		public bool Process(object unitOfWork)
		{

			// Callers must pass a BacchusBusinessBaseUnitOfWork; any other object gives null here
			// and the next line throws.
			OblaVo.Bacchus.BusinessObjects.Common.BacchusBusinessBaseUnitOfWork uow = unitOfWork as OblaVo.Bacchus.BusinessObjects.Common.BacchusBusinessBaseUnitOfWork;

			object initialState = uow.InitialState();

			// Matched by simple type name; only a modified MessageSettingBO reaches the reflection
			// below.
			if (uow.ModifiedCount <= 0 || initialState == null || initialState.GetType().Name != "MessageSettingBO")
			{
				return false;
			}
		
			// The property must exist and hold a bool.
			return (bool) uow.InitialState().GetType().GetProperty("TriggerUpdate").GetValue(uow.InitialState(), null);
		}
		#endregion
	}
}
