namespace OblaVo.Bacchus.Core.Components
{
	using System;

	/// <summary>
	/// Represents an Exception when a template has been deleted.
	/// </summary>
	[Serializable]
	public class TemplateDeletedException : Exception
	{
		/// <summary>
		/// Constructor
		/// </summary>
        public TemplateDeletedException() { }

		/// <summary>
		/// Constructor
		/// </summary>
        public TemplateDeletedException(string message) : base(message) { }

		/// <summary>
		/// Constructor
		/// </summary>
        public TemplateDeletedException(string message, Exception inner) : base(message, inner) { }

		/// <summary>
		/// Constructor
		/// </summary>
        protected TemplateDeletedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
	}
}
