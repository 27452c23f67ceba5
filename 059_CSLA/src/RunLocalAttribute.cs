using System;

/// <summary>
/// Marks a method that should be run locally.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class RunLocalAttribute : Attribute
{
}
