/*
 * Gets and sets one property by reflection for Json.NET, and when the flag is on, a null read from
 * a string-typed property is returned as an empty string.
 */
using System.Reflection;
using Newtonsoft.Json.Serialization;

namespace RenviNex;

public class ValueProvider : IValueProvider
{
    private PropertyInfo _memberInfo;
    private bool _convertNullStringsToEmpty;
    public ValueProvider(PropertyInfo memberInfo, bool convertNullStringsToEmpty)
    {
        _memberInfo = memberInfo;
        _convertNullStringsToEmpty = convertNullStringsToEmpty;
    }

    public object? GetValue(object target)
    {
        var value = _memberInfo.GetValue(target);
        if (_convertNullStringsToEmpty && _memberInfo.PropertyType == typeof(string) && value is null)
        {
            value = "";
        }

        return value;
    }

    /// <summary>
    /// Writes the value unchanged, because the empty-string substitution applies only when reading.
    /// </summary>
    public void SetValue(object target, object value)
    {
        _memberInfo.SetValue(target, value);
    }
}
