// Stands in for CSLA .NET's Csla.NotUndoableAttribute, written from the calls this product makes.
using System;

namespace Csla
{
    /// <summary>
    /// Marks a field that BeginEdit/CancelEdit leave as it is.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class NotUndoableAttribute : Attribute
    {
    }
}
