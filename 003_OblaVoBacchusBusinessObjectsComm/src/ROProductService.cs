/*
 * Read-only product or service reference item whose select list extends the standard
 * ProductServiceView columns with HasChildren, which Fetch then reads by position. Instances come
 * from reader rows or from an editable ProductService, and CalculatedPath exposes the base full
 * name.
 */
using System;
using CSLA;
using OblaVo.QueryBuilder;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable()]
    public class ROProductService : ReferenceItem
    {
        #region Constructor

        protected ROProductService()
            : base(true)
        {
        }

        private ROProductService(ROProductService fromItem)
            : base(fromItem)
        {
        }

        private ROProductService(ProductService productService)
            : base(productService)
        {
        }
        #endregion

        public string CalculatedPath
        {
            get { return mFullName; }
        }

        #region CSLA

        public static FieldCollection GetSelectProperties()
        {
            // The base list fills the leading ordinals and Add appends after them, which is what
            // places HasChildren at ordinal 4 for Fetch.
            FieldCollection mFieldCollection = GetSelectProperties("ProductServiceView", true);        
            mFieldCollection.Add("ProductServiceView.HasChildren");
            return mFieldCollection;
        }

        internal static ROProductService GetROProductService(SafeDataReader reader, bool textBased)
        {
            ROProductService roProductService = new ROProductService();
            roProductService.Fetch(reader, textBased);
            return roProductService;
        }

        internal static ROProductService NewROProductService(ProductService productService)
        {
            return new ROProductService(productService);
        }

        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            base.Fetch(reader, textBased);
            // Only the ordinal path reads HasChildren, from ordinal 4, relying on the base columns
            // taking ordinals 0 to 3; the named path keeps whatever the base Fetch set.
            if (!textBased)
            {
                mHasChildren = reader.GetBoolean(4);
            }
        }
        #endregion
    }
}
