/*
 * Turns a context name and a filter Condition into SQL text by passing them to the metadata
 * service client, adding the current user's connection ID, user ID and department ID from
 * IdentityUtils. The four BuildSql overloads differ only in how the wanted columns are given: not
 * at all, as path strings, as Field values or as a FieldCollection.
 */
namespace OblaVo.Bacchus.BusinessObjects.Core
{
    using OblaVo.Filters.Conditions;
    using QueryBuilder;
    using CommonTypes;

    using OblaVo.Bacchus.BusinessObjects.Common;
    using OblaVo.Bacchus.ServiceClient;

    public class SQLBuilder
    {
        /// <summary>
        /// The constructor is private and the class has only static methods, so no instance can be
        /// made.
        /// </summary>
        private SQLBuilder()
        { }

        #region Interface

        public static string BuildSql(string context, Condition condition)
        {
            // The client is fetched through GetInstance on each call rather than kept in a field.
            MetadataClient metadataClient = MetadataClient.GetInstance();

            return metadataClient.BuildSql(IdentityUtils.GetCurrentUserConnectionID(), IdentityUtils.GetCurrentUserID(), IdentityUtils.GetCurrentUserDepartmentID(), context, condition);
        }

        public static string BuildSql(string context, Condition condition, params string[] paths)
        {
            MetadataClient metadataClient = MetadataClient.GetInstance();

            return metadataClient.BuildSql(IdentityUtils.GetCurrentUserConnectionID(), IdentityUtils.GetCurrentUserID(), IdentityUtils.GetCurrentUserDepartmentID(), context, condition, paths);
        }

        public static string BuildSql(string context, Condition condition, params Field[] fields)
        {
            MetadataClient metadataClient = MetadataClient.GetInstance();

            return metadataClient.BuildSql(IdentityUtils.GetCurrentUserConnectionID(), IdentityUtils.GetCurrentUserID(), IdentityUtils.GetCurrentUserDepartmentID(), context, condition, fields);
        }

        public static string BuildSql(string context, Condition condition, FieldCollection fields)
        {
            MetadataClient metadataClient = MetadataClient.GetInstance();

            return metadataClient.BuildSql(IdentityUtils.GetCurrentUserConnectionID(), IdentityUtils.GetCurrentUserID(), IdentityUtils.GetCurrentUserDepartmentID(), context, condition, fields);
        }

        
        #endregion
    }
}
