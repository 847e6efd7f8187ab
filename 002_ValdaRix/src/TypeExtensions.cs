using System;

public static class TypeExtensions
{
    /// <summary>
    /// A new instance of the type through its parameterless constructor, as T.
    /// </summary>
    public static T InvokeDefaultConstructor<T>(this Type type)
    {
        return (T)Activator.CreateInstance(type);
    }
}
