/*
 * Error hook that takes the exception by ref, so a handler can substitute another exception.
 */
using System;
namespace Velnozo.Threading
{
	public delegate void OnErrorMethod(ref Exception e);
}
