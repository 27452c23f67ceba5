/*
 * Models an organisational unit from the API, with parent and child links held both as numeric ids
 * and as Guids. It implements only IApiJsonObject, mapping ID to Id and both Title and Description
 * to Name.
 */
using System;
using System.Collections.Generic;

namespace Garnoro.BusinessObjects.Risk
{
    public sealed class OrganisationalUnit : IApiJsonObject
    {
        public int Id { get; set; }

        public String Name { get; set; }

        /// <summary>
        /// Nullable, so a missing or null parent value deserialises as null rather than 0.
        /// </summary>
        public Int32? ParentId { get; set; }

        public List<int> ChildIds { get; set; }

        public String Guid { get; set; }

        public String ParentGuid { get; set; }

        #region Interface implementations

        Int32 IApiJsonObject.ID
        {
            get { return Id; }
        }

        string IApiJsonObject.Title
        {
            get { return Name; }
        }

        string IApiJsonObject.Description
        {
            get { return Name; }
        }

        #endregion
    }
}
