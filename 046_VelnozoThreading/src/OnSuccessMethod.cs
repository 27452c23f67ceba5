/*
 * Success hook that ResponseProcessor calls with each non-exception result.
 */
namespace Velnozo.Threading
{
	public delegate void OnSuccessMethod(object o);
}
