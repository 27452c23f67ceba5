using System;
using System.Data.SqlClient;
using System.Text;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Security.Principal;

namespace OblaVo.Bacchus.Core.Exceptions
{
    /// <summary>
    /// Serializable SqlError object that does not subclass MarshallByRefObject.
    /// Serializable
    /// </summary>
    [Serializable]
    public class BacchusSqlError
    {
        private byte mClass;
        private int mLineNumber;
        /// <summary>
        /// String fields start empty, so the parameterless constructor never yields null strings.
        /// </summary>
        private string mMessage = string.Empty;
        private int mNumber;
        private string mProcedure = string.Empty;
        private string mServer = string.Empty;
        private string mSource = string.Empty;
        private byte mState;

        /// <summary>
        /// Constructor
        /// </summary>
        public BacchusSqlError()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sqlError">SqlError object</param>
        public BacchusSqlError(SqlError sqlError)
        {
            this.mClass = sqlError.Class;
            this.mLineNumber = sqlError.LineNumber;
            this.mMessage = sqlError.Message;
            this.mNumber = sqlError.Number;
            this.mProcedure = sqlError.Procedure;
            this.mServer = sqlError.Server;
            this.mSource = sqlError.Source;
            this.mState = sqlError.State;
        }

        /// <summary>
        /// Gets class
        /// </summary>
        public byte Class
        {
            get { return mClass; }
        }

        /// <summary>
        /// Gets line number
        /// </summary>
        public int LineNumber
        {
            get { return mLineNumber; }
        }

        /// <summary>
        /// Gets error message
        /// </summary>
        public string Message
        {
            get { return mMessage; }
        }

        /// <summary>
        /// Gets error number
        /// </summary>
        public int Number
        {
            get { return mNumber; }
        }

        /// <summary>
        /// Gets procedure called
        /// </summary>
        public string Procedure
        {
            get { return mProcedure; }
        }

        /// <summary>
        /// Gets server name where error occurred
        /// </summary>
        public string Server
        {
            get { return mServer; }
        }

        /// <summary>
        /// Gets source of the error
        /// </summary>
        public string Source
        {
            get { return mSource; }
        }

        /// <summary>
        /// Gets state
        /// </summary>
        public byte State
        {
            get { return mState; }
        }
    }

    /// <summary>
    /// Serializable version of SqlException. Does not subclass MarshallByRefObject
    /// Serializable
    /// </summary>
    [Serializable]
    public class BacchusSqlException : Exception

    {
        private BacchusSqlError[] mErrors = new BacchusSqlError[0];
        private string mSqlStackTrace = string.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        public BacchusSqlException()
        {
        }

        /// <summary>
        /// Deserialization constructor
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand)]
        protected BacchusSqlException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Reads back the layout written by GetObjectData: a count, then one entry per index
            // named "error0", "error1" and so on, then the SQL stack trace.
            int errorCount = info.GetInt32("errorCount");
            this.mErrors = new BacchusSqlError[errorCount];
            for (int i = 0; i < errorCount; i++)
            {
                this.mErrors[i] = (BacchusSqlError) info.GetValue("error" + i, typeof (BacchusSqlError));
            }
            // The SQL stack trace is restored separately because base.StackTrace on the receiving
            // side describes only the local rethrow.
            this.mSqlStackTrace = info.GetString("mSqlStackTrace");
        }

        /// <summary>
        /// Constructor from a SqlException.
        /// </summary>
        /// <param name="exception">SqlException to use to build this object</param>
        public BacchusSqlException(SqlException exception) : base(exception.Message, exception.InnerException)
        {
            mErrors = new BacchusSqlError[exception.Errors.Count];
            for (int i = 0; i < exception.Errors.Count; i++)
            {
                this.mErrors[i] = new BacchusSqlError(exception.Errors[i]);
            }
            // Keeps the original SqlException's trace, which StackTrace later puts in front of
            // this exception's own trace.
            this.mSqlStackTrace = exception.StackTrace;
        }

        /// <summary>
        /// Sets serialization
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The parameterless constructor leaves mErrors empty, so a count of zero is written;
            // the properties below then return their defaults.
            info.AddValue("errorCount", Convert.ToInt32(this.mErrors.Length));
            for (int i = 0; i < this.mErrors.Length; i++)
            {
                info.AddValue("error" + i, this.mErrors[i], typeof (BacchusSqlError));
            }
            info.AddValue("mSqlStackTrace", this.mSqlStackTrace);
            // Base data is written last; the names used above must not clash with the keys
            // Exception itself writes.
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Gets the class of the first error
        /// </summary>
        public byte Class
        {
            // Each property reports only the first error and returns 0 or an empty string when
            // there are no errors.
            get
            {
                if (mErrors.Length == 0)
                {
                    return 0;
                }
                return this.mErrors[0].Class;
            }
        }

        /// <summary>
        /// Gets the line number of the first error
        /// </summary>
        public int LineNumber
        {
            get
            {
                if (mErrors.Length == 0)
                {
                    return 0;
                }
                return this.mErrors[0].LineNumber;
            }
        }

        /// <summary>
        /// Gets the error number of the first error
        /// </summary>
        public int Number
        {
            get
            {
                if (mErrors.Length == 0)
                {
                    return 0;
                }
                return this.mErrors[0].Number;
            }
        }

        /// <summary>
        /// Gets the procedure called of the first error
        /// </summary>
        public string Procedure
        {
            get
            {
                if (mErrors.Length == 0)
                {
                    return String.Empty;
                }
                return this.mErrors[0].Procedure;
            }
        }

        /// <summary>
        /// Gets the server where the first error occurred
        /// </summary>
        public string Server
        {
            get
            {
                if (mErrors.Length == 0)
                {
                    return String.Empty;
                }
                return this.mErrors[0].Server;
            }
        }

        /// <summary>
        /// Gets the error source of the first error
        /// </summary>
        public string Source
        {
            get
            {
                if (mErrors.Length == 0)
                {
                    return String.Empty;
                }
                return this.mErrors[0].Source;
            }
        }

        /// <summary>
        /// Gets a string representation of frames on the call stack
        /// </summary>
        public override string StackTrace
        {
            // The SQL-side trace comes first, then the trace of this exception, separated by a
            // newline.
            get { return string.Format("{0}\n{1}", this.mSqlStackTrace, base.StackTrace); }
        }

        /// <summary>
        /// Gets the state of the first error
        /// </summary>
        public byte State
        {
            get
            {
                if (mErrors.Length == 0)
                {
                    return 0;
                }
                return this.mErrors[0].State;
            }
        }
    }
}
