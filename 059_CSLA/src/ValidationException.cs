/*
 * An ApplicationException subtype for validation failures, with the usual constructors so it can
 * carry a message or an inner exception, or be deserialized.
 */
using System;
using System.Runtime.Serialization;

/// <summary>
/// Raised when a business object fails validation.
/// </summary>
[Serializable()]
public class ValidationException : ApplicationException
{
  public ValidationException()
  {
  }

  public ValidationException(string message) : base(message)
  {
  }

  public ValidationException(string message, Exception innerException) : base(message, innerException)
  {
  }

  protected ValidationException(SerializationInfo info, StreamingContext context) : base(info, context)
  {
  }
}
