/*
 * Flags that can be combined per field; for example, Wizard | Search gives 3.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata
{
    [Flags]
    public enum FieldAttribute
    {
        None = 0,
        Wizard = 1,
        Search = 2,
        Filter = 4
    }
}
