/*
 * Tests EF Core helpers against an in-memory SQLite database that each test builds and seeds
 * through NewContext with one Shop and one Client. Lazy-loading proxies make queried entities
 * generated subclasses, Shop owns an Address and has the derived Outlet, and Shop and Client share
 * INamed. Together these let the tests check proxy unwrapping, table and column names, picking a
 * set by runtime type, and reading every entity behind an interface.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace RenviNex.Tests;

/// <summary>
/// Implemented by Shop and Client, which live in separate sets, so interface queries must gather
/// from more than one set.
/// </summary>
public interface INamed
{
    string Name { get; set; }
}

public class Address
{
    public virtual string Street { get; set; } = "";
}

public class Shop : INamed
{
    /// <summary>
    /// Members are virtual because UseLazyLoadingProxies builds run-time subclasses of these
    /// entities.
    /// </summary>
    public virtual int Id { get; set; }
    public virtual string Name { get; set; } = "";
    /// <summary>
    /// GetSqlColumnName must report this name rather than the property name.
    /// </summary>
    [Column("shop_city")]
    public virtual string City { get; set; } = "";
    public virtual Address Address { get; set; } = new();
}

/// <summary>
/// Mapped in Shop's hierarchy with no set of its own, so its rows come back through the Shops set.
/// </summary>
public class Outlet : Shop;

public class Client : INamed
{
    public virtual int Id { get; set; }
    public virtual string Name { get; set; } = "";
}

public class ShopContext(DbContextOptions<ShopContext> options) : DbContext(options)
{
    public DbSet<Shop> Shops => Set<Shop>();
    public DbSet<Client> Clients => Set<Client>();

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // The owned Address is stored in the Shops table under the column name Address_Street,
        // which the column-name test expects.
        modelBuilder.Entity<Shop>().OwnsOne(s => s.Address);
        modelBuilder.Entity<Outlet>();
    }
}

public class DatabaseTests
{
    /// <summary>A seeded context on an in-memory SQLite connection that stays open while the context lives.</summary>
    private static ShopContext NewContext()
    {
        var connection = new SqliteConnection("DataSource=:memory:");
        // An in-memory SQLite database exists only while its connection is open, so the connection
        // is opened before EnsureCreated and left open for the context's lifetime.
        connection.Open();
        var context = new ShopContext(new DbContextOptionsBuilder<ShopContext>().UseSqlite(connection).UseLazyLoadingProxies().Options);
        context.Database.EnsureCreated();
        context.AddRange(new Shop { Name = "Loja", City = "Porto", Address = new Address { Street = "Rua A" } }, new Client { Name = "Ana" });
        context.SaveChanges();
        // Without clearing, queries would return the tracked instances added above, which are
        // plain Shop objects rather than proxies, and the proxy test would fail.
        context.ChangeTracker.Clear();
        return context;
    }

    [Fact]
    public void GetTypeNotProxy_GivesTheEntityBehindALazyLoadingProxy()
    {
        using var context = NewContext();
        var shop = context.Shops.Single();
        Assert.NotEqual(typeof(Shop), shop.GetType());
        Assert.Equal(typeof(Shop), shop.GetTypeNotProxy());
        Assert.Equal(typeof(Shop), new Shop().GetTypeNotProxy());
        // A null receiver gives null instead of throwing.
        Assert.Null(((object?)null).GetTypeNotProxy());
    }

    [Fact]
    public void TableAndColumnNames_ComeFromTheModel()
    {
        using var context = NewContext();
        Assert.Equal("Shops", context.GetSqlTableName<Shop>());
        Assert.Equal("shop_city", context.GetSqlColumnName<Shop>(nameof(Shop.City)));
        Assert.Equal("Address_Street", context.GetSqlColumnName<Shop, Address>(nameof(Shop.Address), nameof(Address.Street)));
        // Sample is not part of this model, so no table name is found.
        Assert.Null(context.GetSqlTableName<Sample>());
        Assert.Null(context.GetSqlColumnName<Shop>("Missing"));
        // City is not an owned navigation, so the owned-column lookup gives null.
        Assert.Null(context.GetSqlColumnName<Shop, Address>(nameof(Shop.City), nameof(Address.Street)));
    }

    [Fact]
    public void GetDbSet_PicksTheSetOfARuntimeType()
    {
        using var context = NewContext();
        Assert.Equal("Ana", context.GetDbSet<INamed>(typeof(Client))!.Single().Name);
    }

    [Fact]
    public async Task ListEntitiesOfInterface_ReadsEveryImplementingEntity()
    {
        using var context = NewContext();
        Assert.Equal(["Ana", "Loja"], (await context.ListEntitiesOfInterface<INamed>()).Select(e => e.Name).Order());
        Assert.Equal("Ana", Assert.Single(await context.ListEntitiesOfInterface<INamed>(e => e.Name.StartsWith("A"))).Name);
        Assert.IsAssignableFrom<Shop>(Assert.Single(await context.ListEntitiesOfInterface<INamed>(type: typeof(Shop))));
        // Two entries, though Shop, Outlet and Client all implement INamed; Outlet adds none of
        // its own.
        Assert.Equal(2, context.GetIQueryableOfInterface<INamed>().Count);

        // A derived entity is read once, through its base's set.
        context.Add(new Outlet { Name = "Saldos" });
        context.SaveChanges();
        // Saldos is listed once; reading it through both Outlet and Shop would list it twice.
        Assert.Equal(["Ana", "Loja", "Saldos"], (await context.ListEntitiesOfInterface<INamed>()).Select(e => e.Name).Order());
    }
}
