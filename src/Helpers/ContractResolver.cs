/*
 * Builds Newtonsoft.Json contracts in which each public property gets a ValueProvider that reads
 * and writes it by reflection. A property can also be renamed from its ColumnAttribute, and null
 * strings can be written as empty. Both constructor flags are fixed per instance and apply to
 * every type resolved.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Reflection;

namespace RenviNex.Helpers
{
    public class ContractResolver : DefaultContractResolver
    {
        private readonly bool _convertNullStringsToEmpty;
        private readonly bool _useColumnNameAttribute;

        /// <summary>
        /// Locked in use because one resolver instance may build contracts on several threads at
        /// once.
        /// </summary>
        private readonly DefaultJsonNameTable _nameTable = new DefaultJsonNameTable();

        public ContractResolver(bool useColumnNameAttribute, bool convertNullStringsToEmpty)
        {
            _useColumnNameAttribute = useColumnNameAttribute;
            _convertNullStringsToEmpty = convertNullStringsToEmpty;
        }

        override protected IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
        {
            var members = GetSerializableMembers(type);

            if (members == null)
            {
                throw new JsonSerializationException("Null collection of serializable members returned.");
            }

            var properties = new JsonPropertyCollection(type);

            foreach (MemberInfo member in members)
            {
                JsonProperty property = CreateProperty(member, memberSerialization);

                lock (_nameTable)
                {
                    property.PropertyName = _nameTable.Add(property.PropertyName);
                }

                if (property.UnderlyingName is string propertyName)
                {
                    // GetProperty finds only public properties, so fields and non-public members
                    // keep the value provider that CreateProperty gave them.
                    if (type.GetProperty(propertyName) is PropertyInfo propertyInfo)
                    {
                        // A blank or whitespace Name is skipped and the interned JSON name stays.
                        if (_useColumnNameAttribute && propertyInfo.GetCustomAttribute<ColumnAttribute>()?.Name is string columnName && !string.IsNullOrWhiteSpace(columnName))
                        {
                            property.PropertyName = columnName;
                        }

                        if (propertyInfo.GetCustomAttribute<JsonIgnoreAttribute>() is not null)
                        {
                            property.Ignored = true;
                        }

                        property.ValueProvider = new ValueProvider(propertyInfo, _convertNullStringsToEmpty);
                    }
                }

                properties.AddProperty(property);
            }

            // Members without an explicit Order sort as -1, ahead of ordered ones. OrderBy is
            // stable, so Orders null, 2, 0 come out as null, 0, 2, and ties keep member order.
            return properties.OrderBy(p => p.Order ?? -1).ToList();
        }
    }
}
