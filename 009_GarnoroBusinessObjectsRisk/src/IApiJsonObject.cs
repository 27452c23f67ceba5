/*
 * Common identity, title and description that every API result type exposes.
 */
using System;

namespace Garnoro.BusinessObjects.Risk
{
    public interface IApiJsonObject
    {
        Int32 ID { get; }

        String Title { get; }

        String Description { get; }
    }
}
