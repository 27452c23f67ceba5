using System;
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
    /// <summary>
    /// Represents a note attached to another record.
    /// </summary>
    [DataContract(Namespace = "http://www.records.example/IxteLin/v1.1/")]
    public class Note
    {
        /// <summary>
        /// Date the note was created.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Nullable<System.DateTime> DateCreated;

        /// <summary>
        /// Person who created the note.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string CreatedByPersonName;

        /// <summary>
        /// Id of the note.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int ID;

        /// <summary>
        /// Note text.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string NoteText;

        /// <summary>
        /// Subject of the note.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string NoteSubject;

        /// <summary>
        /// Note parent instance ID.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int ParentID;
    }
}
