/*
 * Contract for a disposable session exposing connection, culture, user name and service address
 * values; the implementation here logs out when disposed.
 */
using System;

namespace LorbeLiaRestService.CoreServices.Helpers
{
    public interface IServiceSession : IDisposable
    {
        string VirtualFolderRoot { get; }

        string DocumentServicePath { get; }

        string ConnectionString { get; }

        string ConnectionID { get; }

        string Culture { get; }

        string Provider { get; }

        string DbType { get; }

        string LorbeLiaWebAddress { get; }

        string FullName { get; }
    }
}
