/*
 * Reads validation limits and messages from data-annotation attributes on a public property looked
 * up by name, and derives names from controller types and namespaces. A missing property gives
 * null or an empty string rather than an exception.
 */
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace RenviNex;

public static class TypeExtensions
{
    public static int? GetMaxLength(this Type model, string property)
    {
        var prop = model.GetProperty(property);
        if (prop == null)
            return null;

        var attribute = prop.GetCustomAttribute<MaxLengthAttribute>();
        // MaxLengthAttribute wins, StringLengthAttribute is the fallback, and the result is null
        // when neither is present.
        if(attribute == null)
        {
            return prop.GetCustomAttribute<StringLengthAttribute>()?.MaximumLength;
        }
        return attribute.Length;
    }

    public static int? GetMinLength(this Type model, string property)
    {
        var prop = model.GetProperty(property);
        if (prop == null)
            return null;

        var attribute = prop.GetCustomAttribute<MinLengthAttribute>();
        if(attribute == null)
        {
            return prop.GetCustomAttribute<StringLengthAttribute>()?.MinimumLength;
        }
        return attribute.Length;
    }

    public static (int min, int max)? GetRange(this Type model, string property)
    {
        var prop = model.GetProperty(property);
        if (prop == null)
            return null;

       var  attribute = prop.GetCustomAttribute<RangeAttribute>();
        if(attribute is null)
        {
            return null;
        }
        int min;
        // Only Int32 bounds are used, so a range built from doubles or strings makes the method
        // return null.
        if(attribute.Minimum is int value1)
        {
            min = value1;
        }
        else
        {
            return default;
        }

        int max;
        if(attribute.Maximum is int value2)
        {
            max = value2;
        }
        else
        {
            return default;
        }
        // Exclusive bounds are turned inclusive, so Range(1, 10) with both ends exclusive gives
        // (2, 9).
        if (attribute.MaximumIsExclusive)
        {
            max--;
        }
        if (attribute.MinimumIsExclusive)
        {
            min++;
        }
        return (min, max);
    }

    public static string GetRequiredText(this Type model, string property)
    {
        var prop = model.GetProperty(property);
        var attribute = prop?.GetCustomAttribute<RequiredAttribute>();
        // Empty when the property, the attribute or its ErrorMessage is missing.
        return attribute?.ErrorMessage ?? "";
    }

    public static string GetControllerName(this Type controller)
    {
        var name = controller.Name;
        if(!name.EndsWith("Controller"))
        {
            return name;
        }

        // HomeController becomes Home, and names without the suffix come back unchanged.
        return name[..^"Controller".Length];
    }

    /// <summary>
    /// Takes the first namespace segment, so A.B.C gives A, and the global namespace gives an empty
    /// string.
    /// </summary>
    public static string GetNamespacePrefix(this Type type) => type.Namespace?.Split(".")[0] ?? string.Empty;
}
