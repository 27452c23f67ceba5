/*
 * Represents SQL function calls as terms that can be written into SQL text and, for many of them,
 * evaluated locally in .NET. Each public static factory builds a Function from the SQL name and
 * argument list and, where a local equivalent exists, attaches a delegate through a Does overload,
 * which Invoke later runs. Writing emits the name and then the parameters: each Element writes
 * itself, and any other value is written through ToString. A static constructor reflects over the
 * class's public static methods into a shared array and a category index. Category and DataKind
 * find an instance's factory again in that array, by name and argument count, and read its
 * attributes.
 */
namespace Velnozo.SQL.Elements.Terms
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using Attributes;
    using OblaVo.Utilities;

    public class Function : ParamsTerm
    {
        /// <summary>
        /// Runs after the static field initializers, so Categories already exists when
        /// AddMethodInfos fills it; MethodInfos has no initializer and starts null, which
        /// AddMethodInfos treats as an empty array.
        /// </summary>
        static Function()
        {
            AddMethodInfos(typeof(Function));
        }

        /// <summary>
        /// Protected, so instances come from the static factories or from subclasses. The name goes
        /// to the base constructor, and Name reads it back from Template; that text is both what
        /// Write emits and the key MethodInfo uses to find the factory.
        /// </summary>
        protected Function(string name, params object[] parameters)
            : base(name, parameters)
        {
        }

        /// <summary>
        /// Unknown when no factory matches (see MethodInfo) or when the matched factory has no
        /// Category attribute.
        /// </summary>
        public FunctionCategory Category
        {
            get { return GetCategory(MethodInfo); }
        }

        /// <summary>
        /// Reads the Result attribute of the matching factory. Metadata functions and several
        /// string functions carry none, so they report DataKind.Empty, as does an unmatched name
        /// such as the empty one used by List.
        /// </summary>
        public override DataKind DataKind
        {
            get { return GetDataKind(MethodInfo); }
        }

        private MethodInfo MethodInfo
        {
            get
            {
                // Removing every '@' and '_' and then comparing case-insensitively is what lets
                // names like 'FILEGROUP_ID' line up with the C# method FileGroupID.
                string sig = Name.Replace("@", String.Empty).Replace("_", String.Empty);

                foreach (MethodInfo methodInfo in MethodInfos)
                    if (String.Compare(methodInfo.Name, sig, true) == 0 && methodInfo.GetParameters().Length == Parameters.Length)
                        return methodInfo;
                return null;
            }
        }

        public string Name
        {
            get { return Template; }
        }

        /// <summary>
        /// Appends the public static methods of type to MethodInfos by allocating a new array and
        /// copying the old entries first, so earlier registrations keep their positions and win
        /// ties in MethodInfo. Each new method with a Category attribute is also filed in
        /// Categories; methods without one, such as GetSig, go only into the array. Calling it
        /// twice with the same type registers every method twice. Being protected, it can also be
        /// called from a subclass's static constructor to add that subclass's factories.
        /// </summary>
        protected static void AddMethodInfos(Type type)
        {
            MethodInfo[] methodInfos = MethodInfos;

            MethodInfo[] newMethodInfos = type.GetMethods(BindingFlags.Public | BindingFlags.Static);
            // i is the count already registered (0 on the first call) and is also the offset where
            // the new methods are copied; for example, 80 existing and 5 new give an array of 85
            // with the new ones at 80 to 84.
            int i = methodInfos == null ? 0 : methodInfos.Length;
            int n = newMethodInfos.Length;

            MethodInfos = new MethodInfo[i + n];
            if (methodInfos != null)
                methodInfos.CopyTo(MethodInfos, 0);
            newMethodInfos.CopyTo(MethodInfos, i);

            foreach (MethodInfo methodInfo in newMethodInfos)
            {
                FunctionCategory category = GetCategory(methodInfo);
                if (category != FunctionCategory.Unknown)
                {
                    // A list is created the first time a category is seen; the SortedDictionary
                    // keeps its keys in enum order for anyone enumerating Categories.
                    if (!Categories.ContainsKey(category))
                        Categories.Add(category, new List<MethodInfo>());
                    Categories[category].Add(methodInfo);
                }
            }
        }

        /// <summary>
        /// Takes the first CategoryAttribute declared directly on the member (inherit is false). A
        /// null member or a member with no such attribute gives Unknown, which is how an unmatched
        /// instance reports its category.
        /// </summary>
        private static FunctionCategory GetCategory(ICustomAttributeProvider methodInfo)
        {
            object[] attributes = methodInfo == null ? new object[0] : methodInfo.GetCustomAttributes(typeof(CategoryAttribute), false);
            return attributes.Length == 0 ? FunctionCategory.Unknown : ((CategoryAttribute)attributes[0]).Category;
        }

        /// <summary>
        /// Same pattern as GetCategory but for ResultAttribute; a null member or a member without
        /// the attribute gives DataKind.Empty.
        /// </summary>
        private static DataKind GetDataKind(ICustomAttributeProvider methodInfo)
        {
            object[] attributes = methodInfo == null ? new object[0] : methodInfo.GetCustomAttributes(typeof(ResultAttribute), false);
            return attributes.Length == 0 ? DataKind.Empty : ((ResultAttribute)attributes[0]).DataKind;
        }

        /// <summary>
        /// Builds a display signature from reflection data, with the flags deciding whether a
        /// parameter list follows the name. With ParamTypes and ParamNames, DateAdd gives 'DateAdd
        /// (Datepart datepart, Term number, Term date)'. With only ParamTypes it gives 'DateAdd
        /// (Datepart, Term, Term)', and with neither flag just 'DateAdd'. A method with no
        /// parameters and either flag gives, for example, 'Pi ()'.
        /// </summary>
        public static string GetSig(MethodInfo methodInfo, SigFlags flags)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(methodInfo.Name);
            bool methodNames = (flags & SigFlags.ParamNames) != 0, methodTypes = (flags & SigFlags.ParamTypes) != 0;
            if (methodNames || methodTypes)
            {
                sb.Append(" (");
                int n = 0;
                foreach (ParameterInfo parameterInfo in methodInfo.GetParameters())
                {
                    // n counts the parameters already written, so the comma goes before every
                    // parameter except the first.
                    if (n++ > 0)
                        sb.Append(", ");
                    // The space is added only when a parameter name will follow the type name.
                    if (methodTypes)
                    {
                        sb.Append(parameterInfo.ParameterType.Name);
                        if (methodNames)
                            sb.Append(' ');
                    }
                    if (methodNames)
                        sb.Append(parameterInfo.Name);
                }
                sb.Append(')');
            }
            return sb.ToString();
        }

        /// <summary>
        /// Runs the delegate attached by Does, passing args in order; they must fit the delegate's
        /// parameter types, for example a Datepart, an int and a DateTime for DateAdd. Any
        /// exception is swallowed and yields null. That covers a type or count mismatch, an error
        /// thrown inside the body, and the null-reference call when no body was attached, as with
        /// every metadata factory.
        /// </summary>
        public object Invoke(params object[] args)
        {
            try
            {
                return Body.DynamicInvoke(args);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Adds the name, then writes the parameter list between Begin and End. The List factories
        /// use an empty name, so for them only the wrapped list is written.
        /// </summary>
        protected override SqlBuilder Write(SqlBuilder s)
        {
            return WriteParameters(s.Add(Name).Begin()).End();
        }

        /// <summary>
        /// Virtual so a subclass can lay out its arguments differently while Write still emits the
        /// name and the Begin/End wrapping.
        /// </summary>
        protected virtual SqlBuilder WriteParameters(SqlBuilder s)
        {
            // last is the last index, so the separator goes only between arguments. For zero
            // arguments it is -1 and the loop does not run.
            int last = Parameters.Length - 1;
            for (int i = 0; i <= last; i++)
            {
                object p = Parameters[i];
                // Values that are not Elements, such as the Datepart and property enums the
                // factories pass, are written with ToString, so Datepart.year appears as 'year'; a
                // null parameter throws on that call.
                Element e = p as Element;
                if (e != null)
                {
                    // A nested Query passes true to Begin and End, so the builder can treat a
                    // subquery argument differently from other elements.
                    bool isQuery = e is Query;
                    e.WriteSQL(s.Begin(isQuery)).End(isQuery);
                }
                else
                    s.Add(p.ToString());
                if (i < last)
                    s.Add(", ");
            }
            return s;
        }

        #region DateTime

        [Category(FunctionCategory.DateTime)]
        [Result(DataKind.DateTime)]
        public static Function DateAdd(Datepart datepart, Term number, Term date)
        {
            // Locally, quarter adds 3*n months and week adds 7*n days, so quarter with n = 2 adds
            // six months. Any datepart not listed, such as dayofyear or weekday, returns the date
            // unchanged.
            return new Function("DATEADD", datepart, number, date).Does((Datepart datePart, int n, DateTime d) =>
            {
                switch (datePart)
                {
                    case Datepart.year:
                        return d.AddYears(n);
                    case Datepart.quarter:
                        return d.AddMonths(3*n);
                    case Datepart.month:
                        return d.AddMonths(n);
                    case Datepart.day:
                        return d.AddDays(n);
                    case Datepart.week:
                        return d.AddDays(7*n);
                    case Datepart.hour:
                        return d.AddHours(n);
                    case Datepart.minute:
                        return d.AddMinutes(n);
                    case Datepart.second:
                        return d.AddSeconds(n);
                    case Datepart.millisecond:
                        return d.AddMilliseconds(n);
                    default:
                        return d;
                }
            });
        }

        [Category(FunctionCategory.DateTime)]
        [Result(DataKind.Integer)]
        public static Function DateDiff(Datepart datepart, Term startdate, Term enddate)
        {
            return new Function("DATEDIFF", datepart, startdate, enddate);
        }

        [Category(FunctionCategory.DateTime)]
        [Result(DataKind.String)]
        public static Function DateName(Datepart datepart, Term date)
        {
            return new Function("DATENAME", datepart, date);
        }

        [Category(FunctionCategory.DateTime)]
        [Result(DataKind.Integer)]
        public static Function DatePart(Datepart datepart, Term date)
        {
            return new Function("DATEPART", datepart, date).Does((Datepart datePart, DateTime d) =>
            {
                // start is midnight on the first day of d's year, and (d - start).Days counts
                // whole days since then, so the first day of the year gives dayofyear 1.
                DateTime start = new DateTime(d.Year, 1, 1);
                switch (datePart)
                {
                    case Datepart.year:
                        return d.Year;
                    case Datepart.quarter:
                        // Maps months 1–3 to 1, 4–6 to 2 and so on; month 5 gives 7/3 = 2 and
                        // month 12 gives 14/3 = 4.
                        return (d.Month + 2)/3;
                    case Datepart.month:
                        return d.Month;
                    case Datepart.dayofyear:
                        return 1 + (d - start).Days;
                    case Datepart.day:
                        return d.Day;
                    case Datepart.week:
                        // Weeks start on Sunday (DayOfWeek 0); adding start's weekday makes week 2
                        // begin on the first Sunday of the year. If the year starts on a Wednesday
                        // (3), offset 3 gives 1 + 6/7 = 1 and offset 4, the first Sunday, gives 1
                        // + 7/7 = 2.
                        return 1 + ((d - start).Days + (int)start.DayOfWeek) / 7;
                    case Datepart.weekday:
                        // Sunday gives 0 and Saturday 6, straight from the DayOfWeek enum.
                        return (int)d.DayOfWeek;
                    case Datepart.hour:
                        return d.Hour;
                    case Datepart.minute:
                        return d.Minute;
                    case Datepart.second:
                        return d.Second;
                    case Datepart.millisecond:
                        return d.Millisecond;
                    default:
                        // -1 marks a datepart that this body does not handle.
                        return -1;
                }
            });
        }

        [Category(FunctionCategory.DateTime)]
        [Result(DataKind.Integer)]
        public static Function Day(Term date)
        {
            return new Function("DAY", date).Does((DateTime d) => d.Day);
        }

        [Category(FunctionCategory.DateTime)]
        [Result(DataKind.DateTime)]
        public static Function GetDate()
        {
            // Returns today's date with the time at midnight, not the current time of day.
            return new Function("GETDATE").Does(() => DateTime.Today);
        }

        [Category(FunctionCategory.DateTime)]
        [Result(DataKind.DateTime)]
        public static Function GetUtcDate()
        {
            // Converts local midnight of today to UTC, so at UTC+2 the result is 22:00 on the
            // previous day rather than the current UTC time.
            return new Function("GETUTCDATE").Does(() => DateTime.Today.ToUniversalTime());
        }

        [Category(FunctionCategory.DateTime)]
        [Result(DataKind.Integer)]
        public static Function Month(Term date)
        {
            return new Function("MONTH", date).Does((DateTime d) => d.Month);
        }

        [Category(FunctionCategory.DateTime)]
        [Result(DataKind.Integer)]
        public static Function Year(Term date)
        {
            return new Function("YEAR", date).Does((DateTime d) => d.Year);
        }

        #endregion

        #region Mathematical

        [Category(FunctionCategory.Mathematical)]
        [Result(DataKind.Number)]
        public static Function Abs(Term numeric_expression)
        {
            return new Function("ABS", numeric_expression).Does((double x) => Math.Abs(x));
        }

        [Category(FunctionCategory.Mathematical)]
        [Result(DataKind.Number)]
        public static Function Acos(Term float_expression)
        {
            return new Function("ACOS", float_expression).Does((double x) => Math.Acos(x));
        }

        [Category(FunctionCategory.Mathematical)]
        [Result(DataKind.Number)]
        public static Function Asin(Term float_expression)
        {
            return new Function("ASIN", float_expression).Does((double x) => Math.Asin(x));
        }

        [Category(FunctionCategory.Mathematical)]
        [Result(DataKind.Number)]
        public static Function Atan(Term float_expression)
        {
            return new Function("ATAN", float_expression).Does((double x) => Math.Atan(x));
        }

        [Category(FunctionCategory.Mathematical)]
        [Result(DataKind.Number)]
        public static Function Atn2(Term float_expression1, Term float_expression2)
        {
            // The first SQL argument becomes Math.Atan2's first (y) argument, so ATN2(1, 0)
            // evaluates to π/2.
            return new Function("ATN2", float_expression1, float_expression2).Does((double x, double y) => Math.Atan2(x, y));
        }

        [Category(FunctionCategory.Mathematical)]
        [Result(DataKind.Number)]
        public static Function Ceiling(Term numeric_expression)
        {
            return new Function("CEILING", numeric_expression).Does((double x) => Math.Ceiling(x));
        }

        [Category(FunctionCategory.Mathematical)]
        [Result(DataKind.Number)]
        public static Function Cos(Term float_expression)
        {
            return new Function("COS", float_expression).Does((double x) => Math.Cos(x));
        }

        [Category(FunctionCategory.Mathematical)]
        [Result(DataKind.Number)]
        public static Function Cot(Term float_expression)
        {
            // Computed as 1/Math.Tan in double arithmetic, so an input of 0 gives positive
            // infinity rather than an exception.
            return new Function("COT", float_expression).Does((double x) => 1/Math.Tan(x));
        }

        [Category(FunctionCategory.Mathematical)]
        [Result(DataKind.Number)]
        public static Function Degrees(Term numeric_expression)
        {
            // Math.PI converts to 180 and Math.PI/2 to 90.
            return new Function("DEGREES", numeric_expression).Does((double x) => x*180.0/Math.PI);
        }

        [Category(FunctionCategory.Mathematical)]
        [Result(DataKind.Number)]
        public static Function Exp(Term float_expression)
        {
            return new Function("EXP", float_expression).Does((double x) => Math.Exp(x));
        }

        [Category(FunctionCategory.Mathematical)]
        [Result(DataKind.Number)]
        public static Function Floor(Term numeric_expression)
        {
            return new Function("FLOOR", numeric_expression).Does((double x) => Math.Floor(x));
        }

        [Category(FunctionCategory.Mathematical)]
        [Result(DataKind.Number)]
        public static Function Log(Term float_expression)
        {
            // Math.Log is the natural logarithm; 0 gives negative infinity and negative input
            // gives NaN, with no exception.
            return new Function("LOG", float_expression).Does((double x) => Math.Log(x));
        }

        [Category(FunctionCategory.Mathematical)]
        [Result(DataKind.Number)]
        public static Function Log10(Term float_expression)
        {
            return new Function("LOG10", float_expression).Does((double x) => Math.Log10(x));
        }

        [Category(FunctionCategory.Mathematical)]
        [Result(DataKind.Number)]
        public static Function Pi()
        {
            // The explicit empty array binds directly to params object[], which is the same as
            // passing no parameters.
            return new Function("PI", new object[0]).Does(() => Math.PI);
        }

        [Category(FunctionCategory.Mathematical)]
        [Result(DataKind.Number)]
        public static Function Power(Term numeric_expression, Term power)
        {
            return new Function("POWER", numeric_expression, power).Does((double x, double y) => Math.Pow(x, y));
        }

        [Category(FunctionCategory.Mathematical)]
        [Result(DataKind.Number)]
        public static Function Radians(Term numeric_expression)
        {
            return new Function("RADIANS", numeric_expression).Does((double x) => x*Math.PI/180.0);
        }

        [Category(FunctionCategory.Mathematical)]
        [Result(DataKind.Number)]
        public static Function Rand()
        {
            // Each evaluation creates a new Random, so no sequence is shared between calls.
            return new Function("RAND").Does(() => new Random().NextDouble());
        }

        [Category(FunctionCategory.Mathematical)]
        [Result(DataKind.Number)]
        public static Function Rand(Term seed)
        {
            // A fresh Random seeded with the argument, so on a given runtime the same seed always
            // yields the same value.
            return new Function("RAND", seed).Does((int x) => new Random(x).NextDouble());
        }

        [Category(FunctionCategory.Mathematical)]
        [Result(DataKind.Number)]
        public static Function Round(Term numeric_expression, Term length)
        {
            // Math.Round(double, int) rounds midpoints to even, so 2.5 with 0 digits gives 2. A
            // digit count outside 0–15 throws, and Invoke turns that into null.
            return new Function("ROUND", numeric_expression, length).Does((double x, int y) => Math.Round(x, y));
        }

        [Category(FunctionCategory.Mathematical)]
        [Result(DataKind.Number)]
        public static Function Round(Term numeric_expression, Term length, Term function)
        {
            // The third value is accepted so the delegate matches the three SQL arguments, but the
            // body does not use it.
            return new Function("ROUND", numeric_expression, length, function).Does((double x, int y, int z) => Math.Round(x, y));
        }

        [Category(FunctionCategory.Mathematical)]
        [Result(DataKind.Number)]
        public static Function Sign(Term numeric_expression)
        {
            // Math.Sign returns an int of -1, 0 or 1, which the lambda's return converts to double
            // to fit Func<double, double>; NaN input throws.
            return new Function("SIGN", numeric_expression).Does((double x) => Math.Sign(x));
        }

        [Category(FunctionCategory.Mathematical)]
        [Result(DataKind.Number)]
        public static Function Sin(Term float_expression)
        {
            return new Function("SIN", float_expression).Does((double x) => Math.Sin(x));
        }

        [Category(FunctionCategory.Mathematical)]
        [Result(DataKind.Number)]
        public static Function Sqrt(Term float_expression)
        {
            // A negative input gives NaN rather than an exception.
            return new Function("SQRT", float_expression).Does((double x) => Math.Sqrt(x));
        }

        [Category(FunctionCategory.Mathematical)]
        [Result(DataKind.Number)]
        public static Function Square(Term float_expression)
        {
            return new Function("SQUARE", float_expression).Does((double x) => x*x);
        }

        [Category(FunctionCategory.Mathematical)]
        [Result(DataKind.Number)]
        public static Function Tan(Term float_expression)
        {
            return new Function("TAN", float_expression).Does((double x) => Math.Tan(x));
        }

        #endregion

        #region Metadata

        /// <summary>
        /// None of the metadata factories attach a body, so Invoke returns null for all of them,
        /// and without a Result attribute their DataKind is Empty.
        /// </summary>
        [Category(FunctionCategory.Metadata)]
        public static Function ColLength(Term table, Term column)
        {
            return new Function("COL_LENGTH", table, column);
        }

        [Category(FunctionCategory.Metadata)]
        public static Function ColName(Term table_id, Term column_id)
        {
            return new Function("COL_NAME", table_id, column_id);
        }

        [Category(FunctionCategory.Metadata)]
        public static Function ColumnProperty(Term id, Term column, ColumnProperty property)
        {
            return new Function("COLUMNPROPERTY", id, column, property);
        }

        [Category(FunctionCategory.Metadata)]
        public static Function DatabaseProperty(Term database, DatabaseProperty property)
        {
            return new Function("DATABASEPROPERTY", database, property);
        }

        [Category(FunctionCategory.Metadata)]
        public static Function DatabasePropertyEx(Term database, DatabasePropertyEx property)
        {
            return new Function("DATABASEPROPERTYEX", database, property);
        }

        [Category(FunctionCategory.Metadata)]
        public static Function DbId()
        {
            return new Function("DB_ID");
        }

        [Category(FunctionCategory.Metadata)]
        public static Function DbId(Term database_name)
        {
            return new Function("DB_ID", database_name);
        }

        [Category(FunctionCategory.Metadata)]
        public static Function DbName()
        {
            return new Function("DB_NAME");
        }

        [Category(FunctionCategory.Metadata)]
        public static Function DbName(Term database_id)
        {
            return new Function("DB_NAME", database_id);
        }

        [Category(FunctionCategory.Metadata)]
        public static Function FileID(Term file_name)
        {
            return new Function("FILE_ID", file_name);
        }

        [Category(FunctionCategory.Metadata)]
        public static Function FileIdEx(Term file_name)
        {
            return new Function("FILE_IDEX", file_name);
        }

        [Category(FunctionCategory.Metadata)]
        public static Function FileGroupID(Term filegroup_name)
        {
            return new Function("FILEGROUP_ID", filegroup_name);
        }

        [Category(FunctionCategory.Metadata)]
        public static Function FileGroupName(Term filegroup_id)
        {
            return new Function("FILEGROUP_NAME", filegroup_id);
        }

        [Category(FunctionCategory.Metadata)]
        public static Function FileGroupProperty(Term filegroup_name, FileGroupProperty property)
        {
            return new Function("FILEGROUPPROPERTY", filegroup_name, property);
        }

        [Category(FunctionCategory.Metadata)]
        public static Function FileName(Term file_id)
        {
            return new Function("FILE_NAME", file_id);
        }

        [Category(FunctionCategory.Metadata)]
        public static Function FileProperty(Term file_name, FileProperty property)
        {
            return new Function("FILEPROPERTY", file_name, property);
        }

        [Category(FunctionCategory.Metadata)]
        public static Function FnListExtendedProperty(Term property_name, Term level0_object_type,
            Term level0_object_name, Term level1_object_type, Term level1_object_name, Term level2_object_type,
            Term level2_object_name)
        {
            // The lowercase name is written exactly as given; MethodInfo's case-insensitive
            // comparison still finds FnListExtendedProperty once the underscore is removed.
            return new Function("fn_listextendedproperty", property_name, level0_object_type, level0_object_name,
                level1_object_type, level1_object_name, level2_object_type, level2_object_name);
        }

        [Category(FunctionCategory.Metadata)]
        public static Function FullTextCatalogProperty(Term catalog_name, FullTextCatalogProperty property)
        {
            return new Function("FULLTEXTCATALOGPROPERTY", catalog_name, property);
        }

        [Category(FunctionCategory.Metadata)]
        public static Function FullTextServiceProperty(FullTextServiceProperty property)
        {
            return new Function("FULLTEXTSERVICEPROPERTY", property);
        }

        [Category(FunctionCategory.Metadata)]
        public static Function IndexCol(Term table_or_view_name, Term index_id, Term key_id)
        {
            return new Function("INDEX_COL", table_or_view_name, index_id, key_id);
        }

        [Category(FunctionCategory.Metadata)]
        public static Function IndexKeyProperty(Term object_ID, Term index_ID, Term key_ID, IndexKeyProperty property)
        {
            return new Function("INDEXKEY_PROPERTY", object_ID, index_ID, key_ID, property);
        }

        [Category(FunctionCategory.Metadata)]
        public static Function IndexProperty(Term object_ID, Term index_or_statistics_name, IndexProperty property)
        {
            return new Function("INDEXPROPERTY", object_ID, index_or_statistics_name, property);
        }

        [Category(FunctionCategory.Metadata)]
        public static Function ObjectID(Term object_name)
        {
            return new Function("OBJECT_ID", object_name);
        }

        [Category(FunctionCategory.Metadata)]
        public static Function ObjectID(Term object_name, Term object_type)
        {
            return new Function("OBJECT_ID", object_name, object_type);
        }

        [Category(FunctionCategory.Metadata)]
        public static Function ObjectName(Term object_id)
        {
            return new Function("OBJECT_NAME", object_id);
        }

        [Category(FunctionCategory.Metadata)]
        public static Function ObjectProperty(Term id, ObjectProperty property)
        {
            return new Function("OBJECTPROPERTY", id, property);
        }

        [Category(FunctionCategory.Metadata)]
        public static Function ObjectPropertyEx(Term id, ObjectPropertyEx property)
        {
            return new Function("OBJECTPROPERTYEX", id, property);
        }

        [Category(FunctionCategory.Metadata)]
        public static Function ProcID()
        {
            // Written with its '@@' prefix and no arguments; MethodInfo strips the prefix to find
            // ProcID.
            return new Function("@@PROCID");
        }

        [Category(FunctionCategory.Metadata)]
        public static Function SqlVariantProperty(Term expression, SqlVariantProperty property)
        {
            return new Function("SQL_VARIANT_PROPERTY", expression, property);
        }

        [Category(FunctionCategory.Metadata)]
        public static Function TypeID(Term type_name)
        {
            return new Function("TYPE_ID", type_name);
        }

        [Category(FunctionCategory.Metadata)]
        public static Function TypeName(Term type_id)
        {
            return new Function("TYPE_NAME", type_id);
        }

        [Category(FunctionCategory.Metadata)]
        public static Function TypeProperty(Term type, TypeProperty property)
        {
            return new Function("TYPEPROPERTY", type, property);
        }


        #endregion

        #region Miscellaneous

        [Category(FunctionCategory.Miscellaneous)]
        public static Function List(params object[] parameters)
        {
            // The empty name makes Write emit only the wrapped parameter list, and MethodInfo
            // never matches it, so Category reports Unknown even though these factories carry
            // Miscellaneous. Parameters is assigned by the initializer after the constructor has
            // run.
            return new Function(String.Empty) {Parameters = parameters};
        }

        /// <summary>
        /// Without this overload an int[] would bind to params object[] as a single element,
        /// because a value-type array does not convert to object[]. Here each value is wrapped in
        /// its own Constant, so {1, 2, 3} gives three Constant parameters.
        /// </summary>
        [Category(FunctionCategory.Miscellaneous)]
        public static Function List(int[] parameters)
        {
            return new Function(String.Empty)
            {
                Parameters = parameters.Select(x => (object)new Constant(x)).ToArray()
            };
        }

        /// <summary>
        /// Same as the int[] overload, wrapping each long in a Constant.
        /// </summary>
        [Category(FunctionCategory.Miscellaneous)]
        public static Function List(long[] parameters)
        {
            return new Function(String.Empty)
            {
                Parameters = parameters.Select(x => (object)new Constant(x)).ToArray()
            };
        }

        #endregion

        #region String

        [Category(FunctionCategory.String)]
        [Result(DataKind.Integer)]
        public static Function Ascii(Term character_expression)
        {
            // char.ConvertToUtf32 reads the code point at index 0 and joins a surrogate pair into
            // one value; an empty string or a lone surrogate throws, and Invoke returns null.
            return new Function("ASCII", character_expression).Does((string s) => char.ConvertToUtf32(s, 0));
        }

        [Category(FunctionCategory.String)]
        [Result(DataKind.String)]
        public static Function Char(Term integer_expression)
        {
            // ConvertFromUtf32 returns a two-character string for values above 0xFFFF and throws
            // for surrogate values or values outside the Unicode range.
            return new Function("CHAR", integer_expression).Does((int x) => char.ConvertFromUtf32(x));
        }

        [Category(FunctionCategory.String)]
        public static Function CharIndex(Term expression1, Term expression2)
        {
            // IndexOf's int result fits Func<string, string, long> through the lambda's return
            // conversion. The arguments follow SQL order, search string first and then the text;
            // the local result is zero-based, with -1 when the string is absent.
            return new Function("CHARINDEX", expression1, expression2).Does((string s, string t) => t.IndexOf(s));
        }

        [Category(FunctionCategory.String)]
        public static Function CharIndex(Term expression1, Term expression2, Term start_location)
        {
            // n is the zero-based index where String.IndexOf starts searching.
            return new Function("CHARINDEX", expression1, expression2, start_location).Does((string s, string t, int n) => t.IndexOf(s, n));
        }

        [Category(FunctionCategory.String)]
        [Result(DataKind.Boolean)]
        public static Function Contains(Term column, Term value)
        {
            return new Function("CONTAINS", column, value);
        }

        [Category(FunctionCategory.String)]
        public static Function Difference(Term character_expression1, Term character_expression2)
        {
            return new Function("DIFFERENCE", character_expression1, character_expression2);
        }

        [Category(FunctionCategory.String)]
        [Result(DataKind.Boolean)]
        public static Function Freetext(Term column, Term value)
        {
            return new Function("FREETEXT", column, value);
        }

        [Category(FunctionCategory.String)]
        public static Function Left(Term character_expression, Term integer_expression)
        {
            // Substring(0, n) throws when n is negative or longer than the string, and Invoke then
            // returns null.
            return new Function("LEFT", character_expression, integer_expression).Does((string s, int n) => s.Substring(0, n));
        }

        [Category(FunctionCategory.String)]
        public static Function Lower(Term character_expression)
        {
            // Lowercases with the invariant culture, so the result does not depend on the current
            // culture.
            return new Function("LOWER", character_expression).Does((string s) => s.ToLowerInvariant());
        }

        [Category(FunctionCategory.String)]
        public static Function LTrim(Term character_expression)
        {
            // TrimStart with no arguments removes all leading Unicode white space, not just
            // spaces.
            return new Function("LTRIM", character_expression).Does((string s) => s.TrimStart());
        }

        [Category(FunctionCategory.String)]
        public static Function NChar(Term integer_expression)
        {
            return new Function("NCHAR", integer_expression).Does((int n) => char.ConvertFromUtf32(n));
        }

        [Category(FunctionCategory.String)]
        public static Function PatIndex(Term pattern, Term expression)
        {
            return new Function("PATINDEX", pattern, expression);
        }

        [Category(FunctionCategory.String)]
        public static Function QuoteName(Term character_string)
        {
            return new Function("QUOTENAME", character_string);
        }

        [Category(FunctionCategory.String)]
        public static Function QuoteName(Term character_string, Term quote_character)
        {
            return new Function("QUOTENAME", character_string, quote_character);
        }

        [Category(FunctionCategory.String)]
        public static Function Replace(Term string_expression1, Term string_expression2, Term string_expression3)
        {
            // String.Replace swaps every occurrence of t with u; an empty t throws.
            return new Function("REPLACE", string_expression1, string_expression2, string_expression3).Does((string s, string t, string u) => s.Replace(t, u));
        }

        [Category(FunctionCategory.String)]
        public static Function Replicate(Term character_expression, Term integer_expression)
        {
            // The count is a long. Zero or a negative count skips the loop and returns an empty
            // string, while ('ab', 3) gives 'ababab'.
            return new Function("REPLICATE", character_expression, integer_expression).Does((string s, long n) =>
            {
                StringBuilder t = new StringBuilder();
                for (long i = 0; i < n; i++)
                    t.Append(s);
                return t.ToString();
            });
        }

        [Category(FunctionCategory.String)]
        public static Function Reverse(Term character_expression)
        {
            return new Function("REVERSE", character_expression);
        }

        [Category(FunctionCategory.String)]
        public static Function Right(Term character_expression, Term integer_expression)
        {
            // Takes the last n characters: 'abcde' with n = 2 starts at index 3 and gives 'de'. An
            // n larger than the length makes the start negative and throws.
            return new Function("RIGHT", character_expression, integer_expression).Does((string s, int n) => s.Substring(s.Length - n));
        }

        [Category(FunctionCategory.String)]
        public static Function RTrim(Term character_expression)
        {
            return new Function("RTRIM", character_expression).Does((string s) => s.TrimEnd());
        }

        [Category(FunctionCategory.String)]
        public static Function Soundex(Term character_expression)
        {
            return new Function("SOUNDEX", character_expression);
        }

        [Category(FunctionCategory.String)]
        public static Function Space(Term integer_expression)
        {
            // A negative n throws inside the String constructor, and Invoke returns null.
            return new Function("SPACE", integer_expression).Does((int n) => new String(' ', n));
        }

        [Category(FunctionCategory.String)]
        public static Function Str(Term float_expression)
        {
            // Formats with the current culture's default double format, so the decimal separator
            // follows that culture.
            return new Function("STR", float_expression).Does((double x) => x.ToString());
        }

        [Category(FunctionCategory.String)]
        public static Function Str(Term float_expression, Term length)
        {
            return new Function("STR", float_expression, length).Does((double x) => x.ToString());
        }
        [Category(FunctionCategory.String)]
        public static Function Str(Term float_expression, Term length, Term decimals)
        {
            return new Function("STR", float_expression, length, decimals).Does((double x) => x.ToString());
        }
        [Category(FunctionCategory.String)]
        public static Function Stuff(Term character_expression1, Term start, Term length, Term character_expression2)
        {
            // Indices are zero-based here. 'abcdef' with i = 2, j = 3 and t = 'XY' keeps 'ab',
            // inserts 'XY' and resumes at index 5, giving 'abXYf'.
            return new Function("STUFF", character_expression1, start, length, character_expression2).Does((string s, int i, int j, string t) => string.Format("{0}{1}{2}", s.Substring(0, i), t, s.Substring(i+j)));
        }
        [Category(FunctionCategory.String)]
        public static Function Substring(Term expression, Term start, Term length)
        {
            // Zero-based start: ('abcdef', 1, 3) gives 'bcd'; a range past the end throws.
            return new Function("SUBSTRING", expression, start, length).Does((string s, int i, int j) => s.Substring(i, j));
        }

        [Category(FunctionCategory.String)]
        public static Function Unicode(Term ncharacter_expression)
        {
            return new Function("UNICODE", ncharacter_expression).Does((string s) => char.ConvertToUtf32(s, 0));
        }

        [Category(FunctionCategory.String)]
        public static Function Upper(Term character_expression)
        {
            return new Function("UPPER", character_expression).Does((string s) => s.ToUpperInvariant());
        }
        #endregion

        #region XML
        [Category(FunctionCategory.XML)]
        [Result(DataKind.String)]
        public static Function XmlSchemaNamespace(Term Relational_schema, Term XML_schema_collection_name)
        {
            return new Function("xml_schema_namespace", Relational_schema, XML_schema_collection_name);
        }

        [Category(FunctionCategory.XML)]
        [Result(DataKind.String)]
        public static Function XmlSchemaNamespace(Term Relational_schema, Term XML_schema_collection_name, Term Namespace)
        {
            return new Function("xml_schema_namespace", Relational_schema, XML_schema_collection_name, Namespace);
        }


        #endregion

        #region Invoking
        /// <summary>
        /// Each Does overload stores its delegate in Body and returns this, so a factory can build
        /// and attach in one expression. The compiler picks the overload from the lambda's declared
        /// parameter types, and the returned value only has to convert to the delegate's result
        /// type. That is how DatePart's int-returning lambda binds here.
        /// </summary>
        private Function Does(Func<Datepart, DateTime, int> body)
        {
            Body = body;
            return this;
        }

        /// <summary>
        /// Needed by DateAdd; without it that lambda has no overload to bind to.
        /// </summary>
        private Function Does(Func<Datepart, Int32, DateTime, DateTime> body)
        {
            Body = body;
            return this;
        }

        /// <summary>
        /// Used by GetDate and GetUtcDate.
        /// </summary>
        private Function Does(Func<DateTime> body)
        {
            Body = body;
            return this;
        }

        /// <summary>
        /// Used by Day, Month and Year.
        /// </summary>
        private Function Does(Func<DateTime, int> body)
        {
            Body = body;
            return this;
        }

        /// <summary>
        /// Used by Pi and the no-argument Rand.
        /// </summary>
        private Function Does(Func<double> body)
        {
            Body = body;
            return this;
        }

        /// <summary>
        /// Serves most single-argument math factories, including Sign, whose int result converts to
        /// double.
        /// </summary>
        private Function Does(Func<double, double> body)
        {
            Body = body;
            return this;
        }

        /// <summary>
        /// Used by Atn2 and Power.
        /// </summary>
        private Function Does(Func<double, double, double> body)
        {
            Body = body;
            return this;
        }

        /// <summary>
        /// Used by the two-argument Round.
        /// </summary>
        private Function Does(Func<double, int, double> body)
        {
            Body = body;
            return this;
        }

        /// <summary>
        /// Used by the three-argument Round.
        /// </summary>
        private Function Does(Func<double, int, int, double> body)
        {
            Body = body;
            return this;
        }

        /// <summary>
        /// Used by every Str overload.
        /// </summary>
        private Function Does(Func<double, string> body)
        {
            Body = body;
            return this;
        }

        /// <summary>
        /// Used by the seeded Rand.
        /// </summary>
        private Function Does(Func<Int32, double> body)
        {
            Body = body;
            return this;
        }

        /// <summary>
        /// Used by Char, NChar and Space.
        /// </summary>
        private Function Does(Func<Int32, string> body)
        {
            Body = body;
            return this;
        }

        /// <summary>
        /// Used by Ascii and Unicode.
        /// </summary>
        private Function Does(Func<string, int> body)
        {
            Body = body;
            return this;
        }

        /// <summary>
        /// Used by Substring.
        /// </summary>
        private Function Does(Func<string, Int32, Int32, string> body)
        {
            Body = body;
            return this;
        }

        /// <summary>
        /// Used by Stuff.
        /// </summary>
        private Function Does(Func<string, Int32, Int32, string, string> body)
        {
            Body = body;
            return this;
        }

        /// <summary>
        /// Used by Left and Right.
        /// </summary>
        private Function Does(Func<string, Int32, string> body)
        {
            Body = body;
            return this;
        }

        /// <summary>
        /// Used by Replicate, whose count is taken as long.
        /// </summary>
        private Function Does(Func<string, long, string> body)
        {
            Body = body;
            return this;
        }

        /// <summary>
        /// Used by Lower, LTrim, RTrim and Upper.
        /// </summary>
        private Function Does(Func<string, string> body)
        {
            Body = body;
            return this;
        }

        /// <summary>
        /// Used by the three-argument CharIndex, whose int result widens to long.
        /// </summary>
        private Function Does(Func<string, string, Int32, long> body)
        {
            Body = body;
            return this;
        }

        /// <summary>
        /// Used by the two-argument CharIndex.
        /// </summary>
        private Function Does(Func<string, string, long> body)
        {
            Body = body;
            return this;
        }

        /// <summary>
        /// Used by Replace.
        /// </summary>
        private Function Does(Func<string, string, string, string> body)
        {
            Body = body;
            return this;
        }

        /// <summary>
        /// Filled only by AddMethodInfos; maps each category to the factories carrying that
        /// Category attribute, in registration order. The field is readonly, but the dictionary and
        /// its lists can still be changed.
        /// </summary>
        public static readonly SortedDictionary<FunctionCategory, List<MethodInfo>> Categories =
            new SortedDictionary<FunctionCategory, List<MethodInfo>>();

        /// <summary>
        /// Stays null for any factory that never calls Does.
        /// </summary>
        private Delegate Body;
        #endregion

        /// <summary>
        /// Shared by all instances and by every AddMethodInfos call; null until the static
        /// constructor's first registration.
        /// </summary>
        private static MethodInfo[] MethodInfos;
    }
}
