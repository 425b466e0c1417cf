using RenviNex.DataAnnotations;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace RenviNex;

public static class EnumExtensions
{
    /// <summary>
    /// Enum Display Name
    /// </summary>
    /// <param name="enumValue"></param>
    /// <returns></returns>
    public static string GetDisplayName(this Enum enumValue)
    {
        // First() throws for a value with no named member, such as an undefined number or a
        // combined flags value.
        return enumValue.GetType().GetMember(enumValue.ToString()).First()
            .GetCustomAttribute<DisplayAttribute>()?
            .GetName() ?? string.Empty;
    }

    /// <summary>
    /// Enum Display ShortName
    /// </summary>
    /// <param name="enumValue"></param>
    /// <returns></returns>
    public static string GetDisplayShortName(this Enum enumValue)
    {
        return enumValue.GetType().GetMember(enumValue.ToString()).First()
                .GetCustomAttribute<DisplayAttribute>()?
                .GetShortName() ?? string.Empty;
    }

    /// <summary>
    /// Enum Display Order
    /// </summary>
    /// <param name="enumValue"></param>
    /// <returns></returns>
    public static int? GetDisplayOrder(this Enum enumValue)
    {
        // Null when the attribute or its Order is absent.
        return enumValue.GetType().GetMember(enumValue.ToString()).First()
            .GetCustomAttribute<DisplayAttribute>()?
            .GetOrder();
    }

    /// <summary>
    /// Enum Display Description
    /// </summary>
    /// <param name="enumValue"></param>
    /// <returns></returns>
    public static string GetDisplayDescription(this Enum enumValue)
    {
        return enumValue.GetType().GetMember(enumValue.ToString()).First()
            .GetCustomAttribute<DisplayAttribute>()?
            .GetDescription() ?? string.Empty;
    }

    /// <summary>
    /// Enum Display Prompt
    /// </summary>
    /// <param name="enumValue"></param>
    /// <returns></returns>
    public static string GetDisplayPrompt(this Enum enumValue)
    {
        return enumValue.GetType().GetMember(enumValue.ToString()).First()
            .GetCustomAttribute<DisplayAttribute>()?
            .GetPrompt() ?? string.Empty;
    }
    
    /// <summary>
    /// Get Enum Max Length set on enum
    /// </summary>
    /// <param name="enumValue"></param>
    /// <returns></returns>
    public static int? GetMaxLength(this Enum enumValue)
    {
        // Null when the member has no MaxLength attribute.
        return enumValue.GetType().GetMember(enumValue.ToString()).First()
            .GetCustomAttribute<MaxLengthAttribute>()?.Length;
    }

    /// <summary>
    /// Get Enum Max Length set on enum
    /// </summary>
    /// <param name="enumValue"></param>
    /// <param name="defaultValue">Default value if not defined on enum</param>
    /// <returns></returns>
    public static int GetMaxLength(this Enum enumValue, int defaultValue)
    {
        return enumValue.GetMaxLength() ?? defaultValue;
    }

    /// <summary>
    /// Enum active or not
    /// </summary>
    /// <param name="enumValue"></param>
    /// <returns></returns>
    public static bool Active(this Enum enumValue)
    {
        // Members without the Active attribute count as active.
        return enumValue.GetType().GetMember(enumValue.ToString()).First()
                .GetCustomAttribute<ActiveAttribute>()?.Active ?? true;
    }

    /// <summary>
    /// Enum CustomDataTypeName
    /// </summary>
    /// <param name="enumValue"></param>
    /// <returns></returns>
    public static string DataType(this Enum enumValue)
    {
        // Returns only CustomDataType, so a DataType attribute built from the DataType enum yields
        // an empty string.
        return enumValue.GetType().GetMember(enumValue.ToString()).First()
            .GetCustomAttribute<DataTypeAttribute>()?
            .CustomDataType ?? "";
    }
}
