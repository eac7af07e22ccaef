using System;
using System.Linq;
using System.Reflection;

/// <summary>
/// Provides some utility to assist with reflection.
/// </summary>
public static class ReflectionX
{
    /// <summary>
    /// Retrieves the custom attributes of the specified type associated with the provider.
    /// </summary>
    /// <typeparam name="T">The type of custom attribute.</typeparam>
    /// <param name="provider">The provider to get the attributes from.</param>
    /// <param name="inherit">Whether or not to check the ancestory chain too</param>
    /// <returns>Returns an array of the custom attributes.</returns>
    public static T[] GetCustomAttributes<T>(this ICustomAttributeProvider provider, bool inherit = false) where T : Attribute
    {
        // A null provider is rejected before any reflection runs.
        if (provider == null)
        {
            throw new ArgumentNullException("provider");
        }

        // The instance method on the interface wins over this extension, so this call does not
        // recurse.
        var ret = provider.GetCustomAttributes(typeof(T), inherit) as T[];
        // Callers get an empty array, never null.
        return ret == null ? new T[0] : ret;
    }

    /// <summary>
    /// Retrieves the value of the specified field from the object with the expected return type.
    /// </summary>
    /// <typeparam name="T">The expected type of the returned value.</typeparam>
    /// <param name="provider">The object to retrieve the field value from.</param>
    /// <param name="fieldName">The name of the field to retrieve the value from.</param>
    /// <returns>Returns the value of the specified field.</returns>
    public static T GetFieldValue<T>(object provider, string fieldName)
    {
        if (provider == null)
        {
            throw new ArgumentNullException("provider");
        }
        // GetField(string) finds public fields only. A missing name returns null, and the chained
        // call then throws NullReferenceException. The cast unboxes exactly, so reading an int
        // field as float throws InvalidCastException.
        return (T)provider.GetType().GetField(fieldName).GetValue(provider);
    }

    /// <summary>
    /// Retrieves the value of the specified field from the object with the expected return type (binding flags variant).
    /// </summary>
    /// <typeparam name="T">The expected type of the returned value.</typeparam>
    /// <param name="provider">The object to retrieve the field value from.</param>
    /// <param name="fieldName">The name of the field to retrieve the value from.</param>
    /// <param name="bindingAttr">The binding flags to use during reflection.</param>
    /// <returns>Returns the value of the specified field.</returns>
    public static T GetFieldValue<T>(object provider, string fieldName, BindingFlags bindingAttr)
    {
        if (provider == null)
        {
            throw new ArgumentNullException("provider");
        }
        // The flags must include Instance or Static together with Public or NonPublic, or no field
        // is found.
        return (T)provider.GetType().GetField(fieldName, bindingAttr).GetValue(provider);
    }

    /// <summary>
    /// Retrieves the value of the specified property from the object with the expected return type.
    /// </summary>
    /// <typeparam name="T">The expected type of the returned value.</typeparam>
    /// <param name="provider">The object to retrieve the property value from.</param>
    /// <param name="propertyName">The name of the property to retrieve the value from.</param>
    /// <param name="index">The indices of the index properties to retrieve if the property is an index property.</param>
    /// <returns>Returns the value of the specified property.</returns>
    public static T GetPropertyValue<T>(object provider, string propertyName, object[] index = null)
    {
        if (provider == null)
        {
            throw new ArgumentNullException("provider");
        }
        // index stays null for ordinary properties. GetProperty(string) throws
        // AmbiguousMatchException when several properties share the name, such as overloaded
        // indexers.
        return (T)provider.GetType().GetProperty(propertyName).GetValue(provider, index);
    }

    /// <summary>
    /// Retrieves the value of the specified property from the object with the expected return type (binding flags variant).
    /// </summary>
    /// <typeparam name="T">The expected type of the returned value.</typeparam>
    /// <param name="provider">The object to retrieve the property value from.</param>
    /// <param name="propertyName">The name of the property to retrieve the value from.</param>
    /// <param name="bindingAttr">The binding flags to use during reflection.</param>
    /// <param name="index">The indices of the index properties to retrieve if the property is an index property.</param>
    /// <returns>Returns the value of the specified property.</returns>
    public static T GetPropertyValue<T>(object provider, string propertyName, BindingFlags bindingAttr, object[] index = null)
    {
        if (provider == null)
        {
            throw new ArgumentNullException("provider");
        }
        // Same rules as the field variant: the flags must select the binding scope, and the cast
        // must match the stored type.
        return (T)provider.GetType().GetProperty(propertyName, bindingAttr).GetValue(provider, index);
    }
}
