/*
 * Turns trees of filter conditions into DevExpress CriteriaOperator expressions. ToCriteria lets
 * CustomiseCriteria handlers pre-empt or adjust its result, gives every node the root's lookup
 * values and data types, and normalises the tree with ConvertInvalidConditions. It then sends
 * simple conditions to ToSimpleCriteria, which picks a builder by data type, and compound ones to
 * ToCompoundCriteria, which first folds conditions sharing a collection path into subqueries.
 * Field names become property paths through TargetPath and the TranslatePath, TranslateCollection
 * and TranslateMetadataFieldPath handlers; dynamic field ids become calls to custom functions
 * registered by the static constructor. All state is static and shared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DevExpress.Data.Filtering;
using OblaVo.CommonInterfaces;
using OblaVo.Metadata;
using OblaVo.Utilities;
using OblaVo.QueryBuilder;
using OblaVo.Filters.Functions;
using Velnozo.SQL;
using Trace = System.Diagnostics.Trace;
using DevExpress.Data.Filtering.Helpers;

namespace OblaVo.Filters.Conditions
{
	/// <summary>
	/// All members are static, so the handlers and identity provider assigned here apply to every
	/// translation in the process and are shared by all callers.
	/// </summary>
	public static class ConditionTranslator
	{
		#region XpoUtilities       

		/// <summary>
		/// Matches a lone asterisk with at most one whitespace character on each side, such as "*"
		/// or " * "; ConvertInvalidConditions drops any non-compound child whose text matches, so a
		/// select-all entry adds no criteria.
		/// </summary>
		private const string SelectAllRegEx = "^\\s?[*]\\s?$";
		/// <summary>
		/// Matches a slash followed by any run of digits, for example "/12" in
		/// "Occurrence.List/12.Name"; GetHierarchicalOperator reads the number as a list id, while
		/// StripAnalysisListIdPostfix and CorrectInvalidMetadata remove every match from the name.
		/// </summary>
		private const string UserDefinedListIdRegEx = "(\\/\\d*)";
        /// <summary>
        /// An F followed by exactly 32 letters or digits, unanchored, so it is found anywhere in a
        /// field name; the IsDynamic family below uses a hex-only, case-insensitive pattern
        /// instead.
        /// </summary>
        private const string DynamicFieldRegEx = @"F[a-zA-Z0-9]{32}";
        
        //Contains ** F + 32 Alphanumerics ** followed by a period
		private const string ContainsDynamicFieldRegEx = @"."+ DynamicFieldRegEx +".";
	    /// <summary>
	    /// The $ anchor makes the trailing character the last one in the name; EndsWithPeriod uses
	    /// this to find names whose final segment is a field id plus one more character, which
	    /// StripInvalidEnding trims when it is a dot.
	    /// </summary>
	    private const string DynamicFieldEndsWithPeriodRegEx = ContainsDynamicFieldRegEx + "$";
		/// <summary>
		/// Splits a search value into space-separated words and double-quoted phrases: the value
		/// red "dark blue" yields red and "dark blue", and ToStringCriteria then removes the
		/// quotes, giving one Contains clause per token.
		/// </summary>
		private const string ContainsWithQuotesRegex = @"[^"" ]+|""[^""]*""";
		/// <summary>
		/// Finds only quoted phrases, so the value "x" "y" z yields "x" and "y" while z is ignored;
		/// the callers act only when two or more phrases are found.
		/// </summary>
		private const string ContainsChildCollectionCriteriaRegex = @"""[^""]+""";

		/// <summary>
		/// Negative codes that ToBinaryOperatorType casts into BinaryOperatorType for the string
		/// operators; NewBinaryOperator recognises them and emits a function operator instead of a
		/// BinaryOperator, so they must not collide with real enum members. TranslateToken also
		/// reads -4 and -3 as tokens for the current user's department and user ids.
		/// </summary>
		private const int StartingWith = -1;
		private const int Containing = -2;
		private const int EndingWith = -3;
		private const int Like = -4;

	    /// <summary>
	    /// Assigned only by the static constructor; CustomFunctionOperators exposes the same list.
	    /// </summary>
	    private static IList<ICustomFunctionOperator> mCustomFunctionOperators;

        private static IBacchusIdentityProvider mIdentityProvider;

		/// <summary>
		/// Keys are a parent and a child class name joined by a dot; ToSimpleCriteria falls back to
		/// this map when the TranslateCollection handler leaves its args unmodified, turning a
		/// matching field name into a subquery on the mapped collection property.
		/// </summary>
		private static readonly Dictionary<string, string> mCollections;

		/// <summary>
		/// Raised only from ToFlatLookupCriteria, with the raw field name rather than the target
		/// path; the path it returns is used to fetch the field metadata that chooses between
		/// reference-list and fixed-list handling.
		/// </summary>
		public static TranslatePathEventHandler TranslateMetadataFieldPath;

		/// <summary>
		/// Raised through OnTranslatingPath before nearly every property reference is built;
		/// handlers rewrite args.TargetPath, which each call builds from the condition's
		/// TargetPath.
		/// </summary>
		public static TranslatePathEventHandler TranslatePath;

		/// <summary>
		/// The code reads args.Modified as the answer that a path names a collection, and then
		/// takes args.TargetPath as the collection property name and, in ToSimpleCriteria,
		/// args.Crop as whether to drop the first name segment.
		/// </summary>
		public static TranslatePathEventHandler TranslateCollection;
	      
        /// <summary>
        /// Raised in ToCriteria once before translation with only the condition, where a handler
        /// can set Criteria and ReplaceWholeExpression to skip translation, and once after with the
        /// built criteria, whose args.Criteria becomes the return value; ToStringCriteria raises it
        /// as well.
        /// </summary>
        public static CustomCriteriaEventHandler CustomiseCriteria;


        public static IList<ICustomFunctionOperator> CustomFunctionOperators
        {
            get { return mCustomFunctionOperators; }

        }

		/// <summary>
		/// Assigning the provider also pushes it into each identity-aware custom operator;
		/// TranslateToken reads it and returns tokens unchanged while it is null.
		/// </summary>
		public static IBacchusIdentityProvider IdentityProvider
		{
			get { return mIdentityProvider; }
			set
			{
				mIdentityProvider = value;
				foreach (var cOp in CustomFunctionOperators)
				{
					if (cOp is IBacchusIdentityCustomFunctionOperator)
					{
						((IBacchusIdentityCustomFunctionOperator)cOp).IdentityProvider = value;
					}
				}
			}
		}

        /// <summary>
        /// Runs once, before the first use of any member, so the collection map and the registered
        /// functions are in place before any translation.
        /// </summary>
        static ConditionTranslator()
		{
			// These are not metadata collectionProperty names. They are in fact the namespace-qualified class names.
			mCollections = new Dictionary<string, string>()
			{
				{"Occurrence.OccurrenceAttachment", "Attachments"},
				{"Occurrence.OccurrenceFolderOccurrence", "OccurrenceFolders"},
				{"Occurrence.OccurrenceNote", "Notes"},
				{"OccurrenceAttachment.OccurrenceAttachmentItem", "AttachmentItems"},
				{"OccurrenceIncident.Occurrence", "Occurrences"},
				{"OccurrenceIncident.OccurrenceIncidentAttachment", "Attachments"},
				{"OccurrenceIncident.OccurrenceIncidentClassification", "Classifications"},
				{"OccurrenceIncident.OccurrenceIncidentCost", "Costs"},
				{"OccurrenceIncident.OccurrenceIncidentFolderIncident", "OccurrenceIncidentFolders"},
				{"OccurrenceIncident.OccurrenceIncidentNote", "Notes"},
				{"OccurrenceIncident.OccurrenceIncidentRiskAssessment", "RiskAssessments"},
				{"OccurrenceIncident.OccurrenceIncidentStage", "Stages"},
				{"OccurrenceIncidentStage.OccurrenceIncidentAction", "Actions"},
				{"OccurrenceIncidentStage.OccurrenceIncidentFinding", "ObservationFindings"},
				{"OccurrenceIncidentStage.OccurrenceIncidentNonConformance", "NonConformances"},
				{"OccurrenceIncidentStage.OccurrenceIncidentStageAttachment", "Attachments"},
				{"OccurrenceIncidentStage.TeamMember", "TeamMembers"},
				{"OccurrenceIncidentStageAttachment.OccurrenceIncidentStageAttachmentItem", "AttachmentItems"},
			};

		    // Custom functions that the builders in this class call by name through
		    // CustomNonDeterministic function operators, such as DynamicFieldGetValue,
		    // DynamicFieldExists and CustomSql.
		    mCustomFunctionOperators = new List<ICustomFunctionOperator>()
		                             {
		                                 new CustomSqlFunction(),
		                                 new DynamicFieldExistsFunction(),
		                                 new DynamicFieldGetValueFunction(),
		                                 new DynamicFieldReferenceListWithinFunction(),
		                                 new DynamicFieldReferenceListContainingFunction(),
		                                 new DynamicFieldReferenceListEqualToFunction(),
		                                 new DynamicFieldFixedListContainingFunction(),
		                                 new DynamicFieldFixedListEqualToFunction(),
		                                 new DynamicFieldReferenceListColumnEqualToFunction(),
		                                 new DynamicFieldReferenceListColumnEmptyFunction(),
		                                 new DynamicFieldReferenceListColumnContainingFunction(),
		                                 new DynamicFieldReferenceListColumnStartingWithFunction(),
		                                 new DynamicFieldReferenceListColumnEndingWithFunction(),
		                                 new SmartDateFunction(),
		                                 new GetCurrentApprovalCycleIDFunction(),
		                                 new FullTextContainsFunction(),
		                                 new GetCurrentUserIDFunction(),
		                                 new GetContainsNonConfidentialKeywordFunction()
		                             };

		    // Registers with CriteriaOperator only the operators whose names are not yet
		    // registered, so a function already registered under the same name keeps that
		    // registration.
		    foreach (var cOp in CustomFunctionOperators.Where(funcOp => CriteriaOperator.GetCustomFunction(funcOp.Name) == null))
		    {
		        CriteriaOperator.RegisterCustomFunction(cOp);
		    }
		}

		#region Public Methods

        /// <summary>
        /// Returns null when Condition.Null reports the condition as null or when the converted
        /// condition is neither simple nor compound; otherwise the result is whatever the final
        /// CustomiseCriteria handlers leave in args.Criteria. Nested conditions re-enter this
        /// method through ToCompoundCriteria, so each level raises the events again.
        /// </summary>
        public static CriteriaOperator ToCriteria(this Condition condition, string context)
        {
            CustomCriteriaEventArgs args = new CustomCriteriaEventArgs(condition);
            // This first call happens before the null check, so handlers also see null conditions
            // and can supply criteria for them.
            OnCustomiseCriteria(args);

            if (args.Criteria != null && args.ReplaceWholeExpression)
            {
                return args.Criteria;
            }

			if (Condition.Null(condition))
			{
				return null;
			}

			// Trace.Assert only reports a failed check; execution continues past it.
			Trace.Assert(condition.LookupValues != null, "You must attach an ILookupValues to the root condition");

			// Must run before ConvertInvalidConditions, whose CorrectInvalidMetadata checks act
			// only on conditions that still have DataType Unknown after the metadata lookup.
			condition.InitDataTypes(condition.LookupValues);
			// A compound root is replaced by a rebuilt copy; a simple root comes back as the same
			// object, without the value-token translation that simple children receive.
			condition = ConvertInvalidConditions(condition);
			var simpleCondition = condition as SimpleCondition;

			if (simpleCondition != null)
			{
				CriteriaOperator simpleResult = simpleCondition.ToSimpleCriteria(context);
                CustomCriteriaEventArgs simpleCriteriaArgs = new CustomCriteriaEventArgs(condition, simpleResult);
                OnCustomiseCriteria(simpleCriteriaArgs);

                return simpleCriteriaArgs.Criteria;
			}

			var compoundCondition = condition as CompoundCondition;
			// ToCompoundCriteria always returns a GroupOperator, even an empty one, so a null here
			// means the condition was not compound.
			CriteriaOperator compoundResult = compoundCondition != null ? compoundCondition.ToCompoundCriteria(context) : null;
			if (compoundResult != null)
			{
                CustomCriteriaEventArgs compoundCriteriaEventArgs = new CustomCriteriaEventArgs(condition, compoundResult);
                OnCustomiseCriteria(compoundCriteriaEventArgs);

                return compoundCriteriaEventArgs.Criteria;
			}

			return null;
        }

		/// <summary>
		/// This is necessary because there is no way to pass the workflow filter for 
		/// Managed Lists etc as a standalone condition in a query.
		/// </summary>
		/// <param name="condition"></param>
		/// <returns></returns>
		public static Condition ConvertInvalidConditions(Condition condition)
		{
			// Rebuilds the tree rather than editing it: the compound nodes are new, but simple
			// children are the original objects, changed in place by TranslateConditionValue and
			// CorrectInvalidMetadata before being added.
			var originalCompound = condition as CompoundCondition;
			if (originalCompound == null)
			{
				return condition;
			}

            CompoundCondition convertedCompound;

            // The concrete compound type is kept; Conjunction and plain compounds copy Junction,
            // while the Disjunction branch keeps whatever Junction a new Disjunction has.
            if (originalCompound is Conjunction)
            {
                convertedCompound = new Conjunction();
                convertedCompound.Junction = originalCompound.Junction;
            }
            else if (originalCompound is Disjunction)
            {
                convertedCompound = new Disjunction();
            }
            else
            {
                convertedCompound = new CompoundCondition();
                convertedCompound.Junction = originalCompound.Junction;
            }
            

			foreach (var originalCondition in originalCompound.Conditions)
			{
				if (originalCondition is CompoundCondition)
				{
					var converted = ConvertInvalidConditions(originalCondition);

					// A nested compound whose rebuilt form prints as an empty string is dropped,
					// so the parent gets no empty group.
					if (!String.IsNullOrEmpty(converted.ToString()))
					{
						convertedCompound.Add(converted);
					}
				}
				else
				{
                    if (originalCondition is SimpleCondition)
                        (originalCondition as SimpleCondition).TranslateConditionValue();

					// Checked after token translation, against the condition's own text.
					if (!Regex.IsMatch(originalCondition.ToString(), SelectAllRegEx))
					{
						var simpleCond = originalCondition as SimpleCondition;
						// Children that are neither simple nor compound are added unchanged.
						if (simpleCond == null) convertedCompound.Add(originalCondition);
						else
						{
							simpleCond.CorrectInvalidMetadata();
							convertedCompound.Add(simpleCond);
						}
					}
				}
			}
            return convertedCompound;
		}

        /// <summary>
        /// Only reference-valued conditions are touched, and only their first value: when it is
        /// null or parses as an integer it is replaced by TranslateToken's result. With a provider
        /// set, "-3" becomes the current user id and "-4" the department id; a null value leaves
        /// integerRepresentation at -1, so it becomes the integer -1.
        /// </summary>
        private static void TranslateConditionValue(this SimpleCondition source)
        {
            //if no value we don't need to worry
            if (source.Values.Count == 0) return;
            
            // determine criteria type from sibling conditions if none is given
            var dataType = source.DataType != DataType.Unknown ? source.DataType : GetDataType(source);
            switch (dataType)
            {
                case DataType.ReferenceText:
                case DataType.MultipleReferenceOption:
                    // Convert particular token codes to the current user's values

                    // check if the token is on first value
                    var firstVal = source.Values[0];
                    int integerRepresentation = -1;

                    // if FirstVal is null or can convert into an integer
                    if (firstVal == null || int.TryParse(firstVal.ToString(), out integerRepresentation))
                    {
                        source.Values[0] = TranslateToken(integerRepresentation);
                    }

                    break;
                default:
                    // pass through as is
                    break;
            }

        }

		/// <summary>
		/// A condition that translates to no criteria gives an empty string.
		/// </summary>
		public static string ToCriteriaString(this Condition condition, string context)
		{
			CriteriaOperator criteria = condition.ToCriteria(context);

			return criteria == null ? string.Empty : criteria.ToString();
		}

        #endregion

        #region Private Methods and Extensions

        /// <summary>
        /// Replaces only a suffix at the very end: "ReportDate" with Date to DateTime gives
        /// "ReportDateTime", while "DateCreated" is returned unchanged.
        /// </summary>
        private static string ChangeSuffix(this string s, string oldSuffix, string newSuffix)
        {
            if (!s.EndsWith(oldSuffix))
            {
                return s;
            }

            return s.Substring(0, s.Length - oldSuffix.Length) + newSuffix;
        }

        /// <summary>
        /// Maps -4 to the current user's department id and -3 to the user id through
        /// IdentityProvider; every other token, and every token while no provider is set, is
        /// returned as is.
        /// </summary>
        private static int TranslateToken(int token)
	    {
	        if (IdentityProvider == null)
	        {
	            return token;
	        }
	        switch (token)
	        {
	            case Like:
	                return IdentityProvider.GetCurrentUserDepartmentID();
                case EndingWith:
	                return IdentityProvider.GetCurrentUserID();
	        }
	        return token;
	    }

		/// <summary>
		/// Clones the condition, keeping LookupValues, and drops the first dotted segment:
		/// "Occurrence.Notes.Text" becomes "Notes.Text". A name with no dot leaves nothing to
		/// aggregate, and Aggregate without a seed then throws InvalidOperationException.
		/// </summary>
		private static SimpleCondition Crop(this SimpleCondition source)
		{
			var result = source.FullClone();
			result.FieldName = source.FieldName.Split(new[] {'.'}).
				Skip(1).
				Aggregate((s, t) => s + "." + t);

			return result;
		}
        
		/// <summary>
		/// Wraps the LIKE wildcard characters in brackets so they match literally: "5%_a" becomes
		/// "5[%][_]a". "[" is replaced first so the brackets added by the later replacements are
		/// not escaped again; null stays null.
		/// </summary>
		private static string Escape(this string s)
		{
			if (s == null)
			{
				return null;
			}

			var result = s
				.Replace("[", "[[]")
				.Replace("_", "[_]")
				.Replace("%", "[%]");

			return result;
		}

        /// <summary>
        /// Containing values are returned without escaping; every other code goes through Escape.
        /// </summary>
        private static string Escape(this string s, Operator code)
		{
			if (code == Operator.Containing)
			{
				return s == null ? null : s;
			}

			return s.Escape();
        }
        
		/// <summary>
		/// The clone gets the same LookupValues instance as the source, which the lookup helpers
		/// and the Trace.Assert checks below read.
		/// </summary>
		private static SimpleCondition FullClone(this SimpleCondition source)
		{
			var result = (SimpleCondition)source.Clone();
			result.LookupValues = source.LookupValues;

			return result;
		}

		/// <summary>
		/// Resolves the reference type name from metadata and asks the matching lookup helper for
		/// its list field name; SingleOrDefault throws InvalidOperationException if more than one
		/// helper has that field name.
		/// </summary>
		private static string GetReferenceListFieldName(this SimpleCondition source)
		{
			string fieldPath = source.LookupValues.GetReferenceTypeName(source.FieldName);

			var lookupHelper = source.LookupValues.LookupHelpers.SingleOrDefault(h => h.FieldName.Equals(fieldPath));

			return lookupHelper.GetReferenceListFieldName();
		}

        /// <summary>
        /// When metadata gives no reference type name, one is derived from the field name, for
        /// example "OccurrenceCategory" from "Occurrence.OccurrenceCategoryID"; the matching lookup
        /// helper supplies the calculated field name, or LookupValues supplies one when no helper
        /// matches.
        /// </summary>
        private static string GetCalculatedFieldName(this SimpleCondition source)
		{
			Trace.Assert(source.LookupValues != null, "You must attach an ILookupValues to the condition");

			var referenceFieldName = source.LookupValues.GetReferenceTypeName(source.FieldName);
            if (string.IsNullOrEmpty(referenceFieldName))
            {
                referenceFieldName = GetReferenceTypeFromFieldName(source.FieldName);
            }

			var lookupHelper = source.LookupValues.LookupHelpers.SingleOrDefault(h => h.FieldName.Equals(referenceFieldName));

			var result = lookupHelper != null
				? lookupHelper.GetCalculatedFieldName()
				: source.LookupValues.GetCalculatedFieldName();

			return result;
		}

		/// <summary>
		/// Same helper resolution as GetCalculatedFieldName; the fallback path is built from the
		/// field name and the first value read as an integer, with -1 used when it does not parse.
		/// </summary>
		private static string GetCalculatedPath(this SimpleCondition source)
		{
			Trace.Assert(source.LookupValues != null, "You must attach an ILookupValues to the condition");

			int sourceValue;

			if (!int.TryParse(source.Values[0].ToString(), out sourceValue))
			{
				sourceValue = -1;
			}

			var referenceFieldName = source.LookupValues.GetReferenceTypeName(source.FieldName);
            if (string.IsNullOrEmpty(referenceFieldName))
            {
                referenceFieldName = GetReferenceTypeFromFieldName(source.FieldName);
            }

			var lookupHelper = source.LookupValues.LookupHelpers.SingleOrDefault(h => h.FieldName.Equals(referenceFieldName));

			var result = lookupHelper != null
				? lookupHelper.GetCalculatedPath(source)
				: source.LookupValues.GetCalculatedPath(source.FieldName, sourceValue);

			return result;
		}

        /// <summary>
        /// Strips a trailing "ID" and keeps the part after the last dot:
        /// "Occurrence.OccurrenceCategoryID" gives "OccurrenceCategory" and "CategoryID" gives
        /// "Category". A name without an ID suffix gives an empty string.
        /// </summary>
        public static string GetReferenceTypeFromFieldName(string fieldName)
        {
            string fieldPath = string.Empty;

	        if (fieldName.EndsWith("ID"))
	        {
	            fieldPath = fieldName.Remove(fieldName.Length - 2, 2);
	        }

            // Any() on a string is true when it has at least one character.
            if (fieldPath.Any())
            {

                int itemStart = fieldPath.LastIndexOf(".", StringComparison.InvariantCulture) + 1;
                if (itemStart > 0)
                {
                    fieldPath = fieldPath.Substring(itemStart, fieldPath.Length - itemStart);
                }
            }
            return fieldPath;
        }

		/// <summary>
		/// Arity comes from Verb.GetArity; three-value operators use the dyadic rules on the first
		/// value, and any other arity yields Unknown.
		/// </summary>
		private static DataType GetDataType(this SimpleCondition source)
		{
			int arity = Verb.GetArity(source.Code);
			switch (arity)
			{
				case 1:
					return GetDataTypeMonadic(source);
				case 2:
					return GetDataTypeDyadic(source);
				case 3:
					return GetDataTypeTriadic(source);
				default:
					return DataType.Unknown;
			}
		}

        /// <summary>
        /// Decides from the runtime type of the first value: null defers to the monadic rules;
        /// DateTime or Period gives DateTime; a string gives MultipleReferenceOption under Within,
        /// ReferenceText on a dynamic field and Text otherwise; float or double gives Decimal; int
        /// or long gives MultipleReferenceOption under Within and Number otherwise. Any other type,
        /// decimal included, gives Unknown.
        /// </summary>
        private static DataType GetDataTypeDyadic(this SimpleCondition source)
        {
            // Throughout this class a code with the Boxed bit set is treated as the negated form
            // of the code without it, so masking the bit gives the base operator.
            Operator op = source.Code & ~Operator.Boxed;
            object value = source.Values[0];

            if (value == null)
                return GetDataTypeMonadic(source);

            if ((value is DateTime) || (value is Period))
                return DataType.DateTime;

            if (value is String)
            {
                if (op == Operator.Within)
                    return DataType.MultipleReferenceOption;
                if (Regex.IsMatch(source.FieldName, DynamicFieldRegEx))
                    return DataType.ReferenceText;
                return DataType.Text;
            }

            if ((value is Single) || (value is Double))
                return DataType.Decimal;

            if ((value is Int32) || (value is Int64))
            {
                if (op == Operator.Within)
                    return DataType.MultipleReferenceOption;
                return DataType.Number;
            }

            return DataType.Unknown;
        }

		/// <summary>
		/// True gives YesNo. Empty and Null give ReferenceText for names ending in ID or holding a
		/// dynamic field id, DateTime when the target path ends in DateTime (as
		/// "Occurrence.ReportDate" does once Date is rewritten), and NotApplicable otherwise; other
		/// operators give Unknown.
		/// </summary>
		private static DataType GetDataTypeMonadic(this SimpleCondition source)
		{
			Operator op = source.Code & ~Operator.Boxed;
			switch (op)
			{
				case Operator.True:
					return DataType.YesNo;

				case Operator.Empty:
				case Operator.Null:
					//give ID properties text if the have an ID suffix, eg: Occurrence.OccurrenceCategoryID is null
					//also handles DynamicField values
					bool hasIDSuffix = source.FieldName.EndsWith("ID");
					bool hasDynamicFieldsWithNoIDSuffix = Regex.IsMatch(source.FieldName, DynamicFieldRegEx);  
					if (hasIDSuffix || hasDynamicFieldsWithNoIDSuffix)
						return DataType.ReferenceText;

					return source.TargetPath().EndsWith("DateTime")
						? DataType.DateTime
						: DataType.NotApplicable;

			}
			return DataType.Unknown;
		}

		private static DataType GetDataTypeTriadic(this SimpleCondition source)
		{
			return GetDataTypeDyadic(source);
		}

		/// <summary>
		/// Builds the left-hand side: a DATEDIFFDAY expression for date-difference names, a plain
		/// property for ordinary paths, or a DynamicFieldGetValue call passing the path and the SQL
		/// type derived from DataType for dynamic fields. The path first passes through the
		/// TranslatePath handler.
		/// </summary>
		private static CriteriaOperator GetLHS(this SimpleCondition source)
		{
			if (source.FieldName.IsDateDiff())
			{
				return GetDateDiffLHS(source);
			}

			var args = new TranslateTargetPathEventArgs(source, source.TargetPath());
			OnTranslatingPath(args);

			var targetPath = args.TargetPath;

			if (!targetPath.IsDynamic())
			{
				var operand = new OperandProperty(targetPath);

				return operand;
			}

			var sqlDataType = source.DataType.ToSqlDataType();

			var dynamicFieldName =
				new FunctionOperator(
					FunctionOperatorType.CustomNonDeterministic,
					new OperandValue("DynamicFieldGetValue"),
					new ConstantValue(targetPath),
					new ConstantValue(sqlDataType));

			return dynamicFieldName;
		}

		/// <summary>
		/// The name is pipe-separated and only its last two parts are used, the first as the end
		/// point and the second as the start. For "DATEDIFF(d,
		/// {0},{1})|Occurrence.ClosedDate|Occurrence.OpenedDate" the paths are "ClosedDateTime" and
		/// "OpenedDateTime" before translation, and the formatted text is parsed back into an
		/// operator. Each point is a new condition made from its name alone.
		/// </summary>
		private static CriteriaOperator GetDateDiffLHS(this SimpleCondition source)
		{
			var operands = source.FieldName.Split(new[] {'|'});

			IEnumerable<string> relevantOperands = operands.Skip(Math.Max(0, operands.Count() - 2));
			
			string endPathFieldName = relevantOperands.FirstOrDefault();
			string startPathFieldName = relevantOperands.LastOrDefault();
			
			var endPointCondition = new SimpleCondition(endPathFieldName);

			var endArgs = new TranslateTargetPathEventArgs(endPointCondition, endPointCondition.TargetPath());
			OnTranslatingPath(endArgs);

			var endPath = endArgs.TargetPath;

			var startPointCondition = new SimpleCondition(startPathFieldName);

			var startArgs = new TranslateTargetPathEventArgs(startPointCondition, startPointCondition.TargetPath());
			OnTranslatingPath(startArgs);
			
			var startPath = startArgs.TargetPath;

			return CriteriaOperator.Parse(string.Format("DATEDIFFDAY({0},{1})", endPath, startPath));

		}

		/// <summary>
		/// Equality and Like values are returned raw; the others are escaped, except Containing,
		/// which Escape(code) passes through. The Boxed bit is cleared first, so a negated
		/// StartingWith escapes like StartingWith: "a_b" becomes "a[_]b".
		/// </summary>
		private static string GetLikeRHS(this Operator code, string value)
		{
			code &= ~Operator.Boxed;
			switch (code)
			{
				case Operator.EqualTo:
				case Operator.Like:
				case Operator.NotEqualTo:
					return value;
			}

			value = value.Escape(code);

			switch (code)
			{
				case Operator.StartingWith:
				case Operator.EndingWith:
					return value;
			}

			return value;
		}

		/// <summary>
		/// Walks the tree, giving every node the root's lookup values. A simple condition whose
		/// DataType is already set keeps it; otherwise a name ending in FolderID, in any letter
		/// case, becomes ReferenceText, and any other non-blank name takes its type from metadata.
		/// A node that is neither simple nor compound fails the cast with InvalidCastException.
		/// </summary>
		private static void InitDataTypes(this Condition condition, ILookupValues lookupValues)
		{
			SimpleCondition simpleCondition = condition as SimpleCondition;
			if (simpleCondition != null)
			{
				simpleCondition.LookupValues = lookupValues;
				if (simpleCondition.DataType == DataType.Unknown) //manual data type overrides this logic
				{
					if (simpleCondition.FieldName.EndsWith("FolderID", StringComparison.InvariantCultureIgnoreCase))
					{
						simpleCondition.DataType = DataType.ReferenceText;
						return;
					}

                    if (!string.IsNullOrWhiteSpace(simpleCondition.FieldName))
					    simpleCondition.DataType = simpleCondition.LookupValues.GetDataType(simpleCondition.FieldName);
				}
			}
			else
			{
				CompoundCondition compoundCondition = (CompoundCondition)condition;
				compoundCondition.LookupValues = lookupValues;
				foreach (Condition cond in compoundCondition.Conditions)
				{
					cond.InitDataTypes(compoundCondition.LookupValues);
				}
			}
		}

		/// <summary>
		/// The prefix must match exactly, spaces included, and is followed by the pipe-separated
		/// field names that GetDateDiffLHS reads.
		/// </summary>
		private static bool IsDateDiff(this string path)
		{
			return path.StartsWith("DATEDIFF(d, {0},{1})|");
		}

		/// <summary>
		/// True when an F plus 32 hex digits appears anywhere; IsDynamicExact needs the whole
		/// string to be the id, and IsDynamicColumn needs at least one character after it. Letter
		/// case is ignored in all three.
		/// </summary>
		private static bool IsDynamic(this string path)
		{
			return Regex.Match(path, @"F[0-9a-f]{32}.*", RegexOptions.IgnoreCase).Success;
		}

		private static bool IsDynamicExact(this string path)
		{
			return Regex.Match(path, @"^F[0-9a-f]{32}$", RegexOptions.IgnoreCase).Success;
		}

		private static bool IsDynamicColumn(this string path)
		{
			return Regex.Match(path, @"F[0-9a-f]{32}.+$", RegexOptions.IgnoreCase).Success;
		}

		/// <summary>
		/// Both bounds are wrapped as constant values.
		/// </summary>
		private static BetweenOperator NewBetweenOperator(CriteriaOperator opTest, object opBegin, object opEnd)
		{
			return new BetweenOperator
				        {
				            TestExpression = opTest,
				            BeginExpression = new ConstantValue(opBegin),
				            EndExpression = new ConstantValue(opEnd)
				        };
		}

		/// <summary>
		/// The right side is wrapped as a constant unless it is already an operator. The sentinel
		/// codes from ToBinaryOperatorType become function operators: -4 a "Like" function by name,
		/// -1 StartsWith, -3 EndsWith and -2 Contains; any real BinaryOperatorType gives a
		/// BinaryOperator.
		/// </summary>
		private static CriteriaOperator NewBinaryOperator(CriteriaOperator opLeft, object opRight, BinaryOperatorType opType)
		{
			var value = opRight as CriteriaOperator;

			if (value == null)
			{
				value = new ConstantValue(opRight);
			}

			if ((int)opType == Like)
            {
                return new FunctionOperator("Like", opLeft, value);
            }

			if ((int) opType == StartingWith)
			{
				return new FunctionOperator(FunctionOperatorType.StartsWith, opLeft, value);
			}

			if ((int)opType == EndingWith)
			{
				return new FunctionOperator(FunctionOperatorType.EndsWith, opLeft, value);
			}

			if ((int)opType == Containing)
			{
				return new FunctionOperator(FunctionOperatorType.Contains, opLeft, value);
			}
            
			return new BinaryOperator(opLeft, value, opType);
		}

		/// <summary>
		/// Builds a property path from a field name. The first segment is dropped when there are
		/// several, then each segment is rewritten: Date becomes DateTime and a trailing ID is
		/// removed, with FolderID shielded by a temporary token so it survives.
		/// "Occurrence.OccurrenceCategoryID" gives "OccurrenceCategory", "Occurrence.ReportDate"
		/// gives "ReportDateTime", "Occurrence.FolderID" gives "FolderID", and "Occurrence.ID"
		/// leaves only an empty segment, so the result is empty. A bare dynamic field id is
		/// returned unchanged.
		/// </summary>
		private static string TargetPath(this SimpleCondition source)
		{
			string fieldName = source.FieldName;
			if (string.IsNullOrWhiteSpace(fieldName))
			{
				return string.Empty;
			}

			if (fieldName.IsDynamicExact())
			{
				return fieldName;
			}

			var targetPath = fieldName;

			var results =
				(from s in ((targetPath.Split(new char[] {'.'}).Length == 1) ? targetPath.Split(new char[] { '.' }) : targetPath.Split(new char[] { '.' }).Skip(1))
				 select s.ChangeSuffix("FolderID", "TempToken")).ToList();

		    results = results.Select(s => s.ChangeSuffix("Date", "DateTime")).ToList();

		    results = results.Select(s => s.ChangeSuffix("ID", string.Empty)).ToList();

			results = results.Select(s => s.ChangeSuffix("TempToken", "FolderID")).ToList();

		    var validResults = results.Where(s => !string.IsNullOrEmpty(s)).ToList();

		    if (validResults.Any())
			{
                targetPath = validResults.Aggregate((s, t) => string.Format("{0}{1}{2}", s, '.', t));
			}
			else
			{
				targetPath = string.Empty;
			}

			return targetPath;
		}

		/// <summary>
		/// The switch uses the full code, so only the listed codes are mapped and any other code,
		/// Within for example, yields Equal. The string operators return the negative sentinels
		/// that NewBinaryOperator decodes.
		/// </summary>
		public static BinaryOperatorType ToBinaryOperatorType(this Operator code)
		{
			switch (code)
			{
				case Operator.EqualTo:
					return BinaryOperatorType.Equal;

				case Operator.NotEqualTo:
					return BinaryOperatorType.NotEqual;

				case Operator.LessThan:
					return BinaryOperatorType.Less;

				case Operator.NotLessThan:
					return BinaryOperatorType.GreaterOrEqual;

				case Operator.GreaterThan:
					return BinaryOperatorType.Greater;

				case Operator.NotGreaterThan:
					return BinaryOperatorType.LessOrEqual;

				case Operator.StartingWith:
					return (BinaryOperatorType)StartingWith;

                case Operator.Containing:
				    return (BinaryOperatorType) Containing;

				case Operator.EndingWith:
					return (BinaryOperatorType)EndingWith;

				case Operator.Like:
					return (BinaryOperatorType)Like;

			}
			return BinaryOperatorType.Equal;
		}

		/// <summary>
		/// And junctions give an And group, all others Or. Conditions sharing a collection path are
		/// first folded into subqueries; the rest are translated one by one through ToCriteria.
		/// With addContextPrefix, each simple child not already starting with the context gets it
		/// prepended, changing the condition object in place, and is translated with an empty
		/// context.
		/// </summary>
		private static CriteriaOperator ToCompoundCriteria(this CompoundCondition source, string context, bool addContextPrefix = false)
		{
		    GroupOperatorType opType = (source.Junction == Junction.And) ? GroupOperatorType.And : GroupOperatorType.Or;
            var result = new GroupOperator(opType);

			var collectionData = source.ToGroupedCollectionCriteria(context, opType);
			// An empty collection group is left out so it adds no empty operand.
			if (collectionData.Item1.Operands.Any())
			{
				result.Operands.Add(collectionData.Item1);
			}

			// Removes the conditions already folded into subqueries so none is translated twice.
			var prunedConditions = source.GetPrunedConditions(collectionData.Item2);
			result.Operands.AddRange(prunedConditions.Conditions.OfType<Condition>().Select(c=> 
			    {
			        var sc = c as SimpleCondition;
                    if (addContextPrefix && sc != null && !sc.FieldName.StartsWith(context))
			        {
                        sc.FieldName = string.Format("{0}.{1}", context, sc.FieldName);
			        }
			        return c.ToCriteria(addContextPrefix ? string.Empty : context);
			    }));
			return result;
		}

		/// <summary>
		/// Returns the source itself when nothing was removed; otherwise builds a new compound with
		/// the same junction, recursing into nested compounds and keeping each simple condition not
		/// listed in removed.
		/// </summary>
		private static CompoundCondition GetPrunedConditions(this CompoundCondition source, ICollection<Condition> removed)
		{
			if (removed == null || !removed.Any())
			{
				return source;
			}

			var compound = new CompoundCondition {Junction = source.Junction};
			foreach (var condition in source.Conditions.OfType<Condition>())
			{
				var compoundCondition = condition as CompoundCondition;
				if (compoundCondition != null)
				{
					var item = compoundCondition.GetPrunedConditions(removed);
					if (compoundCondition.Conditions.Count == item.Count)
					{
						compound.Conditions.Add(compoundCondition);
					}

					if (item.Conditions.Count > 0)
					{
						compound.Add(item);
					}
				}
				else if (!removed.Contains(condition))
				{
					compound.Add(condition);
				}
			}

			return compound;
		}

		/// <summary>
		/// The result is a Conjunction object carrying the given junction and holding cropped
		/// clones, so the originals keep their names.
		/// </summary>
		private static CompoundCondition ToCroppedCompoundCondition(this IEnumerable<SimpleCondition> group, Junction junction)
		{
			var compoundCondition = new Conjunction() { Junction = junction };

			foreach (var condition in group)
			{
				compoundCondition.Add(condition.Crop());
			}
			return compoundCondition;
		} 

		/// <summary>
		/// Flattens simple conditions: direct simple children, plus those of nested compounds that,
		/// flattened the same way, have the same junction. A nested compound with the other
		/// junction contributes none, so an Or inside an And is not merged.
		/// </summary>
		private static CompoundCondition GetSimpleConditions(this CompoundCondition source)
		{
			var result = new CompoundCondition {Junction = source.Junction};

			source.Conditions.OfType<SimpleCondition>()
				.ForEach(c => result.Add(c));

			source.Conditions.OfType<CompoundCondition>()
				.ForEach(c =>
				         	{
				         		var conds = c.GetSimpleConditions();
		
				         		if(conds != null && conds.Junction == result.Junction)
				         		{
				         			conds.Conditions.OfType<SimpleCondition>()
				         				.ForEach(sc => result.Add(sc));
		
				         		}
				         	});

			return result;
		} 

		private static IEnumerable<IGrouping<string, SimpleCondition>> GetGroupableConditions(this CompoundCondition source)
		{
			// Groups by the name up to the last dot and keeps groups of two or more:
			// "Occurrence.Notes.Text" and "Occurrence.Notes.Author" share the key
			// "Occurrence.Notes". Names without a dot share the empty key.
			var results = source.GetSimpleConditions().Conditions.OfType<SimpleCondition>()
				.GroupBy(
				c => !string.IsNullOrEmpty(c.FieldName) && c.FieldName.LastIndexOf('.') >= 0 ? c.FieldName.Substring(0, c.FieldName.LastIndexOf('.')) : string.Empty)
				.Where(g => g.Count() > 1);
			return results;
		} 

        /// <summary>
        /// For each groupable path, asks the TranslateCollection handler whether it is a
        /// collection. If so, empty, not-empty and multi-phrase Containing conditions become count
        /// tests, and when more than one grouped condition remains the group plus matching siblings
        /// becomes one ContainsOperator subquery. Returns those operators and the conditions they
        /// absorbed, which ToCompoundCriteria prunes.
        /// </summary>
        private static Tuple<GroupOperator, List<Condition>> ToGroupedCollectionCriteria(this CompoundCondition source, string context, GroupOperatorType opType)
		{
			var result = new GroupOperator(opType);
			var removed = new List<Condition>();

			var groups = source.GetGroupableConditions().ToList();
		    
			foreach (var group in groups)
			{
				// A fixed last segment is appended so the probe is a path one level below the
				// group key, for example
				// "ctx.Occurrence.Notes.ConditionTranslatorCollectionCheck".
				string contextPath = "ConditionTranslatorCollectionCheck";
				if (!string.IsNullOrEmpty(context))
				{
                    contextPath = string.Format("{0}.{1}.{2}", context, group.Key, contextPath);
				}
				else
				{
                    contextPath = string.Format("{0}.{1}", group.Key, contextPath);
				}
				// Only the first condition of the group is passed, with false as the third
				// argument.
				var args = new TranslateTargetPathEventArgs(group.First(), contextPath, false);
				OnTranslatingCollection(args);

				if (args.Modified)
				{
					var collectionName = args.TargetPath;
					var cc = group.ToCroppedCompoundCondition(source.Junction);
					var removedInternal = new List<Condition>();

					// Only direct simple children are checked here; conditions lifted from nested
					// compounds by GetSimpleConditions are grouped but not turned into count
					// tests.
					foreach (var c in source.Conditions.OfType<SimpleCondition>().Where(c => group.Contains(c)))
					{
						if (IsCollectionEmptyCondition(c))
						{
							result.Operands.Add(GetEmptyCollectionCriteria(collectionName));
							removedInternal.Add(c);
						}
						if (IsCollectionNotEmptyCondition(c))
						{
							result.Operands.Add(GetNotEmptyCollectionCriteria(collectionName));
							removedInternal.Add(c);
						}
						if (c.Code == Operator.Containing)
						{
							// Only a value with two or more quoted phrases becomes per-phrase
							// count aggregates; a single phrase is left for normal translation.
							var operands = GetContainsChildCollectionCriteriaOperands(c);
							if (operands.Count > 1)
							{
								var containsSubCriteria = new GroupOperator();
								foreach (var v in operands)
								{
									var contains = new AggregateOperand(collectionName, Aggregate.Count, NewBinaryOperator(GetLHS(c), v, BinaryOperatorType.Equal));
									containsSubCriteria.Operands.Add(contains);
								}
								result.Operands.Add(containsSubCriteria);
								removedInternal.Add(c);
							}
						}
					}

					// Example: a group of two where one is an empty test leaves 2 - 1 = 1
					// condition, so only the removed one is recorded and the other is translated
					// on its own. With two or more left, the whole group becomes one subquery so
					// its conditions are tested against the same collection element.
					if (cc.Conditions.Count - removedInternal.Count() <= 1)
					{
						removed.AddRange(removedInternal);
					}
					else
					{
						// Also pulls in direct simple children outside the group, not yet removed,
						// whose name starts with args.OriginalPath after removing the "context."
						// text, and adds cropped copies of them to the subquery.
						var additionalSimpleConditions = source.Conditions.OfType<SimpleCondition>()
							.Where(c => 
								!group.Contains(c) &&
								!removed.Contains(c) &&
								!removedInternal.Contains(c) &&
								c.FieldName.StartsWith(args.OriginalPath.Replace(string.Format("{0}.", context), string.Empty)));

						foreach (var c in additionalSimpleConditions)
						{
							cc.Add(c.Crop());
							removedInternal.Add(c);
						}

						// The first segment of the key, "Occurrence" for "Occurrence.Notes",
						// becomes the context; with addContextPrefix set, ToCompoundCriteria
						// prepends it to each cropped name before translating.
						var firstIndexOfPeriodInPath = group.Key.IndexOf('.');

						var firstPathPieceBeforeFirstPeriod = firstIndexOfPeriodInPath >= 0 ? 
							group.Key.Substring(0, firstIndexOfPeriodInPath) :
							 group.Key;

						var nestedCompound = new CompoundCondition() { Junction = source.Junction };
						cc.Conditions.OfType<SimpleCondition>().Except(removedInternal).ForEach(c => nestedCompound.Conditions.Add(c));

						var nestedCompoundContext = new GroupOperator(opType);
						nestedCompoundContext.Operands.Add(nestedCompound.ToCompoundCriteria(firstPathPieceBeforeFirstPeriod, true));

						result.Operands.Add(new ContainsOperator(new OperandProperty(collectionName), nestedCompoundContext));
						// Every grouped condition and every absorbed sibling is recorded once, so
						// GetPrunedConditions skips them.
						removed.AddRange(group);
						removedInternal.ForEach(c => { if (!removed.Contains(c)) { removed.Add(c); }});
					}
				}
			}

			return new Tuple<GroupOperator, List<Condition>>(result, removed);
		}

        /// <summary>
        /// Copies the values into an ArrayList so the rewrites below leave source.Values as they
        /// are; operandLength indexes the last value, the boundary. Relative operators and Period
        /// values are first turned into concrete range bounds, then midnight boundaries are widened
        /// to whole days, and finally a comparison is built.
        /// </summary>
        private static CriteriaOperator ToDateTimeCriteria(this SimpleCondition source)
		{
			var operands = new ArrayList(source.Values);
			int operandLength = operands.Count - 1;
			var op = source.Code;
			var baseOperator = op & ~Operator.Boxed;
			// positive is false for codes carrying the Boxed bit.
			var positive = baseOperator == op;
			object boundaryOperand;

			switch (baseOperator)
			{
				case Operator.Empty:
				case Operator.Null:
					// For dynamic fields the null test compares DynamicFieldGetValue with the
					// string "Is Null"; for other paths it is a NullOperator, negated for the
					// Boxed form.
					if (source.TargetPath().IsDynamic())
					{
						return NewBinaryOperator(
							GetLHS(source),
							"Is Null",
							positive ? BinaryOperatorType.Equal : BinaryOperatorType.NotEqual);
					}

					var result = new NullOperator(GetLHS(source));
					return positive ? result : !result;

				case Operator.LessThan:
				case Operator.GreaterThan:
				case Operator.Within:
				case Operator.UpTo:
				case Operator.Since:

					boundaryOperand = source.Values[operandLength];

					var isPeriodic = boundaryOperand is Period;

					// Within, UpTo and Since always use a range, while LessThan and GreaterThan
					// use one only when the boundary is a Period; a non-Period boundary for the
					// relative operators means today's range. The range is built from local
					// DateTime.Now at translation time.
					if (baseOperator == Operator.Within 
						|| baseOperator == Operator.UpTo 
						|| baseOperator == Operator.Since 
                        || isPeriodic)
					{
					    var now = DateTime.Now;

					    DateTimeRange dateRange;
					    if (isPeriodic)
						{
							var period = (Period)boundaryOperand;

							switch (period.Value)
							{
                                // These three Period values take their range from the period
                                // settings in LookupValues as well as the current time; all others
                                // use the current time alone.
                                case 524288:
                                case 2097152:
								case 4194304:
									dateRange = period.GetDateRange(now, source.LookupValues.GetPeriodValues());
									break;
								default:
									dateRange = period.GetDateRange(now);
									break;
							}
						}
						else
						{
							dateRange = Period.GetDay(now);
						}

						// LessThan compares with the range start and GreaterThan with its end.
						// Within becomes Between: with one value [P] the list becomes [start, end]
						// and operandLength moves to 1. UpTo becomes a negated GreaterThan on the
						// end, that is not after the end, and Since a negated LessThan on the
						// start, not before the start; flipping positive turns a Boxed UpTo or
						// Since back into the plain comparison.
						switch (baseOperator)
						{
							case Operator.LessThan:
								operands[operandLength] = dateRange.Start;
								break;
							case Operator.GreaterThan:
								operands[operandLength] = dateRange.End;
								break;
							case Operator.Within:
								operands[operandLength++] = dateRange.Start;
								operands.Add(dateRange.End);
								baseOperator = Operator.Between;
								break;
							case Operator.UpTo:
                                operands[operandLength] = dateRange.End;
                                baseOperator = Operator.GreaterThan;
                                positive = !positive;
                                break;
							case Operator.Since:
								operands[operandLength] = dateRange.Start;
                                baseOperator = Operator.LessThan;
                                positive = !positive;
                                break;
						}
					}
					break;
			}

			// The bitmask test selects EqualTo, GreaterThan and Between. A DateTime boundary at
			// midnight is read as a whole day and moved one day later: EqualTo D becomes D <= x <
			// D+1 (negated x < D or x >= D+1), GreaterThan D becomes x >= D+1, and Between a and D
			// becomes a <= x < D+1. A boundary with a time of day, or one that is not a DateTime,
			// falls through to the plain comparisons below.
			if ((baseOperator & (Operator.EqualTo | Operator.GreaterThan | Operator.Between)) != 0)
			{
				boundaryOperand = operands[operandLength];
				var boundary = boundaryOperand as DateTime?;

				if (boundary != null)
				{
					if (boundary.Value.TimeOfDay == TimeSpan.Zero)
					{
						boundary = ((DateTime)boundary).AddDays(1);

						if (baseOperator == Operator.EqualTo)
						{
							operands.Add(boundary);
						}
						else
						{
							operands[operandLength] = boundary;
						}

						if (baseOperator == Operator.GreaterThan)
						{
							return NewBinaryOperator(
								GetLHS(source),
								operands[0],
								positive ? BinaryOperatorType.GreaterOrEqual : BinaryOperatorType.Less);
						}
						else
						{
							return new GroupOperator(
								positive ? GroupOperatorType.And : GroupOperatorType.Or,
								 NewBinaryOperator(
								GetLHS(source),
								operands[0],
								positive ? BinaryOperatorType.GreaterOrEqual : BinaryOperatorType.Less),
								NewBinaryOperator(
								GetLHS(source),
								operands[1],
								positive ? BinaryOperatorType.Less : BinaryOperatorType.GreaterOrEqual));
						}
					}
				}
			}

			// Negated forms flip the comparison: LessThan becomes GreaterOrEqual, GreaterThan
			// becomes LessOrEqual, and Between is wrapped in Not. Any operator not handled here
			// yields null.
			switch (baseOperator)
			{
				case Operator.EqualTo:
					return NewBinaryOperator(
						GetLHS(source),
						operands[0],
						positive ? BinaryOperatorType.Equal : BinaryOperatorType.NotEqual);

				case Operator.LessThan:
					return NewBinaryOperator(
						GetLHS(source),
						operands[0],
						positive ? BinaryOperatorType.Less : BinaryOperatorType.GreaterOrEqual);

				case Operator.GreaterThan:
					return NewBinaryOperator(
						GetLHS(source),
						operands[0],
						positive ? BinaryOperatorType.Greater : BinaryOperatorType.LessOrEqual);

				case Operator.Between:
					var result = NewBetweenOperator(GetLHS(source), operands[0], operands[1]);
					return positive ? result : !result;
			}

			return null;
		}

        /// <summary>
        /// Non-dynamic paths go to the plain lookup builder. For a dynamic field the raw name is
        /// mapped by TranslateMetadataFieldPath and its metadata decides: a reference list switches
        /// the condition's DataType to MultipleReferenceOption in place and uses the list
        /// functions, anything else the fixed-list functions.
        /// </summary>
        private static CriteriaOperator ToFlatLookupCriteria(this SimpleCondition source)
        {
			if (!source.TargetPath().IsDynamic())
			{
				return source.ToNonDynamicFieldFlatLookupCriteria();
			}

			var args = new TranslateTargetPathEventArgs(source, source.FieldName);
			OnTranslatingFieldPath(args);

			var targetPath = args.TargetPath;
			var dataType = source.LookupValues.GetFieldMetadata(targetPath).FieldDataType;

			if (dataType == FieldDataType.ReferenceList)
			{
				source.DataType = DataType.MultipleReferenceOption;
				return source.ToDynamicFieldHierLookupCriteria();
			}

			return source.ToDynamicFieldFixedListCriteria();
        }

		/// <summary>
		/// Compares the reference id of the translated path: Empty and Null become a null test on
		/// the path, EqualTo an id comparison, and Within an equality on the first value read as an
		/// integer, because ToBinaryOperatorType maps Within to Equal. A Within without values or
		/// with a non-integer value yields null, as do other operators.
		/// </summary>
		private static CriteriaOperator ToNonDynamicFieldFlatLookupCriteria(this SimpleCondition source)
		{
			var args = new TranslateTargetPathEventArgs(source, source.TargetPath());
			OnTranslatingPath(args);

			string targetPath = args.TargetPath;

			Operator op = source.Code;
			Operator baseOperator = op & ~Operator.Boxed;
			bool positive = baseOperator == op;

			switch (baseOperator)
			{
				case Operator.Empty:
				case Operator.Null:
					if (!positive)
						return new NotOperator(new NullOperator(targetPath));
					return new NullOperator(targetPath);

				case Operator.EqualTo:
                    var operand = source.Values[0];
				    // Status values are compared against "OccurrenceStatus.ID" shifted up by one,
				    // so 2 becomes 3; a value of -1 becomes 0 and yields null, adding no criteria.
				    // Convert.ToInt32 throws on text that is not a number.
				    if (source.FieldName == "Occurrence.Status")
				    {
				        operand = Convert.ToInt32(operand) + 1;
				        if ((int)operand == 0)
				            return null;
                        return NewBinaryOperator(new OperandProperty("OccurrenceStatus.ID"), operand, op.ToBinaryOperatorType());
				    }

				    var opint = -1;
                    // An integer value may be a token, so "-3" becomes the current user id when a
                    // provider is set; other values are compared as given.
                    if (int.TryParse(operand.ToString(), out opint))
                        return NewBinaryOperator(GetReferenceOperand(source), TranslateToken(opint), op.ToBinaryOperatorType());
                    return NewBinaryOperator(GetReferenceOperand(source), operand, op.ToBinaryOperatorType());

				case Operator.Within:					
					if (source.Values.Count == 0)
					{
					    return null;
					}

                    int id;
                    if (!int.TryParse(source.Values[0].ToString(), out id))
                    {
                        return null;
                    }

					return NewBinaryOperator(GetReferenceOperand(source), id, op.ToBinaryOperatorType());
			}

			return null;
		}

		/// <summary>
		/// GetDynamicFieldFixedList
		/// This is a bit of a special case. This item is held in a dynamic field,
		/// but is NOT a reference querying a table - this function receives a provided
		/// list and thus returns its data types depending on the location of items in the list
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		private static CriteriaOperator ToDynamicFieldFixedListCriteria(this SimpleCondition source)
		{
			// Empty and Null mean the field value is "" or missing. EqualTo and Containing call
			// the fixed-list functions with the path, SQL type and escaped first value; a
			// non-string value becomes null through the as cast. A negated EqualTo means not equal
			// or no value, so items without the field still match; a negated Containing is a plain
			// Not.
			var args = new TranslateTargetPathEventArgs(source, source.TargetPath());
			OnTranslatingPath(args);

			string targetPath = args.TargetPath;

			Operator op = source.Code;
			Operator baseOperator = op & ~Operator.Boxed;
			bool positive = baseOperator == op;

			switch (baseOperator)
			{
				case Operator.Empty:
				case Operator.Null:
					return GetEmptyOperator("", positive, targetPath, source);

				case Operator.EqualTo:
					CriteriaOperator operand1 =
						new FunctionOperator(
							FunctionOperatorType.CustomNonDeterministic,
							new OperandValue("DynamicFieldFixedListEqualTo"),
							new ConstantValue(targetPath),
							new ConstantValue(source.DataType.ToSqlDataType()),
							new ConstantValue((source.Values[0] as string).Escape()));

					if (positive)
					{
						return operand1;
					}

					operand1 = new NotOperator(operand1);
					var operand2 = source.GetNullCriteria(true, targetPath);

					var criteria =
						new GroupOperator(
							GroupOperatorType.Or,
							operand1,
							operand2);
					return criteria;

				case Operator.Containing:

					CriteriaOperator operand =
						new FunctionOperator(
							FunctionOperatorType.CustomNonDeterministic,
							new OperandValue("DynamicFieldFixedListContaining"),
							new ConstantValue(targetPath),
							new ConstantValue(source.DataType.ToSqlDataType()),
							new ConstantValue((source.Values[0] as string).Escape()));

					return positive ? operand : new NotOperator(operand);
			}

			return null;
		}

		/// <summary>
		/// isEmptyOperator true gives LHS = value or no value; false gives LHS &lt;&gt; value and
		/// has a value. ToDynamicFieldFixedListCriteria passes "" and
		/// ToDynamicFieldHierLookupCriteria passes "-1" as the empty value.
		/// </summary>
		private static CriteriaOperator GetEmptyOperator(string emptyComparisonValue, bool isEmptyOperator, string targetPath, SimpleCondition source)
		{
			CriteriaOperator binaryOperator = NewBinaryOperator(GetLHS(source), emptyComparisonValue, isEmptyOperator ? BinaryOperatorType.Equal : BinaryOperatorType.NotEqual);
			CriteriaOperator nullOperator = source.GetNullCriteria(isEmptyOperator, targetPath);
			GroupOperatorType type = isEmptyOperator ? GroupOperatorType.Or : GroupOperatorType.And;
			return new GroupOperator(type, binaryOperator, nullOperator);
		}

		/// <summary>
		/// hasValueOperator true yields IsNull over DynamicFieldGetValue(path, SQL type) and false
		/// yields its negation; GetEmptyOperator passes true for the empty test.
		/// </summary>
		private static CriteriaOperator GetNullCriteria(this SimpleCondition source, bool hasValueOperator, string targetPath)
		{
			CriteriaOperator dynamicFieldGetValue = new FunctionOperator
				                   (
				                   FunctionOperatorType.CustomNonDeterministic,
				                   new OperandValue("DynamicFieldGetValue"),
				                   new ConstantValue(targetPath),
				                   new ConstantValue(source.DataType.ToSqlDataType()));
			CriteriaOperator equalsNull =
				new FunctionOperator(FunctionOperatorType.IsNull, new CriteriaOperator[] { dynamicFieldGetValue });
			if (!hasValueOperator)
			{
				equalsNull = new NotOperator(equalsNull);
			}
			return equalsNull;
		}

		/// <summary>
		/// Dynamic paths use the reference-list functions; other paths use property comparisons.
		/// </summary>
		private static CriteriaOperator ToHierLookupCriteria(this SimpleCondition source)
		{
			if (!source.TargetPath().IsDynamic())
			{
				return source.ToNonDynamicFieldHierLookupCriteria();
			}

			return source.ToDynamicFieldHierLookupCriteria();
		}

		private static CriteriaOperator ToNonDynamicFieldHierLookupCriteria(this SimpleCondition source)
		{
			var args = new TranslateTargetPathEventArgs(source, source.TargetPath());
			OnTranslatingPath(args);

			var targetPath = args.TargetPath;

			var op = source.Code;
			var baseOperator = op & ~Operator.Boxed;
			// Unlike the other builders, this flag is true for the Boxed form, so Empty gives "is
			// null" and its negated form "is not null", and it is passed straight to
			// GetHierarchicalOperator as the invert flag.
			var positive = baseOperator != op;

			switch (baseOperator)
			{
				case Operator.Empty:
				case Operator.Null:
					return CriteriaOperator.Parse(targetPath + (positive ? " is not null" : " is null"));

				case Operator.EqualTo:
                    int tempToken;
                    // A non-integer value becomes -1 and is compared as an id; the value is not
                    // token-translated here.
                    if (!int.TryParse(source.Values[0].ToString(), out tempToken))
                    {
                        tempToken = -1;
                    }
				    
				    return NewBinaryOperator(GetReferenceOperand(source), tempToken, op.ToBinaryOperatorType());

				case Operator.Within:
					return source.GetHierarchicalOperator(positive);
			}

			return null;
		}

		/// <summary>
		/// Matches a node and its descendants: the reference id equals the value, or the calculated
		/// field of the target is like the calculated path of the value. A list id in the name such
		/// as "/12" adds a test that the list field's ID equals 12, and a bare "/" parses to 0. A
		/// value that is not an integer, or is -1, makes the whole result null even when a list
		/// test was built.
		/// </summary>
		private static CriteriaOperator GetHierarchicalOperator(this SimpleCondition source, bool invertCriteria)
		{
			var args = new TranslateTargetPathEventArgs(source, source.TargetPath());
			OnTranslatingPath(args);

			string targetPath = args.TargetPath;

			var criteriaOperators = new List<CriteriaOperator>();
			Match match = Regex.Match(source.FieldName, UserDefinedListIdRegEx);

			if (match.Success)
			{
                var listFieldName = source.GetReferenceListFieldName();
				int id;
				int.TryParse(match.Value.Replace("/", string.Empty), out id);

			    criteriaOperators.Add(
					NewBinaryOperator(new OperandProperty($"{targetPath}.{listFieldName}.ID"),
					id,
					BinaryOperatorType.Equal));
			}

		    int tempToken;
            if (!int.TryParse(source.Values[0].ToString(), out tempToken))
            {
                tempToken = -1;
            }
            if (tempToken == -1)
		    {
		        return null;
		    }

			var tempTokenMatch = NewBinaryOperator(source.GetReferenceOperand(),
				tempToken,
				BinaryOperatorType.Equal);

			// like @targetPath.@calculatedfieldName, pathStr & '%')
			var recursiveMatch =
				new FunctionOperator(
					"Like",
                    new OperandProperty($"{targetPath}.{source.GetCalculatedFieldName()}"),
					(CriteriaOperator)(source.GetCalculatedPath().Escape() + @"\%"));

			// The recursive branch is a "Like" function on targetPath.calculatedField with the
			// escaped calculated path followed by the literal \% suffix, ORed with the direct id
			// match.
			criteriaOperators.Add(
				new GroupOperator(GroupOperatorType.Or, tempTokenMatch, recursiveMatch));

			// With one operator, inversion is a single Not. With a list test, the pieces are
			// joined by And and each negated on its own, so the inverted form is not in the list
			// and not under the node.
			if (criteriaOperators.Count == 1)
			{
				return invertCriteria ? new NotOperator(criteriaOperators[0]) : criteriaOperators[0];
			}

			var groupedResult = new GroupOperator {OperatorType = GroupOperatorType.And};

			criteriaOperators.ForEach(c => groupedResult.Operands.Add(
			                               invertCriteria ? 
			                               new UnaryOperator(UnaryOperatorType.Not, c) : 
			                               c)
				);

			return groupedResult;
		}

		/// <summary>
		/// Points the comparison at an id: "OccurrenceCategory" becomes "OccurrenceCategory.ID",
		/// while a path already ending in ID, FolderID included, is used as is.
		/// </summary>
		private static OperandProperty GetReferenceOperand(this SimpleCondition condition)
		{
			var args = new TranslateTargetPathEventArgs(condition, condition.TargetPath());
			OnTranslatingPath(args);

			var targetPath = args.TargetPath;

            if (targetPath.EndsWith("FolderID"))
            {
                return new OperandProperty(targetPath);
            }

            return !targetPath.EndsWith("ID") ? new OperandProperty(targetPath + ".ID") : new OperandProperty(targetPath);
		}

		/// <summary>
		/// Empty uses "-1" as the empty value; EqualTo, Within and Containing call the
		/// reference-list functions with the reference type name, path, SQL type and raw first
		/// value, with negated forms wrapped in Not. Null and other operators yield null.
		/// </summary>
		private static CriteriaOperator ToDynamicFieldHierLookupCriteria(this SimpleCondition source)
		{
			var args = new TranslateTargetPathEventArgs(source, source.TargetPath());
			OnTranslatingPath(args);

			var targetPath = args.TargetPath;

			var op = source.Code;
			var baseOperator = op & ~Operator.Boxed;
			var positive = baseOperator == op;

			switch (baseOperator)
			{
				case Operator.Empty:
					return GetEmptyOperator("-1", positive, targetPath, source);

				case Operator.EqualTo:

					CriteriaOperator operand1 =
						new FunctionOperator(
							FunctionOperatorType.CustomNonDeterministic,
							new OperandValue("DynamicFieldReferenceListEqualTo"),
							new ConstantValue(
                                source.LookupValues.GetReferenceTypeName(source.FieldName)),
							new ConstantValue(targetPath),
							new ConstantValue(source.DataType.ToSqlDataType()),
							new ConstantValue(source.Values[0]));

					return positive ? operand1 : new NotOperator(operand1);

				case Operator.Within:

					CriteriaOperator operand2 =
						new FunctionOperator(
							FunctionOperatorType.CustomNonDeterministic,
							new OperandValue("DynamicFieldReferenceListWithin"),
							new ConstantValue(
								source.LookupValues.GetReferenceTypeName(source.FieldName)),
							new ConstantValue(targetPath),
							new ConstantValue(source.DataType.ToSqlDataType()),
							new ConstantValue(source.Values[0]));

					return positive ? operand2 : new NotOperator(operand2);

				case Operator.Containing:

					CriteriaOperator operand3 =
						new FunctionOperator(
							FunctionOperatorType.CustomNonDeterministic,
							new OperandValue("DynamicFieldReferenceListContaining"),
							new ConstantValue(
								source.LookupValues.GetReferenceTypeName(source.FieldName)),
							new ConstantValue(targetPath),
							new ConstantValue(source.DataType.ToSqlDataType()),
							new ConstantValue(source.Values[0]));

					return positive ? operand3 : new NotOperator(operand3);
			}

			return null;
		}

		/// <summary>
		/// Column comparisons on a reference list held in a dynamic field; the four value operators
		/// are negated with Not, while Empty passes the positive flag to the function instead.
		/// Other operators yield null.
		/// </summary>
		private static CriteriaOperator ToDynamicFieldColumnLookupCriteria(this SimpleCondition source)
		{
			var args = new TranslateTargetPathEventArgs(source, source.TargetPath());
			OnTranslatingPath(args);

			var targetPath = args.TargetPath;

			var op = source.Code;
			var baseOperator = op & ~Operator.Boxed;
			var positive = baseOperator == op;

			switch (baseOperator)
			{
				case Operator.EqualTo:

					CriteriaOperator operand1 =
						new FunctionOperator(
							FunctionOperatorType.CustomNonDeterministic,
							new OperandValue("DynamicFieldReferenceListColumnEqualTo"),
							new ConstantValue(
								source.LookupValues.GetReferenceTypeName(source.FieldName)),
							new ConstantValue(targetPath),
							new ConstantValue(source.DataType.ToSqlDataType()),
							new ConstantValue(source.Values[0]));

					return positive ? operand1 : new NotOperator(operand1);

				case Operator.Containing:

					CriteriaOperator operand2 =
						new FunctionOperator(
							FunctionOperatorType.CustomNonDeterministic,
							new OperandValue("DynamicFieldReferenceListColumnContaining"),
							new ConstantValue(
								source.LookupValues.GetReferenceTypeName(source.FieldName)),
							new ConstantValue(targetPath),
							new ConstantValue(source.DataType.ToSqlDataType()),
							new ConstantValue(source.Values[0]));

					return positive ? operand2 : new NotOperator(operand2);

				case Operator.StartingWith:

					CriteriaOperator operand3 =
						new FunctionOperator(
							FunctionOperatorType.CustomNonDeterministic,
							new OperandValue("DynamicFieldReferenceListColumnStartingWith"),
							new ConstantValue(
								source.LookupValues.GetReferenceTypeName(source.FieldName)),
							new ConstantValue(targetPath),
							new ConstantValue(source.DataType.ToSqlDataType()),
							new ConstantValue(source.Values[0]));

					return positive ? operand3 : new NotOperator(operand3);

				case Operator.EndingWith:

					CriteriaOperator operand4 =
						new FunctionOperator(
							FunctionOperatorType.CustomNonDeterministic,
							new OperandValue("DynamicFieldReferenceListColumnEndingWith"),
							new ConstantValue(
								source.LookupValues.GetReferenceTypeName(source.FieldName)),
							new ConstantValue(targetPath),
							new ConstantValue(source.DataType.ToSqlDataType()),
							new ConstantValue(source.Values[0]));

					return positive ? operand4 : new NotOperator(operand4);

				case Operator.Empty:

					CriteriaOperator operand5 =
						new FunctionOperator(
							FunctionOperatorType.CustomNonDeterministic,
							new OperandValue("DynamicFieldReferenceListColumnEmpty"),
							new ConstantValue(
								source.LookupValues.GetReferenceTypeName(source.FieldName)),
							new ConstantValue(targetPath),
							new ConstantValue(source.DataType.ToSqlDataType()),
							new ConstantValue(positive));

					return operand5;
			}

			return null;
		}

		private static CriteriaOperator ToLogicalCriteria(this SimpleCondition source)
		{
			var op = source.Code;

			bool target;
            // A single value that parses as a bool turns EqualTo or NotEqualTo into True or False
            // on a clone, leaving the caller's condition as it was: NotEqualTo false becomes True.
            // Any other operator with such a value throws NotSupportedException.
            if (source.Values.Count == 1 && bool.TryParse(source.GetValue(0).ToString(), out target))
            {
                switch (op)
                {
                    case (Operator.EqualTo):
                        op = target ? Operator.True : Operator.False;
                        break;
                    case (Operator.NotEqualTo):
                        op = target ? Operator.False : Operator.True;
                        break;

                    default:
                        throw new NotSupportedException();
                }
				
                var clone = source.FullClone();
                clone.Code = op;
					
                source = clone;
            }

            var baseOperator = op & ~Operator.Boxed;
			var positive = baseOperator == op;

			var args = new TranslateTargetPathEventArgs(source, source.TargetPath());
			OnTranslatingPath(args);

			var targetPath = args.TargetPath;

			// The switch uses the code unmasked, so only the listed codes produce criteria and
			// others yield null. True and False compare against false: with the Boxed bit clear
			// the test is LHS <> false, with it set LHS = false.
			switch (op)
			{
				case Operator.Empty:
				case Operator.Null:
					return new NullOperator(targetPath);

				case Operator.NotEmpty:
				case Operator.NotNull:
					return new NotOperator(new NullOperator(targetPath));

				case Operator.True:
				case Operator.False:
					return NewBinaryOperator(
						source.GetLHS(),
						false,
						positive ? BinaryOperatorType.NotEqual : BinaryOperatorType.Equal);

			}

			return null;
		}

		/// <summary>
		/// Between uses the first two values and is wrapped in Not unless the code is exactly
		/// Between. Containing is a bit test: LHS 6 with value 2 gives 6 &amp; 2 = 2, not 0, so it
		/// matches, and the negated form requires 0. Other codes compare the first value using
		/// ToBinaryOperatorType.
		/// </summary>
		private static CriteriaOperator ToNumericCriteria(this SimpleCondition source)
		{
			var op = source.Code;
			IList values = source.Values;

			switch (op & ~Operator.Boxed)
			{
				case (Operator.Between):
					var result = NewBetweenOperator(source.GetLHS(), values[0], values[1]);
					return op != Operator.Between ? (CriteriaOperator)new NotOperator(result) : result;

				case (Operator.Containing):
					return NewBinaryOperator(
						NewBinaryOperator(
							source.GetLHS(),
							values[0],
							BinaryOperatorType.BitwiseAnd),
						0,
						op == Operator.Containing ? BinaryOperatorType.NotEqual : BinaryOperatorType.Equal);
			}

			return NewBinaryOperator(source.GetLHS(), values[0], op.ToBinaryOperatorType());
		}

        #region Collection Extensions

	    /// <summary>
	    /// True when the collection has no elements.
	    /// </summary>
	    private static CriteriaOperator GetEmptyCollectionCriteria(string collectionName)
	    {
	        return new BinaryOperator(
	            new AggregateOperand(collectionName, Aggregate.Count),
	            new OperandValue(0),
	            BinaryOperatorType.Equal);
	    }

	    /// <summary>
	    /// True when the collection has at least one element.
	    /// </summary>
	    private static CriteriaOperator GetNotEmptyCollectionCriteria(string collectionName)
	    {
	        return new BinaryOperator(
	            new AggregateOperand(collectionName, Aggregate.Count),
	            new OperandValue(0),
	            BinaryOperatorType.Greater);
	    }

	    /// <summary>
	    /// Takes the quoted phrases of the first value without their quotes: the value "a" "b"
	    /// gives a and b.
	    /// </summary>
	    private static List<string> GetContainsChildCollectionCriteriaOperands(SimpleCondition source)
		{
			return Regex.Matches(source.Values[0].ToString(), ContainsChildCollectionCriteriaRegex)
				.Cast<Match>().Select(m => m.Value.Replace(@"""", string.Empty)).ToList();
		}
        
	    private static CriteriaOperator GetCollectionContainsCriteria(string collectionName, CriteriaOperator nestedCriteria)
	    {
	        return new ContainsOperator(new OperandProperty(collectionName), nestedCriteria);
	    }

        /// <summary>
        /// Empty and not-empty tests come first, then multi-phrase Containing. Without the All
        /// quantifier the condition, translated with no context, becomes an any-element subquery.
        /// With All the collection must be non-empty and, when the inner predicate was not itself a
        /// collection test, the count of elements failing it must be 0; when it was a collection
        /// test, the count of matching elements must exceed 0.
        /// </summary>
        private static CriteriaOperator GetCollectionCriteria(SimpleCondition source, string collectionName)
	    {
	        if (IsCollectionEmptyCondition(source))
	        {
	            return GetEmptyCollectionCriteria(collectionName);
	        }
	        if (IsCollectionNotEmptyCondition(source))
	        {
	            return GetNotEmptyCollectionCriteria(collectionName);
	        }

	        const Quantifier CHECK_ALL = Quantifier.All;
        
	        if (source.Code == Operator.Containing)
	        {
	            var operands = GetContainsChildCollectionCriteriaOperands(source);
	            if (operands.Count > 1)
	            {
	                var containsSubCriteria = new GroupOperator();
	                foreach (var v in operands)
	                {
	                    var contains = new AggregateOperand(collectionName, Aggregate.Count, NewBinaryOperator(GetLHS(source), v, BinaryOperatorType.Equal));
	                    containsSubCriteria.Operands.Add(contains);
	                }

	                return containsSubCriteria;
	            }
	        }
        
	        if (source.Quantifier != CHECK_ALL)
	        {
	            return GetCollectionContainsCriteria(collectionName, source.ToSimpleCriteria(string.Empty));
	        }

	        // Receives ToSimpleCriteria's hasCollection flag.
	        bool positiveMatch;
	        var predicate = source.ToSimpleCriteria(string.Empty, out positiveMatch);
	        var predicateOperatorType = BinaryOperatorType.Greater;
	        if (!positiveMatch)
	        {
	            predicate = predicate.Not();
	            predicateOperatorType = BinaryOperatorType.Equal;
	        }

	        var predicateCount =
	            new BinaryOperator(
	                new AggregateOperand(collectionName, Aggregate.Count, predicate),
	                new OperandValue(0),
	                predicateOperatorType);

	        return new GroupOperator(
	            GetNotEmptyCollectionCriteria(collectionName),
	            predicateCount);
	    }
#endregion

	    /// <summary>
	    /// Overload that discards whether a collection was found.
	    /// </summary>
	    private static CriteriaOperator ToSimpleCriteria(this SimpleCondition source, string context)
		{
			bool hasCollection;
			return ToSimpleCriteria(source, context, out hasCollection);
		}
		/// <summary>
		/// Returns null for null conditions and XmlFieldExists codes. Otherwise the name is
		/// prefixed with the context, list ids are stripped and the collection check is tried; when
		/// the path is no collection, the data type picks a builder, and for dynamic fields that
		/// result is joined with a DynamicFieldExists test.
		/// </summary>
		private static CriteriaOperator ToSimpleCriteria(this SimpleCondition source, string context, out bool hasCollection)
        {
			hasCollection = false;

            if (Condition.Null(source))
            {
                return null;
            }

            if ((source.Code & ~Operator.Boxed) == Operator.XmlFieldExists)
            {
                return null;
            }
            
			// Stays true when the name already starts with the context, marking it as a full path
			// whose first segment Crop may drop; false when the context is added here. Example:
			// context "Occurrence" with "Notes.Text" gives "Occurrence.Notes.Text" and false.
			bool targetPath = true;
			string contextFieldName = source.FieldName;
			if (!string.IsNullOrEmpty(context) && !contextFieldName.StartsWith(context + "."))
			{
				// translate to target path form if not translated from compound.
				contextFieldName = context + "." + contextFieldName;
				targetPath = false;
			}

			contextFieldName = StripAnalysisListIdPostfix(contextFieldName);

			// need to determine if this 'field path' is actually a collection, and if we therefore need a 
			// subquery that tests a supsequent property of elements in that collection. 
			var args = new TranslateTargetPathEventArgs(source, contextFieldName, targetPath);

			OnTranslatingCollection(args);

			// The handler's Crop flag decides whether the condition loses its first segment before
			// being tested inside the collection.
			if (args.Modified)
			{
				hasCollection = true;
				return GetCollectionCriteria(
					args.Crop ? source.Crop() : source,
					args.TargetPath);
			}

			// Each key holds one dot and is matched with a trailing dot, so at most one entry can
			// match; "Occurrence.OccurrenceNote.Text" maps to Notes, and when the name was already
			// a full path the condition is cropped to "OccurrenceNote.Text" before the collection
			// test.
			foreach (var item in mCollections
				.Where(pair => contextFieldName.StartsWith(pair.Key + '.'))
				.Select(pair => pair.Value))
			{
			    hasCollection = true;
				return GetCollectionCriteria(targetPath ? source.Crop() : source, item);
			}



			// The metadata type wins; Unknown falls back to inference from operator and value.
			var dataType = source.DataType;
			CriteriaOperator result;

			// determine criteria type from sibling conditions if none is given
			if (dataType == DataType.Unknown)
			{
				dataType = source.GetDataType();
			}

			switch (dataType)
			{
				case DataType.YesNo:
				case DataType.Boolean:
				case DataType.NotApplicable:
					result = source.ToLogicalCriteria();
					break;

				case DataType.Number:
				case DataType.Integer:
				case DataType.Decimal:
				case DataType.Float:
				case DataType.Money:
				case DataType.Currency:
				case DataType.FixedPoint:
					result = source.ToNumericCriteria();
					break;

				case DataType.Text:
				case DataType.String:
				case DataType.MemoText:
				case DataType.Memo:
					result = source.ToStringCriteria();
					break;

				case DataType.DateTime:
					result = source.ToDateTimeCriteria();
					break;

				case DataType.ReferenceText:
				case DataType.WritableReference:
				case DataType.ReferenceDate:
					result = source.ToFlatLookupCriteria();
					break;

				case DataType.MultipleReferenceOption:
				case DataType.WritableHierarchyReference:
					result = source.ToHierLookupCriteria();
					break;
					
                // An unresolvable type is sent to the CustomSql function with the raw field name.
                // (The data types that the metadata gives fields share the cases above.)
                default:
                     result = new FunctionOperator(
						FunctionOperatorType.CustomNonDeterministic,
						new OperandValue("CustomSql"),
						new ConstantValue(source.FieldName));
					break;
			}

			// For dynamic fields the builder's criteria is additionally combined with a test that
			// the field exists.
			string path = source.TargetPath();

			if (!path.IsDynamic())
			{
				return result;
			}

			var pathArgs = new TranslateTargetPathEventArgs(source, path);
			OnTranslatingPath(pathArgs);

			path = pathArgs.TargetPath;

			var op = source.Code;
			var baseOperator = op & ~Operator.Boxed;
			var isPositive = baseOperator == op;

			CriteriaOperator customResult =
				new FunctionOperator(
					FunctionOperatorType.CustomNonDeterministic,
					new OperandValue("DynamicFieldExists"),
					new ConstantValue(path));

			// Positive codes need the field to exist and the builder's criteria to hold, joined by
			// And; negated codes accept a missing field through Not exists joined by Or. A plain
			// Empty is flipped into the Or form, since an absent field counts as empty, and its
			// Boxed form into the And form.
			if (baseOperator == Operator.Empty)
			{
				isPositive = !isPositive;
			}

			GroupOperatorType groupOpType;
			if (isPositive)
			{
				groupOpType = GroupOperatorType.And;
			}
			else
			{
				groupOpType = GroupOperatorType.Or;
				customResult = new NotOperator(customResult);
			}

			// When the builder produced nothing, only the existence test remains.
			return result == null
				? customResult
				: new GroupOperator(groupOpType, customResult, result);
            
		}

		/// <summary>
		/// Removes every slash-and-digits run: "Occurrence.List/12.Name" becomes
		/// "Occurrence.List.Name".
		/// </summary>
		private static string StripAnalysisListIdPostfix(string contextFieldName)
		{
			string replacementString = Regex.Replace(contextFieldName, UserDefinedListIdRegEx, match => string.Empty);
			return replacementString;
		}

		/// <summary>
		/// Type names passed as text to the custom SQL functions; any type not listed gets
		/// nvarchar(max).
		/// </summary>
		private static string ToSqlDataType(this DataType dataType)
		{
			switch (dataType)
			{
				case DataType.YesNo: return "bit";
				case DataType.Number: return "bigint";
				case DataType.Decimal: return "float";
				case DataType.Money: return "money";
				case DataType.DateTime: return "datetime";
				case DataType.Text: return "nvarchar(max)";
				case DataType.MemoText: return "ntext";
				case DataType.ReferenceText: return "nvarchar(max)";
				case DataType.MultipleReferenceOption: return "nvarchar(max)";
				case DataType.ReferenceDate: return "nvarchar(max)";
				case DataType.NotApplicable: return "image";
			}
			return "nvarchar(max)";
		}

		/// <summary>
		/// Removes at most one trailing dot.
		/// </summary>
		private static void StripInvalidEnding(this SimpleCondition source)
		{
			if (source.FieldName.EndsWith("."))
			{
				source.FieldName = source.FieldName.Substring(0, source.FieldName.Length - 1);
			}
		}

		/// <summary>
		/// Re-infers the type from operator and value alone, used after the name has changed.
		/// </summary>
		private static void RefreshDataType(this SimpleCondition soruce)
		{
			soruce.DataType = GetDataType(soruce);
		}

		/// <summary>
		/// Dynamic column paths go to the column functions. Negated text operators become Not of
		/// the base operator on a clone. Otherwise the first value, or "" when there is none, is
		/// compared after CustomiseCriteria may replace the whole criteria or supply the right
		/// side. Containing splits the value into words and quoted phrases with one Contains clause
		/// each. A null value supports only EqualTo and NotEqualTo, as null tests; anything else
		/// throws NotSupportedException.
		/// </summary>
		private static CriteriaOperator ToStringCriteria(this SimpleCondition source)
		{

			string fieldPath = source.TargetPath();

			if (fieldPath.IsDynamicColumn())
			{
				return source.ToDynamicFieldColumnLookupCriteria();
			}

			var op = source.Code;
			switch (op)
			{
				case Operator.NotStartingWith:
				case Operator.NotEndingWith:
				case Operator.NotContaining:
				case Operator.NotLike:
				case Operator.NotEmpty:

					var baseOperator = op & ~Operator.Boxed;
					var baseCondition = source.FullClone();
					baseCondition.Code = baseOperator;

					return new NotOperator(baseCondition.ToStringCriteria());

				default:

					// Example: Empty with no values gives "", which escapes to "", and
					// ToBinaryOperatorType maps Empty to Equal, so the result is LHS = "".
					var value = source.Values != null && source.Values.Count > 0 ? source.Values[0] : string.Empty;
					if (value != null)
					{
                        var args = new CustomCriteriaEventArgs(source);
                        OnCustomiseCriteria(args);

                        if (args.Criteria != null && args.ReplaceWholeExpression)
                        {
                            return args.Criteria;
                        }
                        
					    if (op != Operator.Containing)
					    {
						    // A handler's Criteria that does not replace the whole expression is
						    // used as the right side instead of the escaped value.
						    var result = args.Criteria ?? (CriteriaOperator)GetLikeRHS(op, value.ToString());
						    return NewBinaryOperator(source.GetLHS(), result, source.Code.ToBinaryOperatorType());
					    }

					    // Example: the value red "dark blue" gives red and dark blue; GetLikeRHS
					    // leaves Containing values unescaped.
					    var containsOperands = Regex.Matches(value.ToString(),
						    ContainsWithQuotesRegex)
							.Cast<Match>().Select(m => m.Value.Replace(@"""", string.Empty)).ToList();

					    // The clauses are joined in a GroupOperator of the default type.
					    var multiContainsResult = new GroupOperator();
					    foreach (var operand in containsOperands)
					    {
						    var containsClause = NewBinaryOperator(source.GetLHS(),
							    op.GetLikeRHS(operand),
							    source.Code.ToBinaryOperatorType());
						    multiContainsResult.Operands.Add(containsClause);
					    }

					    return multiContainsResult;
					}

					if (op == Operator.EqualTo)
					{
						return new NullOperator(source.GetLHS());
					}

                    if (op == Operator.NotEqualTo)
					{
						return new NotOperator(new NullOperator(source.GetLHS()));
					}

				break;
			}

			throw new NotSupportedException();
		}

		#endregion
		#endregion

        #region Events

		/// <summary>
		/// Each On method calls its handler only when one is set; with none, the args keep the path
		/// they were built with.
		/// </summary>
		private static void OnTranslatingFieldPath(TranslateTargetPathEventArgs args)
		{
			if (TranslateMetadataFieldPath != null)
			{
				TranslateMetadataFieldPath(args);
			}
		}

		private static void OnTranslatingPath(TranslateTargetPathEventArgs args)
		{
			if (TranslatePath != null)
			{
				TranslatePath(args);
			}
		}

		private static void OnTranslatingCollection(TranslateTargetPathEventArgs args)
		{
			if (TranslateCollection != null)
			{
				TranslateCollection(args);
			}
		}

        private static void OnCustomiseCriteria(CustomCriteriaEventArgs args)
        {
            if (CustomiseCriteria != null)
            {
                CustomiseCriteria(args);
            }
        }

        #endregion

		#region DesignTime Code
		/// <summary>
		/// Applied in this order, every check but the first needing DataType still Unknown after
		/// InitDataTypes: a "not empty" condition coded NotNull gets NotEmpty; a name ending in a
		/// field id plus a dot loses the dot and has its type re-inferred; a remaining dynamic
		/// field reference becomes Text; a managed-list equality becomes ReferenceText with its
		/// list id removed; a dbo function comparison becomes Text. A type set by one check stops
		/// the later ones.
		/// </summary>
		private static void CorrectInvalidMetadata(this SimpleCondition simpleCond)
		{
			if (InvalidNotEmptyCode(simpleCond))
			{
				simpleCond.Code = Operator.NotEmpty;
			}

			if (EndsWithPeriod(simpleCond))
			{
				StripInvalidEnding(simpleCond);
				RefreshDataType(simpleCond);
			}

			if (DynamicFieldRefProperty(simpleCond))
				simpleCond.DataType = DataType.Text;

			if (IsManagedListCondition(simpleCond))
			{
				simpleCond.DataType = DataType.ReferenceText;
				// Example: "Occurrence.List/12.Name" becomes "Occurrence.List.Name" and then, with
				// ID inserted before the last dot, "Occurrence.ListID.Name".
				simpleCond.FieldName =
					Regex.Replace(
						simpleCond.FieldName, UserDefinedListIdRegEx, string.Empty);

				simpleCond.FieldName = simpleCond.FieldName.Insert(simpleCond.FieldName.LastIndexOf('.'), "ID");
			}

			if (IsSqlFunction(simpleCond))
			{
				simpleCond.DataType = DataType.Text;
			}

	    }

		/// <summary>
		/// Matches EqualTo on a name ending in ".ID" whose single value is a Field with a Format
		/// starting "dbo.".
		/// </summary>
		private static Func<SimpleCondition, bool> IsSqlFunction
		{
			get
			{
				return simpleCond => 
					simpleCond.DataType == DataType.Unknown && 
					simpleCond.Code == Operator.EqualTo &&
					simpleCond.FieldName.EndsWith(".ID") &&
					simpleCond.Values.Count == 1 &&
					simpleCond.Values[0] is Field &&
					(simpleCond.Values[0] as Field).Format.StartsWith("dbo.");
			}
		}

		/// <summary>
		/// Names holding a dynamic field id with a character on each side and not ending in ".ID".
		/// </summary>
		private static Func<SimpleCondition, bool> DynamicFieldRefProperty
		{
			get { return c => !c.FieldName.EndsWith(".ID") && c.DataType == DataType.Unknown && Regex.IsMatch(c.FieldName, ContainsDynamicFieldRegEx); }
		}

		/// <summary>
		/// Compares the condition's printed text with its code.
		/// </summary>
		private static Func<SimpleCondition, bool> InvalidNotEmptyCode
		{
			get {
				return simpleCond => simpleCond.ToString().EndsWith(" not empty") &&
					simpleCond.Code == Operator.NotNull;
			}
		}

		/// <summary>
		/// Names whose final segment is a dynamic field id followed by one more character.
		/// </summary>
		private static Func<SimpleCondition, bool> EndsWithPeriod
		{
			get { return c => c.DataType == DataType.Unknown && Regex.IsMatch(c.FieldName, DynamicFieldEndsWithPeriodRegEx); }
		}

		/// <summary>
		/// EqualTo conditions whose name carries a slash list id.
		/// </summary>
		private static Func<SimpleCondition, bool> IsManagedListCondition
		{
			get
			{
				return c => c.DataType == DataType.Unknown &&
							c.Code == Operator.EqualTo &&
							Regex.IsMatch(c.FieldName, UserDefinedListIdRegEx);
			}
		}

		/// <summary>
		/// A Null test on ".ID" with the All quantifier, which the collection builders turn into a
		/// count equal to 0.
		/// </summary>
		private static Func<SimpleCondition, bool> IsCollectionEmptyCondition
		{
			get
			{
				return c => c.FieldName.EndsWith(".ID") &&
							c.Quantifier == Quantifier.All &&
							c.Code == Operator.Null;
			}
		}

		/// <summary>
		/// A NotEmpty test on ".ID" with the All quantifier, turned into a count greater than 0.
		/// </summary>
		private static Func<SimpleCondition, bool> IsCollectionNotEmptyCondition
		{
			get
			{
				return c => c.FieldName.EndsWith(".ID") &&
							c.Quantifier == Quantifier.All &&
							c.Code == Operator.NotEmpty;
			}
		}

		#endregion
	}
}
