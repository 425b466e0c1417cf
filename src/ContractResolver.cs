/*
 * Builds Json.NET property contracts that can take JSON names from ColumnAttribute, honour
 * JsonIgnoreAttribute and read values through ValueProvider, which can turn null strings into
 * empty ones. CreateProperties creates the default property for each serializable member and
 * adjusts it only when the type has a public property with the member's underlying name. The
 * finished list is sorted by Order.
 */
using Newtonsoft.Json.Serialization;
using System.Reflection;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace RenviNex;

public class ContractResolver : DefaultContractResolver
{
    private bool _useColumnNameAttribute;
    private bool _convertNullStringsToEmpty;
    private readonly Newtonsoft.Json.DefaultJsonNameTable _nameTable;

    public ContractResolver(bool useColumnNameAttribute, bool convertNullStringsToEmpty)
    {
        _useColumnNameAttribute = useColumnNameAttribute;
        _convertNullStringsToEmpty = convertNullStringsToEmpty;
        _nameTable = new Newtonsoft.Json.DefaultJsonNameTable();
    }

    protected override IList<JsonProperty> CreateProperties(Type type, Newtonsoft.Json.MemberSerialization memberSerialization)
    {
        var serializableMembers = this.GetSerializableMembers(type);

        if (serializableMembers == null)
            throw new Newtonsoft.Json.JsonSerializationException("Null collection of serializable members returned.");
   
        JsonPropertyCollection propertyCollection = new JsonPropertyCollection(type);
        foreach (MemberInfo member in serializableMembers)
        {
            JsonProperty jsonProperty = this.CreateProperty(member, memberSerialization);
            // Names are interned in one table shared by every contract this resolver builds, and
            // the lock serializes Add calls on that shared table.
            lock (_nameTable)
                jsonProperty.PropertyName = _nameTable.Add(jsonProperty.PropertyName);
            
            var name = jsonProperty.UnderlyingName;
            if (!(name is null))
            {
                var prop = type.GetProperty(name);
                if (prop is not null)
                {
                    // Check if column name attribute must be used //
                    if (_useColumnNameAttribute)
                    {
                        var attribute = prop.GetCustomAttribute<ColumnAttribute>();
                        if (!String.IsNullOrWhiteSpace(attribute?.Name))
                        {
                            // A non-blank Name replaces the interned name, so the column name is
                            // what appears in JSON, while a blank or missing Name keeps the
                            // default.
                            jsonProperty.PropertyName = attribute.Name;
                        }
                    }

                    // Check if JsonIgnore attribute is present //
                    var jsonIgnore = prop.GetCustomAttribute<Newtonsoft.Json.JsonIgnoreAttribute>();
                    if (jsonIgnore is not null)
                    {
                        jsonProperty.Ignored = true;
                    }

                    // Check if we should convert NULL strings to empty strings //
                    jsonProperty.ValueProvider = new ValueProvider(prop, _convertNullStringsToEmpty);
                }
            }

            propertyCollection.AddProperty(jsonProperty);
        }

        // Properties without Order sort as -1, so they come before explicit orders, and OrderBy is
        // stable, so ties keep member order: orders 2, none, 0 come out as none, 0, 2.
        return propertyCollection.OrderBy(p => p.Order ?? -1).ToList();
    }
}
