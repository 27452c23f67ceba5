/*
 * Declares a callback delegate that receives a single result object.
 */
namespace Velnozo.Threading
{
	public delegate void CallBackMethod(object result);
}
