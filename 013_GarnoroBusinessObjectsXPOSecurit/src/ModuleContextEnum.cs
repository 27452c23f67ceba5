/*
 * Declares a flags enum of module contexts; several values share bits, so combined values can
 * overlap.
 */
using System;

namespace Garnoro.BusinessObjects.XPO.Security
{
    [Flags]
    public enum ModuleContextEnum
    {
        Capa = 0x79,
        CapaNonConformance = 0xD9,
        Document = 0x142,
        Occurrence = 0xFA2,
        OccurrenceIncident = 0x138E,
    }
}
