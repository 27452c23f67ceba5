using System;

namespace OblaVo.QueryBuilder {
    /// <summary>
    /// One selected field of a query: the metadata path(s) it reads ("Type.Property.Property"),
    /// the Format that wraps them ("{0}" for the column itself, "dbo.Function({0})" for a SQL
    /// function), and how it is sorted and summarised. The metadata server turns it into SQL.
    /// </summary>
    [Serializable()]
    public class Field {
        #region Constructors
        public Field ()
        {
        }

        public Field ( string path ) : this( new string[] { path } )
        {
        }

        public Field ( string path, Order order ) : this( path )
        {
            mOrder = order;
        }

        public Field ( string[] paths )
        {
            mPaths = paths;
        }
        #endregion

        /// <summary>
        /// The path of the field; for a field over several paths, the first.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string Path
        {
            get { return (mPaths != null && mPaths.Length > 0) ? mPaths[0] : null; }
        }

        public string[] Paths { get { return mPaths; } set { mPaths = value; } }

        public string Format { get { return mFormat; } set { mFormat = value; } }

        public Order Order { get { return mOrder; } set { mOrder = value; } }

        public Summary Summary { get { return mSummary; } set { mSummary = value; } }

        #region private
        private string[] mPaths;
        private string mFormat = "{0}";
        private Order mOrder;
        private Summary mSummary;
        #endregion
    }
}
