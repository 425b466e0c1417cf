/*
 * Reads and writes one property by reflection for Newtonsoft.Json. When enabled, a null string is
 * read as an empty string, while writes pass the incoming value through unchanged.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Reflection;

namespace RenviNex.Helpers
{
    public class ValueProvider : IValueProvider
    {
        private readonly bool _convertNullStringsToEmpty;

        private readonly PropertyInfo _memberInfo;

        public ValueProvider(PropertyInfo memberInfo, bool convertNullStringsToEmpty)
        {
            _convertNullStringsToEmpty = convertNullStringsToEmpty;
            _memberInfo = memberInfo;
        }

        public object GetValue(object target)
        {
            var result = _memberInfo.GetValue(target);

            // Only string-typed properties are replaced, so null in any other property type still
            // serializes as null.
            if (_convertNullStringsToEmpty && _memberInfo.PropertyType == typeof(string) && result == null)
            {
                result = "";
            }

            return result;
        }

        public void SetValue(object target, object value)
        {
            _memberInfo.SetValue(target, value);
        }
    }
}
