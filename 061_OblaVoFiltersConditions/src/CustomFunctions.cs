/*
 * Defines custom criteria functions used by filter conditions. Three of them render themselves as
 * SQL Server text through Format and throw NotSupportedException for any other provider, while
 * Evaluate gives the in-memory result. GetCurrentUserID only evaluates, reading the user from an
 * identity provider assigned from outside. GetCurrentApprovalCycleID also serves LINQ expression
 * trees by pointing calls at its static method, and the dynamic-field function builds an EXISTS
 * subquery that tests whether a referenced column is empty.
 */
using System;
using DevExpress.Data.Filtering;
using DevExpress.Data.Linq;
using DevExpress.Xpo.DB;
using OblaVo.CommonInterfaces;
using OblaVo.Filters.Functions;
using System.Linq.Expressions;
using System.Reflection;
using DevExpress.Xpo;
using System.Xml.Serialization;

namespace OblaVo.Filters.Conditions
{
    #region GetContainsNonConfidentialKeywordFunction

    public sealed class GetContainsNonConfidentialKeywordFunction : ICustomFunctionOperatorFormattable
    {
        public const string FunctionName = "ContainsNonConfidentialKeyword";

        public string Format(Type providerType, params string[] operands)
        {
            // operands[0] and operands[1] are already-formatted SQL placed as the two arguments of
            // the database function; fewer than two operands throws IndexOutOfRangeException.
            if (typeof(MSSqlConnectionProvider).IsAssignableFrom(providerType))
            {
                return string.Format(@"dbo.ContainsNonConfidentialKeyword({0}, {1})",
                                    operands[0], operands[1]);
            }
            else
                throw new NotSupportedException(string.Format("The ContainsNonConfidentialKeyword function does not support the {0} provider", providerType.Name));
        }

        public object Evaluate(params object[] operands)
        {
            return -1;
        }

        public string Name
        {
            get { return FunctionName; }
        }

        public Type ResultType(params Type[] operands)
        {
            return typeof(Boolean);
        }
    }

    #endregion

    #region GetCurrentUserIDFunction

    public sealed class GetCurrentUserIDFunction : IBacchusIdentityCustomFunctionOperator
    {
        public const string FunctionName = "GetCurrentUserID";

        #region ICustomFunctionOperator Members

        public object Evaluate(params object[] operands)
        {
            // With no identity provider assigned the result is -1 rather than an exception.
            return (IdentityProvider != null) ? IdentityProvider.GetCurrentUserID() : -1;
        }

        public string Name
        {
            get { return FunctionName; }
        }

        public Type ResultType(params Type[] operands)
        {
            return typeof(int);
        }
        #endregion

        #region IBacchusIdentityCustomFunctionOperator Members

        public IBacchusIdentityProvider IdentityProvider { get; set; }
        #endregion
    }
    #endregion

    #region GetCurrentApprovalCycleIDFunction

    public sealed class GetCurrentApprovalCycleIDFunction : ICustomFunctionOperatorFormattable,
                                                                     ICustomFunctionOperatorQueryable
    {
        public const string FunctionName = "GetCurrentApprovalCycleID";

        public string Format(Type providerType, params string[] operands)
        {
            if (typeof(MSSqlConnectionProvider).IsAssignableFrom(providerType))
            {
                return string.Format("dbo.GetCurrentApprovalCycleID({0})",
                                    operands[0]);
            }
            else
                throw new NotSupportedException(string.Format("The GetCurrentApprovalCycleID function does not support the {0} provider", providerType.Name));
        }

        public object Evaluate(params object[] operands)
        {
            return -1;
        }

        public string Name
        {
            get { return FunctionName; }
        }

        #region ICustomFunctionOperatorQueryable Members
        /// <summary>
        /// Shared instance used only to look up the MethodInfo handed to Convert.
        /// </summary>
        static readonly GetCurrentApprovalCycleIDFunction instance = new GetCurrentApprovalCycleIDFunction();

        public Expression Convert(ICriteriaToExpressionConverter converter, params Expression[] operands)
        {
            // The converter gets a call to the static GetCurrentApprovalCycleID method, with the
            // operand expressions passed through unchanged.
            return Expression.Call(instance.GetMethodInfo(), operands);
        }

        public Type ResultType(params Type[] operands)
        {
            return typeof(string);
        }
        #endregion

        #region IQueryableCallable Members
        public MethodInfo GetMethodInfo()
        {
            // The lookup goes by the FunctionName text, so the constant and the static method's
            // name must stay identical or GetMethod returns null.
            return typeof(GetCurrentApprovalCycleIDFunction).GetMethod(FunctionName);
        }

        public static int GetCurrentApprovalCycleID(int revisionId)
        {
            return -1;
        }
        #endregion
    }
    #endregion

    #region SmartDateFunction

    public sealed class SmartDateFunction : ICustomFunctionOperatorFormattable
    {
        public const string FunctionName = "SmartDate";

        public string Format(Type providerType, params string[] operands)
        {
            if (typeof(MSSqlConnectionProvider).IsAssignableFrom(providerType))
            {
                // Style 103 gives dd/mm/yyyy, and hh:mi is appended only when the millisecond part
                // is above zero; padding keeps two digits, so hour 9 becomes RIGHT('09', 2) = '09'
                // and hour 14 becomes RIGHT('014', 2) = '14'.
                return string.Format(
                    @"CASE WHEN (datepart(ms, {0}) > 0)
                                       THEN CONVERT(VARCHAR(10), {0}, 103) + ' ' + RIGHT('0' + CONVERT(VARCHAR(2), DATEPART(hh, {0})), 2) + ':' + RIGHT('0' + CONVERT(VARCHAR(2), DATEPART(mi, {0})), 2)
                                       ELSE CONVERT(VARCHAR(10), {0}, 103)
                                   END",
                    operands[0]);
            }
            else
                throw new NotSupportedException(string.Format("The SmartDateFunction function does not support the {0} provider", providerType.Name));
        }

        public object Evaluate(params object[] operands)
        {
            // An empty operand list or a null value yields an empty string rather than an error.
            if (operands.Length == 0)
            {
                return string.Empty;
            }

            if (operands.Length >= 1 && operands[0] == null)
            {
                return string.Empty;
            }

            // A non-DateTime operand throws InvalidCastException here.
            var dateTime = (DateTime)operands[0];
            // Any time after midnight gives the culture's short date and time ("g"); exactly
            // midnight gives the short date alone ("d").
            return dateTime.ToString(dateTime.TimeOfDay > TimeSpan.Zero ? "g" : "d");
        }

        public string Name
        {
            get { return FunctionName; }
        }

        public Type ResultType(params Type[] operands)
        {
            return typeof(string);
        }
    }
    #endregion

    #region DynamicFieldReferenceListColumnEmptyFunction

    /// <summary>
    /// Tests whether a column of a dynamic-field reference list is empty, using the Strip,
    /// GetTable, GetColumn and TableAlias members it inherits.
    /// </summary>
    public class DynamicFieldReferenceListColumnEmptyFunction : DynamicFieldReferenceListColumnFunction
    {
        public override string Name
        {
            get { return "DynamicFieldReferenceListColumnEmpty"; }
        }

        public override Type ResultType(params Type[] operands)
        {
            return typeof (bool);
        }

        public override string Format(Type providerType, params string[] operands)
        {
            // Extract primary property name
            string fieldName = Strip(operands[0]);
            string tableName = GetTable(fieldName);

            // Extract column name we're interested in
            string dynamicFieldColumn = Strip(operands[1]);
            string columnName;
            string columnPrimaryPropertyName;
            // operands[1] carries both the primary property name and the column name, split here
            // into the two parts.
            SplitFieldAndColumnName(dynamicFieldColumn, out columnPrimaryPropertyName, out columnName);

            // Deal with degenerate field case
            string degenerateColumnName = GetColumn(fieldName);

            // When the requested column is the field's own column it is read directly from the
            // table; otherwise it is read from the AdditionalColumns XML.
            if (columnName.CompareTo(degenerateColumnName) == 0)
            {
                // An operands[3] of "1" gives LIKE '', which matches only empty strings; any other
                // value gives LIKE '%', which matches every non-null value, and NULL matches
                // neither.
                return string.Format("(EXISTS(SELECT * FROM (SELECT ALL [{4}] FROM {0} WHERE {1}.\"{2}\" = ID) PATHTABLE WHERE (PATHTABLE.[{4}] LIKE {3})))",
                                 tableName,
                                 TableAlias,
                                 columnPrimaryPropertyName,
                                 operands[3].Equals("1") ? "''" : "'%'", // We need to find an empty one
                                 columnName);
            }

            // The XPath takes the first Column element whose name attribute equals the column, the
            // doubled quotes in the SQL literal becoming single quotes in the XPath. Rows with
            // NULL AdditionalColumns are excluded first, and a missing element yields NULL, which
            // matches neither pattern.
            return string.Format("(EXISTS(SELECT * FROM (SELECT ALL [AdditionalColumns] FROM {0} WHERE AdditionalColumns IS NOT NULL AND {1}.\"{2}\" = ID) COLTABLE WHERE (COLTABLE.AdditionalColumns.value('(/AdditionalData/Column[@name = ''{4}''])[1]','NVARCHAR(MAX)') LIKE {3})))",
                                 tableName,
                                 TableAlias,
                                 columnPrimaryPropertyName,
                                 operands[3].Equals("1") ? "''" : "'%'", // We need to find an empty one
                                 columnName);
        }
    }
    #endregion
}
