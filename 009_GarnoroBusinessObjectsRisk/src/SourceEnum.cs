/*
 * Kinds of linkable API object, with explicit values; RiskApiLink maps each one to a details path.
 */
using System;

namespace Garnoro.BusinessObjects.Risk
{
    [Serializable()]
    public enum SourceEnum
    {   
        HazardRegister = 1,
        Risk = 2,
        AssetRegister = 3,
        RiskControl = 4,
        Threat = 5,
        Consequence = 6
    }
}
