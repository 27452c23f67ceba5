using System;
using System.Collections;
using System.IO;
using System.Xml.Serialization;

namespace OblaVo.QueryBuilder {
    /// <summary>
    /// The fields a query selects, in order. Business objects build it for SQLBuilder/the metadata
    /// server (crossing remoting) and store it as XML (Escalation.Fields, WorkloadMetric elements).
    /// </summary>
    [Serializable()]
    public class FieldCollection : CollectionBase {
        #region Constructors
        public FieldCollection ()
        {
        }

        public FieldCollection ( int capacity ) : base( capacity )
        {
        }
        #endregion

        /// <summary>
        /// The cast assumes every stored item is a Field. The IList that CollectionBase exposes
        /// accepts any object, and a non-Field stored through it makes this getter throw.
        /// </summary>
        public Field this[int index]
        {
            get { return (Field)List[index]; }
            set { List[index] = value; }
        }

        public int Add ( Field field )
        {
            return List.Add( field );
        }

        public int Add ( string path )
        {
            return Add( new Field( path ) );
        }

        #region Streaming
        private static XmlSerializer mXmlSerializer;
        private static object xmlSerializerLock = new object();

        /// <summary>
        /// Built once and shared, since constructing an XmlSerializer for a type is costly. The
        /// second check inside the lock stops two threads that race on first use from each building
        /// one.
        /// </summary>
        public static XmlSerializer XmlSerializer
        {
            get {
                if ( mXmlSerializer == null ) {
                    lock ( xmlSerializerLock ) {
                        if ( mXmlSerializer == null )
                            mXmlSerializer = new XmlSerializer( typeof(FieldCollection) );
                    }
                }
                return mXmlSerializer;
            }
        }

        /// <summary>
        /// The serializer passed in must be one built for FieldCollection, such as XmlSerializer,
        /// or the cast fails.
        /// </summary>
        static public FieldCollection FromXml ( Stream stream, XmlSerializer xmlSerializer ) {
            return (FieldCollection) xmlSerializer.Deserialize( stream );
        }

        public void SaveAsXml ( Stream stream, XmlSerializer xmlSerializer ) {
            xmlSerializer.Serialize( stream, this );
        }
        #endregion
    }
}
