using System;

/// <summary>
/// Shows a serialized field greyed out in the Inspector; no effect at run time.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ReadOnlyAttribute : Attribute
{
}
