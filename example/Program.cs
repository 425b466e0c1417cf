/*
 * Prints sample results of the library's number formatting, date formatting, column-named JSON
 * serialization and EAN-13 creation and checking to the console; Product supplies the
 * Column-attributed property for the JSON call.
 */
using System.ComponentModel.DataAnnotations.Schema;
using RenviNex;

Console.WriteLine($"Number: {1234.5m.FormatNumber(currencySign: true)}");
Console.WriteLine($"Date: {new DateTime(2024, 3, 5, 14, 7, 9).FormatDate(seconds: true)}");
Console.WriteLine($"JSON: {new Product { Name = "Caneta" }.SerializeObject(formatted: false, useColumnNameAttribute: true)}");
var ean = FunctionsHelper.CreateEan13();
Console.WriteLine($"EAN-13: {ean} valid: {FunctionsHelper.IsEan13(ean)}");

public class Product
{
    [Column("product_name")]
    public string? Name { get; set; }
}
