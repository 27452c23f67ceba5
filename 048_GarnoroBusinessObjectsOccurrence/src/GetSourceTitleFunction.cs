/*
 * Evaluates the GetSourceTitle criteria function, which turns a serialized source link into a
 * display title. Format emits a call to the SQL function dbo.GetSourceTitle and supports MS SQL
 * providers only. Evaluate works in memory: it deserializes the XML link into IncidentSourceArgs,
 * then loads the matching audit row by SourceId through a new XPO session.
 */
using System;
using System.Reflection;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;

using OblaVo.Bacchus.Xpo.Common;

namespace Garnoro.BusinessObjects.OccurrencesCommon
{
    public sealed class GetSourceTitleFunction : ICustomFunctionOperatorFormattable
    {
        public const string FunctionName = "GetSourceTitle";

        public string Format(Type providerType, params string[] operands)
        {
            // IsAssignableFrom also admits subclasses of the MS SQL provider; any other provider
            // throws, because the SQL function is emitted by name.
            if (!typeof(DevExpress.Xpo.DB.MSSqlConnectionProvider).IsAssignableFrom(providerType))
                throw new NotSupportedException(String.Format("The GetSourceTitle function does not support the {0} provider", providerType.Name));

            // operands[0] already holds formatted SQL for the argument, e.g. "[SourceLink]"
            // becomes "dbo.GetSourceTitle([SourceLink])".
            return String.Format("dbo.GetSourceTitle({0})", operands[0]);
        }

        public static string GetSourceTitle(string sourceLink)
        {
            // A null or empty link returns an empty string without opening a session.
            if (String.IsNullOrEmpty(sourceLink))
                return String.Empty;

            var source = sourceLink.Deserialize<IncidentSourceArgs>();

            using (var session = XpoClientSession.CreateSession(GetDictionary()))
            {
                var incidentSource = session.GetObjectByKey<OccurrenceIncidentSourceLinkAudit>(source.SourceId);
                // When no row matches, the module name is used instead, e.g. "The source Audit has
                // been deleted".
                return (incidentSource != null) ? incidentSource.Title : String.Format("The source {0} has been deleted", source.SourceModule);
            }
        }

        private static ReflectionDictionary GetDictionary()
        {
            var dict = new ReflectionDictionary();
            // Class infos from these three assemblies let the session map the audit class and its
            // base types.
            dict.CollectClassInfos(typeof(PersistentBase).Assembly);
            dict.CollectClassInfos(typeof(BaseObject).Assembly);
            dict.CollectClassInfos(typeof(OccurrenceIncidentSourceLinkAudit).Assembly);
            return dict;
        }

        #region ICustomFunctionOperator Members

        public object Evaluate(params object[] operands)
        {
            // A non-string operand throws InvalidCastException.
            return GetSourceTitle((string)operands[0]);
        }

        public string Name
        {
            get { return FunctionName; }
        }

        public Type ResultType(params Type[] operands)
        {
            return typeof(string);
        }

        #endregion
    }
}
