using System;

/// <summary>
/// Marks a constant whose value is a key for LocalText.Get, so the text can be found for
/// translation.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class Localizable : Attribute
{
}
