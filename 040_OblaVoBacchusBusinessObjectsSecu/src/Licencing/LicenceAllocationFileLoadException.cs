using System;
using System.Runtime.Serialization;

namespace OblaVo.Bacchus.BusinessObjects.Security.Licencing
{
	/// <summary>
	/// Thrown when there is a problem loading a licence file
	/// </summary>
	[Serializable]
	public class LicenceAllocationFileLoadException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LicenceAllocationFileLoadException"/> class.
		/// </summary>
		public LicenceAllocationFileLoadException()	{}
		/// <summary>
		///  Initializes a new instance of the <see cref="LicenceAllocationFileLoadException"/> class.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		public LicenceAllocationFileLoadException(string message) : base(message) {}
		/// <summary>
		///  Initializes a new instance of the <see cref="LicenceAllocationFileLoadException"/> class.
		/// </summary>
		/// <param name="message">The error message that explains the reason for the exception.</param>
		/// <param name="inner"> Inner Exception</param>
		public LicenceAllocationFileLoadException(string message, Exception inner) : base(message,inner) {}
		/// <summary>
		///  Initializes a new instance of the <see cref="LicenceAllocationFileLoadException"/> class.
		/// </summary>
		/// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
		protected LicenceAllocationFileLoadException(SerializationInfo info, StreamingContext context) : base(info, context) {}
		/// <summary>
		/// Gets a value indicating whether [file not found].
		/// </summary>
		/// <value><c>true</c> if [file not found]; otherwise, <c>false</c>.</value>
		public bool FileNotFound { get; set; }
	}
}
