using System;

namespace CSLA
{
  /// <summary>
  /// Marks a field that n-level undo leaves alone: BeginEdit does not copy it and CancelEdit does
  /// not restore it.
  /// </summary>
  [AttributeUsage(AttributeTargets.Field)]
  public class NotUndoableAttribute : Attribute
  {
  }
}
