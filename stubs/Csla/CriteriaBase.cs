// Stands in for CSLA .NET's Csla.CriteriaBase, written from the calls this product makes.
using System;

namespace Csla
{
    /// <summary>
    /// Criteria naming the business object type the data portal creates for it.
    /// </summary>
    [Serializable]
    public abstract class CriteriaBase
    {
        private Type mObjectType;

        protected CriteriaBase(Type type)
        {
            mObjectType = type;
        }

        public Type ObjectType
        {
            get { return mObjectType; }
        }
    }
}
