/*
 * Signature RequestProcessor invokes asynchronously: takes parameter types and arguments, returns
 * a result object.
 */
using System;

namespace Velnozo.Threading
{
	public delegate object WorkMethod(Type[] typesOfTargetMethod, object[] dataToPassIn);

}
