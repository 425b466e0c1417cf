/*
 * Lets a property or field carry a boolean Active flag, set through the constructor.
 */
namespace RenviNex.DataAnnotations;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class ActiveAttribute : Attribute
{
    public ActiveAttribute(bool active)
    {
        Active = active;
    }

    public bool Active { get; set; }
}
