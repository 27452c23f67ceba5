// Stands in for DevExpress XPO's mapping attributes and metadata (DevExpress.Xpo.Metadata), written from the
// calls this product makes: a reflection dictionary of persistent classes and their members, read from
// the attributes on the classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.Metadata.Helpers;

namespace DevExpress.Xpo
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Property | AttributeTargets.Field, Inherited = false)]
    public sealed class PersistentAttribute : Attribute
    {
        public PersistentAttribute() { }
        public PersistentAttribute(string mapTo) { MapTo = mapTo; }
        public string MapTo { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, Inherited = false)]
    public sealed class NonPersistentAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class PersistentAliasAttribute : Attribute
    {
        public PersistentAliasAttribute(string aliasExpression) { AliasExpression = aliasExpression; }
        public string AliasExpression { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class AssociationAttribute : Attribute
    {
        public AssociationAttribute() { }
        public AssociationAttribute(string name) { Name = name; }
        public AssociationAttribute(string name, Type elementType) { Name = name; ElementType = elementType; }
        public AssociationAttribute(Type elementType) { ElementType = elementType; }
        public string Name { get; private set; }
        public Type ElementType { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class AggregatedAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class SizeAttribute : Attribute
    {
        public const int Unlimited = -1;
        public SizeAttribute(int size) { Size = size; }
        public int Size { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class KeyAttribute : Attribute
    {
        public KeyAttribute() { }
        public KeyAttribute(bool autoGenerate) { AutoGenerate = autoGenerate; }
        public bool AutoGenerate { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class IndexedAttribute : Attribute
    {
        public IndexedAttribute() { }
        public IndexedAttribute(string additionalFields) { AdditionalFields = additionalFields; }
        public string AdditionalFields { get; private set; }
        public string Name { get; set; }
        public bool Unique { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class DelayedAttribute : Attribute
    {
        public DelayedAttribute() { }
        public DelayedAttribute(bool updateModifiedOnly) { UpdateModifiedOnly = updateModifiedOnly; }
        public bool UpdateModifiedOnly { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ExplicitLoadingAttribute : Attribute
    {
        public ExplicitLoadingAttribute() : this(1) { }
        public ExplicitLoadingAttribute(int depth) { Depth = depth; }
        public int Depth { get; private set; }
    }

    public enum MapInheritanceType { OwnTable, ParentTable }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class MapInheritanceAttribute : Attribute
    {
        public MapInheritanceAttribute(MapInheritanceType mapType) { MapType = mapType; }
        public MapInheritanceType MapType { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class OptimisticLockingAttribute : Attribute
    {
        public OptimisticLockingAttribute(bool enabled) { Enabled = enabled; }
        public bool Enabled { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class MemberDesignTimeVisibilityAttribute : Attribute
    {
        public MemberDesignTimeVisibilityAttribute(bool isVisible) { IsVisible = isVisible; }
        public bool IsVisible { get; private set; }
    }
}

namespace DevExpress.Xpo.Metadata.Helpers
{
    public interface IXPDictionaryProvider
    {
        XPDictionary Dictionary { get; }
    }

    public interface IXPClassInfoProvider : IXPDictionaryProvider
    {
        XPClassInfo ClassInfo { get; }
    }

    /// <summary>A list of member paths, as the delayed-property loaders take them.</summary>
    public class MemberPathCollection : List<XPMemberInfo> { }
}

namespace DevExpress.Xpo.Metadata
{
    /// <summary>Attributes read from a class or member.</summary>
    public abstract class XPTypeInfo
    {
        public abstract Attribute[] Attributes { get; }
        public bool HasAttribute(Type attributeType) { return FindAttributeInfo(attributeType) != null; }
        public Attribute FindAttributeInfo(Type attributeType) { return Attributes.FirstOrDefault(attributeType.IsInstanceOfType); }
        internal T Find<T>() where T : Attribute { return Attributes.OfType<T>().FirstOrDefault(); }
    }

    public abstract class XPDictionary : IXPDictionaryProvider
    {
        private readonly Dictionary<Type, XPClassInfo> classes = new Dictionary<Type, XPClassInfo>();

        XPDictionary IXPDictionaryProvider.Dictionary { get { return this; } }

        public ICollection Classes { get { lock (classes) return classes.Values.ToList(); } }

        public XPClassInfo GetClassInfo(Type classType)
        {
            var info = QueryClassInfo(classType);
            if (info == null) throw new ArgumentException(classType.FullName + " is not a persistent class.");
            return info;
        }

        public XPClassInfo GetClassInfo(object theObject) { return GetClassInfo(theObject.GetType()); }

        public XPClassInfo GetClassInfo(string assemblyName, string className)
        {
            var info = QueryClassInfo(assemblyName, className);
            if (info == null) throw new ArgumentException(className + " is not a persistent class.");
            return info;
        }

        public XPClassInfo QueryClassInfo(string assemblyName, string className)
        {
            lock (classes)
            {
                var known = classes.Values.FirstOrDefault(c => c.FullName == className);
                if (known != null) return known;
            }
            var type = AppDomain.CurrentDomain.GetAssemblies().Where(a => string.IsNullOrEmpty(assemblyName) || a.GetName().Name == assemblyName)
                .Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
            return type == null ? null : QueryClassInfo(type);
        }

        public XPClassInfo QueryClassInfo(Type classType)
        {
            // Any class in the assembly of PersistentBase gets null here, so BaseClass stops below
            // it and the members it declares never reach Members or KeyProperty of a derived
            // class. XPO gives its own base classes class infos, which is how XPObject's Oid key
            // belongs to every class derived from it.
            if (classType == null || !typeof(PersistentBase).IsAssignableFrom(classType) || XPClassInfo.IsFrameworkClass(classType)) return null;
            lock (classes)
            {
                XPClassInfo info;
                if (!classes.TryGetValue(classType, out info))
                {
                    info = new XPClassInfo(this, classType);
                    classes.Add(classType, info);
                }
                return info;
            }
        }

        public XPClassInfo[] CollectClassInfos(params Assembly[] assemblies)
        {
            var result = new List<XPClassInfo>();
            foreach (var assembly in assemblies)
                foreach (var type in assembly.GetTypes())
                {
                    var info = QueryClassInfo(type);
                    if (info != null) result.Add(info);
                }
            return result.ToArray();
        }

        public XPClassInfo[] CollectClassInfos(params Type[] types)
        {
            return types.Select(QueryClassInfo).Where(c => c != null).ToArray();
        }
    }

    public class ReflectionDictionary : XPDictionary { }

    /// <summary>A persistent class: its table, members and key, read from the class and its attributes.</summary>
    public class XPClassInfo : XPTypeInfo
    {
        private readonly Attribute[] attributes;
        private List<XPMemberInfo> ownMembers;

        internal XPClassInfo(XPDictionary dictionary, Type classType)
        {
            Dictionary = dictionary;
            ClassType = classType;
            attributes = classType.GetCustomAttributes(false).OfType<Attribute>().ToArray();
        }

        internal static bool IsFrameworkClass(Type type) { return type.Assembly == typeof(PersistentBase).Assembly; }

        public XPDictionary Dictionary { get; private set; }
        public Type ClassType { get; private set; }
        public string FullName { get { return ClassType.FullName; } }
        public override Attribute[] Attributes { get { return attributes; } }
        public XPClassInfo BaseClass { get { return Dictionary.QueryClassInfo(ClassType.BaseType); } }
        public bool IsPersistent { get { return Find<NonPersistentAttribute>() == null; } }
        public bool IsAbstract { get { return ClassType.IsAbstract; } }
        /// <summary>
        /// This is always null, and OptimisticLockingAttribute is never read, so no class gets a
        /// lock field here. In XPO, a class with optimistic locking on (the default) carries a
        /// service member that holds a row version, which updates check to catch concurrent
        /// changes.
        /// </summary>
        public XPMemberInfo OptimisticLockField { get { return null; } }

        public string TableName
        {
            get
            {
                var inheritance = Find<MapInheritanceAttribute>();
                if (inheritance != null && inheritance.MapType == MapInheritanceType.ParentTable && BaseClass != null) return BaseClass.TableName;
                var persistent = Find<PersistentAttribute>();
                return persistent != null && !string.IsNullOrEmpty(persistent.MapTo) ? persistent.MapTo : ClassType.Name;
            }
        }

        /// <summary>The topmost persistent class of the hierarchy: its table holds the rows of every class below it.</summary>
        internal XPClassInfo RootClass
        {
            get
            {
                var root = this;
                for (var c = BaseClass; c != null; c = c.BaseClass)
                    if (c.IsPersistent) root = c;
                return root;
            }
        }

        public ICollection<XPMemberInfo> OwnMembers
        {
            get
            {
                lock (this)
                {
                    if (ownMembers == null)
                    {
                        ownMembers = new List<XPMemberInfo>();
                        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                        foreach (var property in ClassType.GetProperties(flags))
                            if (property.GetIndexParameters().Length == 0 && XPMemberInfo.IsMember(property)) ownMembers.Add(new XPMemberInfo(this, property));
                        foreach (var field in ClassType.GetFields(flags))
                            if (XPMemberInfo.IsMember(field)) ownMembers.Add(new XPMemberInfo(this, field));
                    }
                    return ownMembers;
                }
            }
        }

        public ICollection<XPMemberInfo> Members
        {
            get
            {
                var result = BaseClass != null ? BaseClass.Members.ToList() : new List<XPMemberInfo>();
                result.AddRange(OwnMembers);
                return result;
            }
        }

        public IList<XPMemberInfo> PersistentProperties { get { return Members.Where(m => m.IsPersistent).ToList(); } }
        public IList<XPMemberInfo> CollectionProperties { get { return Members.Where(m => m.IsCollection).ToList(); } }
        public IList<XPMemberInfo> ObjectProperties { get { return Members.Where(m => m.IsPersistent && m.ReferenceType != null).ToList(); } }
        public XPMemberInfo KeyProperty { get { return Members.FirstOrDefault(m => m.IsKey); } }

        public XPMemberInfo FindMember(string memberName)
        {
            for (var c = this; c != null; c = c.BaseClass)
            {
                var member = c.OwnMembers.FirstOrDefault(m => m.Name == memberName);
                if (member != null) return member;
            }
            return null;
        }

        public XPMemberInfo GetMember(string memberName)
        {
            var member = FindMember(memberName);
            if (member == null) throw new Exceptions.PropertyMissingException(FullName, memberName);
            return member;
        }

        public bool IsAssignableTo(XPClassInfo other) { return other.ClassType.IsAssignableFrom(ClassType); }

        public object CreateNewObject(Session session) { return Activator.CreateInstance(ClassType, session); }

        public object GetId(object theObject) { return KeyProperty.GetValue(theObject); }

        public override string ToString() { return FullName; }
    }

    /// <summary>A member of a persistent class (or of a struct kept in one): a property or field read by reflection.</summary>
    public class XPMemberInfo : XPTypeInfo
    {
        private readonly PropertyInfo property;
        private readonly FieldInfo field;
        private readonly Attribute[] attributes;
        private CriteriaOperator aliasCriteria;

        internal XPMemberInfo(XPClassInfo owner, MemberInfo member)
        {
            Owner = owner;
            property = member as PropertyInfo;
            field = member as FieldInfo;
            attributes = member.GetCustomAttributes(true).OfType<Attribute>().ToArray();
        }

        internal static bool IsMember(MemberInfo member)
        {
            if (member.Name.Contains("<")) return false;
            if (member.IsDefined(typeof(PersistentAttribute), true) || member.IsDefined(typeof(PersistentAliasAttribute), true)) return true;
            var property = member as PropertyInfo;
            if (property != null) return property.GetGetMethod() != null;
            var field = (FieldInfo)member;
            return field.IsPublic && !field.IsInitOnly && !field.IsLiteral;
        }

        public XPClassInfo Owner { get; private set; }
        public string Name { get { return property != null ? property.Name : field.Name; } }
        public Type MemberType { get { return property != null ? property.PropertyType : field.FieldType; } }
        public override Attribute[] Attributes { get { return attributes; } }

        public bool IsAliased { get { return Find<PersistentAliasAttribute>() != null; } }
        public bool IsKey { get { return Find<KeyAttribute>() != null; } }
        public bool IsAutoGenerate { get { var key = Find<KeyAttribute>(); return key != null && key.AutoGenerate; } }
        public bool IsAssociation { get { return Find<AssociationAttribute>() != null; } }
        public bool IsAggregated { get { return Find<AggregatedAttribute>() != null; } }
        public bool IsDelayed { get { return Find<DelayedAttribute>() != null; } }
        public bool IsReadOnly { get { return property != null ? !property.CanWrite : field.IsInitOnly; } }
        public bool IsCollection { get { return typeof(XPBaseCollection).IsAssignableFrom(MemberType); } }
        public bool IsAssociationList { get { return IsCollection && IsAssociation; } }
        public bool IsStruct { get { return MemberType.IsValueType && !MemberType.IsPrimitive && !MemberType.IsEnum && Nullable.GetUnderlyingType(MemberType) == null && Type.GetTypeCode(MemberType) == TypeCode.Object && MemberType != typeof(Guid) && MemberType != typeof(TimeSpan); } }

        public bool IsPersistent
        {
            get
            {
                if (IsAliased || IsCollection || Find<NonPersistentAttribute>() != null) return false;
                if (Find<PersistentAttribute>() != null) return true;
                if (property != null) return property.GetGetMethod() != null && property.GetSetMethod(true) != null;
                return field.IsPublic && !field.IsInitOnly;
            }
        }

        public string MappingField
        {
            get
            {
                var persistent = Find<PersistentAttribute>();
                return persistent != null && !string.IsNullOrEmpty(persistent.MapTo) ? persistent.MapTo : Name;
            }
        }

        public int MappingFieldSize { get { var size = Find<SizeAttribute>(); return size != null ? size.Size : 100; } }

        public XPClassInfo ReferenceType { get { return IsCollection ? null : Owner.Dictionary.QueryClassInfo(MemberType); } }

        public XPClassInfo CollectionElementType
        {
            get
            {
                if (!IsCollection) return null;
                var association = Find<AssociationAttribute>();
                if (association != null && association.ElementType != null) return Owner.Dictionary.GetClassInfo(association.ElementType);
                return MemberType.IsGenericType ? Owner.Dictionary.GetClassInfo(MemberType.GetGenericArguments()[0]) : null;
            }
        }

        /// <summary>The persistent members of a struct-typed member (a composite key), as members of the struct.</summary>
        public IList<XPMemberInfo> SubMembers
        {
            get
            {
                if (!IsStruct) return new XPMemberInfo[0];
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                return MemberType.GetProperties(flags).Where(p => p.GetIndexParameters().Length == 0 && (p.IsDefined(typeof(PersistentAttribute), true) || (p.GetGetMethod() != null && p.GetSetMethod() != null)))
                    .Cast<MemberInfo>().Concat(MemberType.GetFields(flags).Where(f => !f.Name.Contains("<") && (f.IsDefined(typeof(PersistentAttribute), true) || f.IsPublic)))
                    .Select(m => new XPMemberInfo(Owner, m)).ToList();
            }
        }

        public string AliasExpression { get { var alias = Find<PersistentAliasAttribute>(); return alias == null ? null : alias.AliasExpression; } }

        internal CriteriaOperator AliasCriteria { get { return aliasCriteria ?? (aliasCriteria = CriteriaOperator.Parse(AliasExpression)); } }

        public string AssociationName { get { var association = Find<AssociationAttribute>(); return association == null ? null : association.Name; } }

        /// <summary>The member at the other end of this member's association: a reference path for a collection, or the collection for a reference.</summary>
        public XPMemberInfo GetAssociatedMember()
        {
            if (IsCollection)
            {
                string path = AssociatedReferencePath;
                return path == null ? null : CollectionElementType.FindMember(path.Split('.')[0]);
            }
            var target = ReferenceType;
            return target == null ? null : target.Members.FirstOrDefault(m => m.IsAssociationList && m.AssociationName == AssociationName && m.CollectionElementType.ClassType.IsAssignableFrom(Owner.ClassType));
        }

        /// <summary>For an association collection: the path, on the element class, of the reference that points back to the owner.</summary>
        internal string AssociatedReferencePath
        {
            get
            {
                var element = CollectionElementType;
                if (element == null) return null;
                foreach (var member in element.Members)
                {
                    if (member.IsStruct)
                    {
                        var sub = member.SubMembers.FirstOrDefault(s => s.AssociationName == AssociationName && !s.IsCollection);
                        if (sub != null) return member.Name + "." + sub.Name;
                    }
                    else if (member.IsPersistent && member.AssociationName == AssociationName && member.MemberType.IsAssignableFrom(Owner.ClassType)) return member.Name;
                }
                return null;
            }
        }

        public object GetValue(object theObject)
        {
            if (IsAliased) return EvaluateAlias(theObject);
            return property != null ? property.GetValue(theObject, null) : field.GetValue(theObject);
        }

        public void SetValue(object theObject, object newValue)
        {
            newValue = Coerce(newValue, MemberType);
            if (property != null)
            {
                var setter = property.GetSetMethod(true);
                if (setter == null) throw new InvalidOperationException("The " + Name + " property of " + Owner.FullName + " is read-only.");
                setter.Invoke(theObject, new[] { newValue });
            }
            else field.SetValue(theObject, newValue);
        }

        /// <summary>A value of another numeric type brought to the member's type (an int from the store for an enum or a long, say).</summary>
        internal static object Coerce(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            var target = Nullable.GetUnderlyingType(type) ?? type;
            try
            {
                if (target.IsEnum) return Enum.ToObject(target, value);
                if (value is IConvertible && (target.IsPrimitive || target == typeof(decimal))) return Convert.ChangeType(value, target);
            }
            catch (FormatException) { }
            catch (InvalidCastException) { }
            catch (ArgumentException) { }
            return value;
        }

        /// <summary>Evaluates the alias expression for an object.</summary>
        internal object EvaluateAlias(object theObject)
        {
            return Coerce(new ExpressionEvaluator(AliasCriteria).Evaluate(theObject), MemberType);
        }

        public override string ToString() { return Name; }
    }
}
