/*
 * Maps three kinds of note business object onto the single `Note` contract and copies edited text
 * back onto an `OccurrenceNote`. C# picks the overload by the compile-time type of the argument.
 * Only the `OccurrenceNote` overload converts the creation date through `NullDateHelper`; the
 * other two assign it directly.
 */
using System.Linq;
using IxteLin.Contracts.Data;
using OblaVo.Bacchus.BusinessObjects.Occurrences;
using IxteLin.Core.Utils;

namespace IxteLin.Core.EntityTranslators
{
    class NoteTranslator
    {
        // Different overrides are needed, for the different flavours of Note.
        internal static Note ObjectToContract(OblaVo.Bacchus.BusinessObjects.Occurrences.OccurrenceNote from)
        {
            return new Note
            {
                ID = from.ID,
                CreatedByPersonName = from.CreatedByPersonName,
                DateCreated = NullDateHelper.DateTimeToNullableDateTime(from.DateTimeCreated),
                NoteText = from.NoteText,
                NoteSubject = from.NoteSubject,
                ParentID = from.ParentID
            };
        }

        internal static Note ObjectToContract(OblaVo.Bacchus.BusinessObjects.Occurrences.OccurrenceIncidentNote from)
        {
            return new Note
            {
                ID = from.ID,
                CreatedByPersonName = from.CreatedByPersonName,
                DateCreated = from.DateTimeCreated,
                NoteText = from.NoteText,
                NoteSubject = from.NoteSubject,
                ParentID = from.ParentID
            };
        }


        /// <summary>
        /// Because overloads are chosen at compile time, a note typed as `NoteBase` comes here even
        /// when it is really one of the more specific types.
        /// </summary>
        internal static Note ObjectToContract(OblaVo.Bacchus.BusinessObjects.Common.NoteBase from)
        {
            return new Note
            {
                ID = from.ID,
                CreatedByPersonName = from.CreatedByPersonName,
                DateCreated = from.DateTimeCreated,
                NoteText = from.NoteText,
                NoteSubject = from.NoteSubject,
                ParentID = from.ParentID
            };
        }


        /// <summary>
        /// Only `NoteSubject` and `NoteText` are written back. `ID`, `ParentID`, creator and
        /// creation date on the target stay unchanged whatever the contract holds.
        /// </summary>
        internal static void UpdateObjectFromContract(ref OccurrenceNote to, Note from)
        {
            to.NoteSubject = from.NoteSubject;
            to.NoteText = from.NoteText;
        }


    }
}
