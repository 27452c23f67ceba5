/*
 * Presents a filtered view of a PersonRelatedPersonsCollection that keeps only entries whose
 * Relating property equals the flag given at construction. It describes its items to data binding
 * as PersonRelatedPerson.
 */
using System.ComponentModel;
using CSLA;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    public class RelatedPersonFilteredList : FilterableCollectionBase, ITypedList
    {
        public RelatedPersonFilteredList(PersonRelatedPersonsCollection relatedPersons, bool relating )
            : base( relatedPersons )
        {
            this.SetupFilters( relating );
        }

        #region Initialisation Methods

        private void SetupFilters( bool relating )
        {
            base.Filters.Add(new BooleanEqualsComparer("Relating", relating ));
        }
        #endregion

        #region Accessors
        public new PersonRelatedPerson this[int index]
        {
            get { return List[index] as PersonRelatedPerson; }
        }
        #endregion

        #region ITypeList Implementation
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            // Ignores listAccessors and always reports PersonRelatedPerson's properties, so
            // binding sees the same columns at any depth.
            return TypeDescriptor.GetProperties( typeof( PersonRelatedPerson ));
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return string.Empty;
        }
        #endregion
    }
}
