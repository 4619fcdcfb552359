using UnityEngine;

/// <summary>
/// Shows a field in the inspector without letting it be edited there. It does nothing at run time.
/// </summary>
public class ReadOnlyAttribute : PropertyAttribute { }
