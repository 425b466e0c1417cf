using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace RenviNex;

public static class ObjectExtensions
{
    /// <summary>
    /// Converte um objeto C# em JSON
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="formatted">Indentar o valor do JSON</param>
    /// <param name="maxDepth">Profundidade máxima em termos de objetos (ou arrays)</param>
    /// <param name="useColumnNameAttribute">Usar os atributos [ColumnName("nome válido")] para trocar os nomes das propriedades</param>
    /// <param name="convertNullStringsToEmpty">converter atributos que têm o valor null por String vazias "" em vez do valor null no JSON</param>
    /// <returns></returns>
    public static string SerializeObject(this object obj, bool formatted = true, int maxDepth = 1, bool useColumnNameAttribute = false, bool convertNullStringsToEmpty = false)
    {
        // maxDepth 1 by default, so nested objects beyond that raise an error; reference loops are
        // skipped rather than throwing.
        var settings = new JsonSerializerSettings
        {
            MaxDepth = maxDepth,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            Formatting = formatted ? Newtonsoft.Json.Formatting.Indented : Newtonsoft.Json.Formatting.None,
            ContractResolver = new ContractResolver(useColumnNameAttribute, convertNullStringsToEmpty)
        };
        return JsonConvert.SerializeObject(obj, settings);
    }
    /// <summary>
    /// Converte um objeto C# em XML
    /// </summary>
    /// <param name="obj">Objeto de entrada</param>
    /// <returns></returns>
    public static string ToXml(this object obj)
    {
        using var stringwriter = new StringWriter();
        // XmlSerializer needs a public type with a parameterless constructor.
        var serializer = new XmlSerializer(obj.GetType());
        serializer.Serialize(stringwriter, obj);
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(stringwriter.ToString());

        // Only the inner XML of the root element is returned, without the root tag and
        // declaration.
        return doc.DocumentElement?.InnerXml ?? "";
    }
    /// <summary>
    /// Pegar no valor de uma propriedade de um objeto via reflexão
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="propertyName"></param>
    /// <returns></returns>
    public static object? GetPropertyValue(this object obj, string propertyName)
    {
        var type = obj.GetType();
        // Only public instance properties are found; the name is case sensitive.
        var prop = type.GetProperty(propertyName);
        if (prop == null)
            throw new ArgumentException($"Property '{propertyName}' not found on type '{type}'");

        return prop.GetValue(obj);
    }
    /// <summary>
    /// Pegar no valor de uma propriedade de um objeto via reflexão e converter para um tipo customizado.
    /// Nota que pode dar erro se o tipo genérico T não estiver correto, por exemplo se a propriedade realmente não for do tipo T e este ainda não foi erradamente defenido.
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="propertyName"></param>
    /// <returns></returns>
    /// <exception cref="ArgumentException"></exception>
    public static T? GetPropertyValue<T>(this object obj, string propertyName)
    {
        var type = obj.GetType();
        var prop = type.GetProperty(propertyName);
        if (prop == null)
            throw new ArgumentException($"Property '{propertyName}' not found on type '{type}'");

        // ChangeType needs IConvertible values; a null value with a value-type T throws.
        return (T?)Convert.ChangeType(prop.GetValue(obj), typeof(T));
    }

    /// <summary>
    /// Obter o tipo de C# passado para um objeto.
    /// Normalmente é usado quando já sabemos que o tipo é de uma entidade de base de dados
    /// O problema é que sempre que o UseLazyLoaing ou outras extensões são ligadas, ao usar model.GetType() essas versões são geradas em runtime e não se sabe o tipo real
    /// </summary>
    /// <param name="model"></param>
    /// <returns></returns>
    public static Type? GetTypeNotProxy(this object? model)
    {
        var type = model?.GetType();
        if(type == null || type.Namespace == null)
        {
            return null;
        }

        // Lazy-loading proxies live in Castle.Proxies and derive from the entity, so the base type
        // is the real entity; a type without a namespace returns null.
        return type.Namespace.StartsWith("Castle.Proxies") ? type.BaseType : type;
    }


    /// <summary>
    /// Caso tenhamos um objeto com propriedades de string do tipo null, que queremos substituir por "" (em vez de null)
    /// </summary>
    /// <param name="model"></param>
    public static void SetAllPropertiesEmptyIfNull(this object model)
    {
        // Only writable public string properties can be set; a read-only one throws on SetValue.
        var stringProperties = model.GetType().GetProperties()
            .Where(p => p.PropertyType == typeof(string));

        foreach (var stringProperty in stringProperties)
        {
            if (stringProperty.GetValue(model) == null)
                stringProperty.SetValue(model, "");
        }
    }

    /// <summary>
    /// Obter o valor mínimo de enum de type Range associado a uma property deste object passado
    /// </summary>
    /// <param name="model"></param>
    /// <param name="propName"></param>
    /// <returns></returns>
    public static int? MinRangeValue(this object model, string propName)
    {
        if (model != null)
        {
            var property = model.GetType().GetProperty(propName);
            if (property != null)
            {
                var rangeAttribute = property.GetCustomAttribute<RangeAttribute>();
                // Only int bounds are returned; a Range declared with double or type and string
                // gives null.
                if (rangeAttribute?.Minimum is int minimum)
                    return minimum;
            }
        }
        return null;
    }

    /// <summary>
    /// Obter o valor máximo de enum de type Range associado a uma property deste object passado
    /// </summary>
    /// <param name="model"></param>
    /// <param name="propName"></param>
    /// <returns></returns>
    public static int? MaxRangeValue(this object model, string propName)
    {
        if (model != null)
        {
            var property = model.GetType().GetProperty(propName);
            if (property != null)
            {
                var rangeAttribute = property.GetCustomAttribute<RangeAttribute>();
                // As with the minimum, non-int bounds give null.
                if (rangeAttribute?.Maximum is int maximum)
                    return maximum;

            }
        }
        return null;
    }
}
