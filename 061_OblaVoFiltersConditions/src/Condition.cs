/*
 * Defines the base condition type and its typed collection. A plain Condition is a null condition:
 * it evaluates to true, prints as empty text and ignores Invert, and subclasses override those
 * members. The !, ~, & and | operators build new trees from existing ones, cloning a node wherever
 * they must change it. Conditions persist as binary through BinaryFormatter, which Clone also
 * uses, or as XML through one shared XmlSerializer. Children reach their CompoundCondition through
 * Parent, which ConditionCollection sets on Add and Insert, and LookupValues falls back along that
 * chain.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace OblaVo.Filters.Conditions {
    [Serializable()]
    public class Condition {
        #region Constructors
        public Condition ()
        {
        }

        public Condition (ILookupValues lookupValues)
        {
            mLookupValues = lookupValues;
        }

        public virtual void Invert ()
        {
            // Base class does nothing.
        }

        /// <summary>
        /// A plain Condition is always null, so Null, compound evaluation and Merge treat it as
        /// absent.
        /// </summary>
        protected virtual bool IsNull
        {
            get { return true; }
        }

        /// <summary>
        /// True for a null reference as well as for a condition whose IsNull says so.
        /// </summary>
        public static bool Null (Condition condition)
        {
            return ((condition == null) || condition.IsNull);
        }


        #endregion


        #region Condition Composition Operators
        /// <summary>
        /// c must not be null, since Clone is called on it; the clone is inverted and c is left
        /// unchanged.
        /// </summary>
        public static Condition operator !(Condition c) 
        {
            Condition result = c.Clone();
            result.Invert();
            return result;
        }

        public static Condition operator ~(Condition c) 
        {
            return !c;
        }
        public static Condition operator &(Condition c1, Condition c2)
        {
            return Merge(c1, c2, Junction.And);
        }

        public static Condition operator |(Condition c1, Condition c2)
        {
            return Merge(c1, c2, Junction.Or);
        }


        /// <summary>
        /// Prefers extending an existing compound to nesting a new one. With x = a &amp; b, a
        /// Conjunction of two, x &amp; c clones x and appends c, giving three children. x | c finds
        /// neither side to be an Or or a compound with fewer than two children, so it returns
        /// Disjunction(x, c).
        /// </summary>
        private static Condition Merge(Condition c1, Condition c2, Junction j)
        {
            // The other operand is returned as is, not cloned; when both are null, c2 is returned.
            if (Null(c1)) return c2;
            if (Null(c2)) return c1;

            CompoundCondition cparent = c1 as CompoundCondition;
            if (cparent != null)
            {
                // A compound with fewer than two children can take any junction, so the clone's
                // junction is overwritten with j.
                if (cparent.Junction == j || cparent.Count < 2)
                {
                    cparent = (CompoundCondition)cparent.Clone();
                    cparent.Junction = j;
                    // c2 itself is added, not a copy, so its Parent now points at the clone.
                    cparent.Add(c2);
                    return cparent;
                }
            }

            cparent = c2 as CompoundCondition;
            if (cparent != null)
            {
                if (cparent.Junction == j || cparent.Count < 2)
                {
                    cparent = (CompoundCondition)cparent.Clone();
                    cparent.Junction = j;
                    // c1 is appended after c2's existing children, so this branch does not keep
                    // the operand order.
                    cparent.Add(c1);
                    return cparent;
                }
            }

            switch (j) {
                case Junction.And: return new Conjunction(c1, c2);
                case Junction.Or: return new Disjunction(c1, c2);
                // Nand and Nor are rewritten by De Morgan's law into Or and And over inverted
                // copies.
                case Junction.Nand: return new Disjunction(!c1, !c2);
                case Junction.Nor: return new Conjunction(!c1, !c2);
                default: return null;
            }
        }
        #endregion


        #region Miscellaenous

        /// <summary>
        /// Makes a deep copy through a BinaryFormatter round trip. mParent is serialized, so
        /// cloning a child copies the whole tree reachable through Parent, and the clone's Parent
        /// is that copy. mLookupValues is NonSerialized, so the clone has no lookup values of its
        /// own. A non-null Tag must be serializable or the copy throws.
        /// </summary>
        public Condition Clone()
        {
            // We'd much rather use "(Condition) MemberwiseClone();", but we'll have
            // to settle for this memory/cpu-heavy alternative of cloning the object.
            using (MemoryStream buffer = new MemoryStream())
            {
                this.SaveToStream(buffer);
                buffer.Seek(0, SeekOrigin.Begin);
                return Condition.FromStream(buffer);
            }
        }

        internal CompoundCondition Parent
        {
            get { return mParent; }
            set { mParent = value; }
        }

        /// <summary>
        /// Walks Parent links upward; a condition with no parent is its own root.
        /// </summary>
        protected Condition Root
        {
            get
            {
                Condition node = this, root = null;
                do
                {
                    root = node;
                    node = node.Parent;
                } while (node != null);
                    
                return root;
            }
        }


        /// <summary>
        /// Gets or sets the description of the expression.
        /// </summary>
        /// <value>Whatever the User provides for describing the condition.</value>
        public string Description { get { return mDescription; } set { mDescription = value; } }
        #endregion


        /// <summary>
        /// Invariant representation of the condition, rather than of any specific Culture such as Locale. 
        /// </summary>
        /// <returns>The condition contents in String, which represent invariant values.</returns>
        public override string ToString()
        {
            // A non-empty Description takes precedence over the generated text.
            if (String.IsNullOrEmpty(this.Description))
            {
                return this.ToString(Format.Default);
            }
            return this.Description;
        }

        public virtual string ToString(Format flags)
        {
            return String.Empty;
        }

        public object Tag { get; set; }

        public int Options { get { return mOptions; } set { mOptions = value; } }

        #region private

        private CompoundCondition mParent;
        private string mDescription;
        [NonSerialized] private ILookupValues mLookupValues;
        private int mOptions;
        private static XmlSerializer mXmlSerializer;

        /// <summary>
        /// Returns a new BinaryFormatter on every access; SaveToStream and FromStream pair through
        /// it.
        /// </summary>
        protected static IFormatter Formatter
        {
            get
            {
                return new BinaryFormatter();
            }
        }

        [XmlIgnore]
        public static XmlSerializer XmlSerializer
        {
            get {
                // Created lazily with a double check under xmlSerializerLock; the extra type list
                // lets the one serializer handle the condition subclasses and the Period and Field
                // types.
                if ( mXmlSerializer == null ) {
                    lock ( xmlSerializerLock ) {
                        if ( mXmlSerializer == null ) {
                            // only required when trying FromXml/SaveAsXml.
                            mXmlSerializer = new XmlSerializer( typeof(Condition), new Type[] { 
                            typeof(OblaVo.Utilities.Period), 
                            typeof(SimpleCondition),
                            typeof(CompoundCondition), // Two or more SimpleConditions
                            typeof(Conjunction),
                            typeof(Disjunction),
                            typeof(OblaVo.QueryBuilder.Field)
                        } );
						}
                    }
                }
                return mXmlSerializer;
            }
        }
        #endregion

        #region Streaming

        static public Condition FromStream ( Stream stream ) {
            // The cast throws InvalidCastException if the stream's root object is not a Condition.
            Condition condition = (Condition) Condition.Formatter.Deserialize(stream);
            return condition;
        }

        static public Condition FromXml ( Stream stream ) {
            return FromXml( stream, XmlSerializer );
        }

        static public Condition FromXml ( Stream stream, XmlSerializer xmlSerializer ) {
            Condition condition = (Condition) xmlSerializer.Deserialize(stream);
            return condition;
        }

        public void SaveAsXml ( Stream stream ) {
            SaveAsXml( stream, XmlSerializer );
        }

        public void SaveAsXml ( Stream stream, XmlSerializer xmlSerializer ) {
            xmlSerializer.Serialize(stream, this);
        }

        public void SaveToStream(Stream stream)
        {
            Condition.Formatter.Serialize(stream, this);
        }

        private static object xmlSerializerLock = new object();

        #endregion


        #region Lookup index requests

        [XmlIgnore]
        public ILookupValues LookupValues
        {
            // Uses the condition's own value first, then the nearest ancestor's through Parent,
            // and otherwise null.
            get {
                if (mLookupValues != null)
                    return mLookupValues;
                if (Parent != null)
                    return Parent.LookupValues;
                return null;
            }
            set { mLookupValues = value; }
        }

        #endregion

        private Condition mGuardCondition;
        public Condition GuardCondition { get { return mGuardCondition; } set { mGuardCondition = value; } }

        public virtual bool Evaluate(IDictionary data) {
            return true;
        }
    }

    /// <summary>
    /// Typed list of child conditions; Add and Insert reject null and attach each accepted
    /// condition to the owning compound.
    /// </summary>
    [Serializable()]
    public class ConditionCollection : CollectionBase
    {
        private CompoundCondition mOwner;

        public ConditionCollection() : this(null) {
        }

        #region Constructors
        public ConditionCollection(CompoundCondition owner)
        {
            this.mOwner = owner;
        }
        #endregion

        public Condition this[int index]
        {
            get { return (Condition)List[index]; }
            // The setter writes to List directly, so unlike Add and Insert it sets no Parent and
            // copies no lookup values.
            set { List[index] = value; }
        }

        [Obsolete("ConditionCollection.Junction is obsolete; use the parent CompoundCondition.Junction instead.")]
        public Junction Junction
        {
            get { return mJunction; }
            set { mJunction = value; }
        }

        public CompoundCondition Owner
        {
            get { return mOwner; }
        }

        /// <summary>
        /// Hides the CollectionBase enumerator so that foreach over the collection yields typed
        /// Condition items.
        /// </summary>
        public new System.Collections.Generic.IEnumerator<Condition> GetEnumerator()
        {
            foreach (Condition condition in List)
                yield return condition;
        }


        /// <summary>
        /// Parent is set before LookupValues is read, and the owner's chain holds none at that
        /// point, so only a value set on the condition itself is adopted. Without an owner, Parent
        /// becomes null.
        /// </summary>
        private bool AcceptCondition(Condition condition)
        {
            bool accept = (condition != null);
            if (accept)
            {
                condition.Parent = this.Owner;
                if ((this.Owner != null) && (this.Owner.LookupValues == null))
                    this.Owner.LookupValues = condition.LookupValues;
            }
            return accept;
        }

        public int Add(Condition condition)
        {
            if (!AcceptCondition(condition))
                return -1;
            else
                return List.Add(condition);
        }

        /// <summary>
        /// A null condition is ignored without error.
        /// </summary>
        public void Insert(int index, Condition condition)
        {
            if (AcceptCondition(condition))
                List.Insert(index, condition);
        }

        #region private
#pragma warning disable 612,618
        [Obsolete("mJunction is obsolete; use the parent CompoundCondition.Junction instead.")]
        private Junction mJunction;
#pragma warning restore 612,618
        #endregion
    }
}
