/*
 * Contract for an application entry point exposing one start operation.
 */
namespace Velnozo.DatabaseMigrator.Core
{
    public interface IAppController
    {
        void Start();
    }
}
