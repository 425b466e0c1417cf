/*
 * Tests object, reflection and helper extensions against small fixture types: JsonSample for JSON
 * output, Sample for XML and property access, Annotated for data-annotation lookups and Status for
 * enum display metadata. Each test covers the normal result and edge cases such as null receivers,
 * unknown or wrongly cased names, exclusive bounds, missing attributes and midpoint rounding.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text;
using System.Xml.Serialization;
using Newtonsoft.Json;
using RenviNex.DataAnnotations;
using Xunit;

namespace RenviNex.Tests;

public class JsonSample
{
    /// <summary>
    /// Order 2 puts B after A, which has no explicit order, in the serialized output.
    /// </summary>
    [JsonProperty(Order = 2)]
    public string? B { get; set; } = "b";
    /// <summary>
    /// This name becomes the JSON key when useColumnNameAttribute is set.
    /// </summary>
    [Column("col_a")]
    public string? A { get; set; }
    /// <summary>
    /// Left out of both serialized forms.
    /// </summary>
    [JsonIgnore]
    public string Secret { get; set; } = "s";
}

public class Sample
{
    public string? Name { get; set; } = "x";
    public int N { get; set; } = 2;
}

public class Annotated
{
    [Range(1, 10)]
    public int Plain { get; set; }
    /// <summary>
    /// Exclusive bounds are read back as the nearest inclusive integers, so 1..10 exclusive gives
    /// (2, 9).
    /// </summary>
    [Range(1, 10, MinimumIsExclusive = true, MaximumIsExclusive = true)]
    public int Exclusive { get; set; }
    /// <summary>
    /// Double bounds give no integer range, so GetRange and MinRangeValue return null.
    /// </summary>
    [Range(0.5, 2.5)]
    public double Doubles { get; set; }
    /// <summary>
    /// MaxLength 5 wins over StringLength 10 for the maximum, StringLength's MinimumLength 2 gives
    /// the minimum, and the Required message comes back as the required text.
    /// </summary>
    [MaxLength(5), StringLength(10, MinimumLength = 2), Required(ErrorMessage = "Obrigatório")]
    public string? Both { get; set; }
    /// <summary>
    /// With only StringLength, the maximum is 8 and the minimum is 0.
    /// </summary>
    [StringLength(8)]
    public string? OnlyStringLength { get; set; }
}

/// <summary>
/// The Controller suffix is stripped, giving Order; a type without it keeps its full name.
/// </summary>
public class OrderController { }

public enum Status
{
    /// <summary>
    /// Open carries every attribute the metadata getters read; Closed has none, so those getters
    /// give empty text, null or the passed default.
    /// </summary>
    [Display(Name = "Aberto", ShortName = "A", Order = 3, Description = "Em curso", Prompt = "Escolha"), MaxLength(4), DataType("estado")]
    Open,
    /// <summary>
    /// Marks Closed inactive; Open has no Active attribute and reads as active.
    /// </summary>
    [Active(false)]
    Closed,
}

public class ObjectTests
{
    [Fact]
    public void FormatBool_GivesTheTextsAndEmptyForNull()
    {
        Assert.Equal("Sim", true.FormatBool());
        Assert.Equal("N", false.FormatBool(no: "N"));
        Assert.Equal("Sim", ((bool?)true).FormatBool());
        Assert.Equal("", ((bool?)null).FormatBool());
    }

    [Fact]
    public void SerializeObject_UsesColumnNamesEmptyStringsIgnoreAndOrder()
    {
        var sample = new JsonSample();
        // With both options, the null A becomes an empty string under the key col_a, and B still
        // follows it because of its Order.
        Assert.Equal("{\"col_a\":\"\",\"B\":\"b\"}", sample.SerializeObject(false, useColumnNameAttribute: true, convertNullStringsToEmpty: true));
        // Defaults keep the property name A and its null value.
        Assert.Equal("{\"A\":null,\"B\":\"b\"}", sample.SerializeObject(false));
    }

    [Fact]
    public void ToXml_GivesTheInnerXmlOfTheRoot()
    {
        // Only the root's inner XML is returned, without a declaration or the Sample element
        // itself.
        Assert.Equal("<Name>x</Name><N>2</N>", new Sample().ToXml());
    }

    [Fact]
    public void Utf8StringWriter_WritesAUtf8Declaration()
    {
        var sb = new StringBuilder();
        using (var writer = new Utf8StringWriter(sb))
            new XmlSerializer(typeof(Sample)).Serialize(writer, new Sample());
        // A plain StringWriter reports UTF-16, so the serializer would declare utf-16; this writer
        // makes the declaration say utf-8.
        Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>", sb.ToString());
    }

    [Fact]
    public void GetPropertyValue_ReadsAndConvertsAndRejectsUnknownNames()
    {
        var sample = new Sample();
        Assert.Equal(2, sample.GetPropertyValue("N"));
        // The generic overload converts the int 2 into the string "2".
        Assert.Equal("2", sample.GetPropertyValue<string>("N"));
        Assert.Throws<ArgumentException>(() => sample.GetPropertyValue("Missing"));
        // Lookup is case sensitive: "n" does not find N.
        Assert.Throws<ArgumentException>(() => sample.GetPropertyValue<int>("n"));
    }

    [Fact]
    public void SetAllPropertiesEmptyIfNull_FillsOnlyNullStrings()
    {
        var json = new JsonSample { A = null, B = "kept" };
        // Only the null string A is replaced; B keeps "kept".
        json.SetAllPropertiesEmptyIfNull();
        Assert.Equal("", json.A);
        Assert.Equal("kept", json.B);
    }

    [Fact]
    public void RangeBounds_AreReadAndExclusiveOnesMadeInclusive()
    {
        var model = new Annotated();
        Assert.Equal(1, model.MinRangeValue(nameof(Annotated.Plain)));
        Assert.Equal(10, model.MaxRangeValue(nameof(Annotated.Plain)));
        Assert.Equal((1, 10), typeof(Annotated).GetRange(nameof(Annotated.Plain)));
        Assert.Equal((2, 9), typeof(Annotated).GetRange(nameof(Annotated.Exclusive)));
        Assert.Null(typeof(Annotated).GetRange(nameof(Annotated.Doubles)));
        Assert.Null(model.MinRangeValue(nameof(Annotated.Doubles)));
        Assert.Null(model.MaxRangeValue("Missing"));
    }

    [Fact]
    public void LengthsAndRequiredText_PreferMaxAndMinLengthOverStringLength()
    {
        var type = typeof(Annotated);
        Assert.Equal(5, type.GetMaxLength(nameof(Annotated.Both)));
        Assert.Equal(2, type.GetMinLength(nameof(Annotated.Both)));
        Assert.Equal(8, type.GetMaxLength(nameof(Annotated.OnlyStringLength)));
        Assert.Equal(0, type.GetMinLength(nameof(Annotated.OnlyStringLength)));
        Assert.Null(type.GetMaxLength(nameof(Annotated.Plain)));
        Assert.Equal("Obrigatório", type.GetRequiredText(nameof(Annotated.Both)));
        Assert.Equal("", type.GetRequiredText("Missing"));
    }

    [Fact]
    public void ControllerNameAndNamespacePrefix()
    {
        Assert.Equal("Order", typeof(OrderController).GetControllerName());
        Assert.Equal("Sample", typeof(Sample).GetControllerName());
        // Gives the first segment of the namespace: RenviNex from RenviNex.Tests.
        Assert.Equal("RenviNex", typeof(Sample).GetNamespacePrefix());
    }

    [Fact]
    public void ConvertToDateTimeOffset_FollowsTheKind()
    {
        var unspecified = new DateTime(2024, 7, 1, 12, 0, 0, DateTimeKind.Unspecified);
        // An Unspecified value is taken as the kind passed in, so treating it as Utc gives a zero
        // offset.
        Assert.Equal(TimeSpan.Zero, unspecified.ConvertToDateTimeOffset(DateTimeKind.Utc).Offset);
        Assert.Equal(TimeSpan.Zero, DateTime.SpecifyKind(unspecified, DateTimeKind.Utc).ConvertToDateTimeOffset().Offset);
        // Unspecified is rejected as the kind to assume.
        Assert.Throws<ArgumentOutOfRangeException>(() => unspecified.ConvertToDateTimeOffset(DateTimeKind.Unspecified));
        Assert.Null(((DateTime?)null).ConvertToDateTimeOffset());
    }

    [Fact]
    public void EnumMetadata_IsReadFromTheAttributes()
    {
        Assert.Equal("Aberto", Status.Open.GetDisplayName());
        Assert.Equal("A", Status.Open.GetDisplayShortName());
        Assert.Equal(3, Status.Open.GetDisplayOrder());
        Assert.Equal("Em curso", Status.Open.GetDisplayDescription());
        Assert.Equal("Escolha", Status.Open.GetDisplayPrompt());
        Assert.Equal(4, Status.Open.GetMaxLength());
        // Closed has no MaxLength, so the supplied default of 50 is returned.
        Assert.Equal(50, Status.Closed.GetMaxLength(50));
        Assert.Equal("estado", Status.Open.DataType());
        Assert.True(Status.Open.Active());
        Assert.False(Status.Closed.Active());
        Assert.Equal("", Status.Closed.GetDisplayName());
        Assert.Null(Status.Closed.GetDisplayOrder());
    }

    [Fact]
    public void WithIndex_PairsItemsWithTheirIndex()
    {
        var items = new[] { "a", "b" };
        Assert.Equal([("a", 0), ("b", 1)], items.WithIndex());
        Assert.Equal([("a", 0), ("b", 1)], items.WithIndexList());
    }

    [Fact]
    public void GetRandomElement_PicksAnElementOrDefaultWhenEmpty()
    {
        Assert.Contains(new[] { 4, 5, 6 }.GetRandomElement(), new[] { 4, 5, 6 });
        // An empty sequence yields default, which is null for strings.
        Assert.Null(Array.Empty<string>().GetRandomElement());
    }

    [Fact]
    public void Ean13_CreatedCodesAreValidAndBadOnesRejected()
    {
        var code = FunctionsHelper.CreateEan13();
        Assert.Matches("^[0-9]{13}$", code);
        Assert.True(FunctionsHelper.IsEan13(code));
        // By the EAN-13 check rule, digits 4,0,0,6,3,8,1,3,3,3,9,3 weighted alternately 1 and 3
        // sum to 89, and 10 - 89 mod 10 = 1 matches the last digit.
        Assert.True(FunctionsHelper.IsEan13("4006381333931"));
        // The same digits with check digit 2 fail, as do a 12-digit code, a non-digit character
        // and null.
        Assert.False(FunctionsHelper.IsEan13("4006381333932"));
        Assert.False(FunctionsHelper.IsEan13("400638133393"));
        Assert.False(FunctionsHelper.IsEan13("40063813A3931"));
        Assert.False(FunctionsHelper.IsEan13(null));
    }

    [Fact]
    public void GetTimeSpanFromString_ReadsHoursAndMinutes()
    {
        Assert.Equal(new TimeSpan(8, 30, 0), FunctionsHelper.GetTimeSpanFromString("08:30"));
    }

    [Fact]
    public void EfToolChecks_AreFalseOutsideTheTools()
    {
        // Both are false in an ordinary test run.
        Assert.False(FunctionsHelper.IsExecutingMigrations());
        Assert.False(FunctionsHelper.IsUpdatingDatabase());
    }

    [Fact]
    public void Round_TakesMidpointsAwayFromZero()
    {
        // 2.5 rounds to 3 and -2.5 to -3, where Math.Round's default to-even rounding would give 2
        // and -2.
        Assert.Equal(3m, MathHelper.Round(2.5m, 0));
        Assert.Equal(-3m, (-2.5m).Round(0));
        Assert.Equal(3d, 2.5d.Round(0));
        // 1.125 at two places is a midpoint and goes up to 1.13.
        Assert.Equal(1.13m, ((decimal?)1.125m).Round(2));
        Assert.Null(((double?)null).Round(1));
    }

    [Fact]
    public void GetNullableInt_ParsesOrGivesZeroOrNull()
    {
        Assert.Equal(42, "42".GetNullableInt());
        // Unparsable text gives 0, while a null receiver gives null.
        Assert.Equal(0, "x".GetNullableInt());
        Assert.Null(((object?)null).GetNullableInt());
    }
}
