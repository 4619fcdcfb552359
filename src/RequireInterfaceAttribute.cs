using UnityEngine;

/// <summary>
/// Lets an Object field in the inspector accept only objects implementing RequiredType. It does
/// nothing at run time: code reading the field still casts it.
/// </summary>
public class RequireInterfaceAttribute : PropertyAttribute
{
    public System.Type RequiredType { get; }

    public RequireInterfaceAttribute(System.Type requiredType)
    {
        RequiredType = requiredType;
    }
}
