using System;

/// <summary>
/// Marks a method that a view's button calls.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class ComBindAttribute : Attribute
{
}
