using System;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    /// <summary>
    /// Defines the possible signature types available to a person
    /// </summary>
    [Flags]
    public enum PersonSignatureTypes
    {
        /// <summary>
        /// The signature of a person who has completed an event
        /// </summary>
        PersonCompletedEventAddedSignature = 1,

        /// <summary>
        /// The signature of a person whose completion has been recinded
        /// </summary>
        PersonRequirementCompletedEventRemovedSignature = 2,

        /// <summary>
        /// The signature of a person who has completed a requirement
        /// </summary>
        PersonRequirementCompletedSignature = 4,

        /// <summary>
        /// The signature of a person whose competency status has been changed
        /// </summary>
        PersonCompetencyStatusChangedSignature = 8,
    }
}
