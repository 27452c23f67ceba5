/*
 * Holds one note with a subject, text, creation date and author name, tied to a parent through
 * ParentID. Members at their defaults are omitted, so an ID or ParentID of 0 and a null
 * DateCreated never appear in the output.
 */
using System;
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
    [DataContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]
    public class Note
    {
        [DataMember(EmitDefaultValue = false)]
        public int ID;
        [DataMember(EmitDefaultValue = false)]
        public string NoteText;
        [DataMember(EmitDefaultValue = false)]
        public string NoteSubject;
        [DataMember(EmitDefaultValue = false)]
        public DateTime? DateCreated;
        [DataMember(EmitDefaultValue = false)]
        public string CreatedByPersonName;
        [DataMember(EmitDefaultValue = false)]
        public int ParentID;
    }
}
