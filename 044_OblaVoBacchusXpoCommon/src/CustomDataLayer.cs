/*
 * Sends every select through the connection provider's extended select, so callers can get both
 * the result rows and the dynamic security info the provider returns. The SelectData override
 * keeps only the rows and drops the extra data.
 */
namespace OblaVo.Bacchus.Xpo.Common
{
    using DevExpress.Data.Filtering;
    using DevExpress.Xpo;
    using DevExpress.Xpo.DB;
    using DevExpress.Xpo.Exceptions;
    using DevExpress.Xpo.Generators;
    using DevExpress.Xpo.Helpers;
    using DevExpress.Xpo.Metadata;

    public class CustomDataLayer : SimpleDataLayer, ICustomDataLayer, IXpoExtendedSelect
    {
        public CustomDataLayer(DevExpress.Xpo.Metadata.XPDictionary dictionary, ICustomDataStore provider)
            : base(dictionary, provider) { }

        public override SelectedData SelectData(params SelectStatement[] selects)
        {
            return CustomSelectData(selects).SelectedData;
        }

        public ExtendedSelectedData CustomSelectData(params SelectStatement[] selects)
        {
            return ((IXpoExtendedSelect)ConnectionProvider).CustomSelectData(selects);
        }
    }
}
