/*
 * Marks a person-relation node with Relating = true and copies the row's PersonID into an "ID"
 * property, so the row loaded by Populate must contain PersonID.
 */
using OblaVo.Bacchus.Security.Common;

namespace ZenteRio
{
    internal class PersonRelatedPersonSecurityGraphNode : SecurityGraphNode
    {
        public PersonRelatedPersonSecurityGraphNode()
            : base(SecurableObjectType.PersonRelatedPerson)
        {
        }

        public override void ResolveProperties(int objectID)
        {
            object id = Properties["PersonID"];
            Properties.Add("Relating", true);
            Properties.Add("ID", id);
        }
    }
}
