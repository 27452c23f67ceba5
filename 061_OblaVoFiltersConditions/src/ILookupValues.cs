using System.Collections.Generic;
using OblaVo.Metadata;
using Velnozo.SQL;

namespace OblaVo.Filters.Conditions
{
    /// <summary>
    /// What the translator needs to know of the fields a condition names: data types, reference
    /// types, calculated (hierarchy) paths and the calendar periods. The host program hands one in
    /// on the root condition.
    /// </summary>
    public interface ILookupValues
    {
        DataType GetDataType(string path);

        FieldMetadata GetFieldMetadata(string path);

        string GetReferenceTypeName(string path);

        string GetCalculatedFieldName();

        string GetCalculatedPath(string path, int itemId);

        Dictionary<int, DateTimeRange> GetPeriodValues();

        IList<ILookupValueHelper> LookupHelpers { get; }

        void RegisterHelper(ILookupValueHelper helper);
    }

    /// <summary>
    /// Field names and calculated paths for one reference type (FieldName), in place of the
    /// defaults of ILookupValues.
    /// </summary>
    public interface ILookupValueHelper
    {
        string FieldName { get; }

        string GetCalculatedFieldName();

        string GetCalculatedPath(SimpleCondition condition);

        string GetReferenceListFieldName();
    }

    /// <summary>
    /// Base of the lookup helpers: keeps the lookup provider and names the field by GetFieldName.
    /// </summary>
    public abstract class LookupHelperBase : ILookupValueHelper
    {
        protected LookupHelperBase(ILookupValues lookupProvider)
        {
            LookupProvider = lookupProvider;
        }

        protected ILookupValues LookupProvider { get; private set; }

        public string FieldName { get { return GetFieldName(); } }

        public abstract string GetFieldName();

        public abstract string GetCalculatedFieldName();

        public abstract string GetCalculatedPath(SimpleCondition condition);

        public abstract string GetReferenceListFieldName();
    }
}
