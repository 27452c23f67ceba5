using System;

namespace CSLA
{
  /// <summary>
  /// Subjects must specify the AutoObserve attribute on any object field
  /// that points to a contained object that should automatically be
  /// observed.  This will automatically register/unregister that object
  /// as an observer.
  /// </summary>
 
  [AttributeUsage(AttributeTargets.Field)]
  public class AutoObserve : Attribute
  {
  }
  /// <summary>
  /// A field-only marker like AutoObserve, with no members.
  /// </summary>
  [AttributeUsage(AttributeTargets.Field)]
  public class AutoDispose : Attribute
  {
  }
}
