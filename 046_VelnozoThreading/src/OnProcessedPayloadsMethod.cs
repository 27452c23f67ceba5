/*
 * Declares a parameterless notification delegate with no return value.
 */
namespace Velnozo.Threading
{
	public delegate void OnProcessedPayloadsMethod();
}
