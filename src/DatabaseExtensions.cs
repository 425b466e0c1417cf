using System.Linq.Expressions;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;


namespace RenviNex;

public static class DatabaseExtensions
{
    /// <summary>
    /// Obtém a tabela correspondente ao tipo T a partir de um DbContext.
    /// Usado por exemplo em SELECT COUNT(1) FROM {table}
    /// </summary>
    public static IQueryable<T>? GetDbSet<T>(this DbContext context, Type t) where T : class
    {
        // Reflection is used because t is only known at runtime; the cast yields null when T is
        // not assignable from the set's element type, and a missing Set method also gives null.
        return context.GetType()
            .GetMethod("Set", Type.EmptyTypes)?
            .MakeGenericMethod(t)
            .Invoke(context, null) as IQueryable<T>;
    }

    /// <summary>
    /// Obtém o nome da tabela correspondente ao tipo T a partir de um DbContext.
    /// Usado por exemplo em SELECT COUNT(1) FROM {table}
    /// </summary>
    public static string? GetSqlTableName<T>(this DbContext context) where T : class
    {
        // Only the EF model is read; a type not mapped in this context gives null rather than
        // throwing.
        var entityType = context.Model.FindEntityType(typeof(T));
        return entityType?.GetTableName();
    }

    /// <summary>
    /// Obtém o nome de uma coluna da tabela correspondente ao tipo T a partir de um DbContext.
    /// Usado por exemplo em SELECT COUNT(1) FROM {table} WHERE {col} = {value}
    /// </summary>
    public static string? GetSqlColumnName<T>(this DbContext context, string propertyName) where T : class
    {
        // propertyName is the CLR property name, not the column; an unknown name gives null.
        var entityType = context.Model.FindEntityType(typeof(T));
        var property = entityType?.FindProperty(propertyName);
        return property?.GetColumnName();
    }

    /// <summary>
    /// Obtém o nome de uma coluna da tabela correspondente a uma propriedade de uma entidade aninhada do tipo T (a partir de um DbContext).
    /// Usado por exemplo em SELECT COUNT(1) FROM {table} WHERE {col} = {value}
    /// </summary>
    public static string? GetSqlColumnName<T, TOwned>(this DbContext context, string ownedPropertyName, string propertyName)
        where T : class
        where TOwned : class
    {
        // The column of an owned property can depend on the table it is stored in, so the owner's
        // table and schema are resolved first and passed as the store object.
        var entityType = context.Model.FindEntityType(typeof(T));
        var tableName = entityType?.GetTableName();
        var schema = entityType?.GetSchema();

        if (tableName == null)
            return null;

        // Identifica a tabela
        var storeId = StoreObjectIdentifier.Table(tableName, schema);

        // Encontrar a navegação da entidade aninhada
        var navigation = entityType?.FindNavigation(ownedPropertyName);

        // ownedPropertyName must be a navigation on T; a plain scalar property returns null here.
        if (navigation == null)
            return null;

        // Obter a propriedade da entidade aninhada
        var property = navigation.TargetEntityType.FindProperty(propertyName);

        if (property == null)
            return null;

        // Retorna o nome da coluna da propriedade da entidade aninhada
        return property.GetColumnName(storeId);
    }


    /// <summary>
    /// Obter os elementos de uma tabela base de dados que implementam uma determinada interface
    /// </summary>
    /// <typeparam name="TInterface"></typeparam>
    /// <param name="dbContext"></param>
    /// <param name="filter"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public static async Task<List<TInterface>> ListEntitiesOfInterface<TInterface>(this DbContext dbContext, Expression<Func<TInterface, bool>>? filter = null, Type? type = null)
    {
        // One query per concrete mapped type, so the results come from separate database round
        // trips, concatenated in model order.
        var queries = dbContext.GetIQueryableOfInterface<TInterface>(type);

        var entities = new List<TInterface>();

        foreach (var (t, query) in queries)
        {
            if (filter != null)
            {
                // The filter is written against TInterface; its parameter is swapped for one of
                // the concrete entity type so the provider can translate members on the mapped
                // class.
                var p = Expression.Parameter(t, "e");
                var body = new ReplaceParameterVisitor(filter.Parameters[0], p).Visit(filter.Body);
                var lambda = Expression.Lambda(body, p);

                // Building the Where call with the concrete type argument keeps the filter inside
                // the provider query instead of filtering in memory.
                var q = (IQueryable<TInterface>)query.Provider.CreateQuery(Expression.Call(typeof(Queryable), "Where", new[] { t }, query.Expression, Expression.Quote(lambda)));

                entities.AddRange(await q.ToListAsync());
            }
            else
            {
                entities.AddRange(await query.ToListAsync());
            }
        }

        return entities;
    }

    /// <summary>
    /// Obter todas as IQueryable correspondentes a entidades que implementam uma determinada Interface
    /// </summary>
    /// <typeparam name="TInterface"></typeparam>
    /// <param name="dbContext"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public static List<(Type entityType, IQueryable<TInterface> query)> GetIQueryableOfInterface<TInterface>(this DbContext dbContext, Type? type = null)
    {
        var result = new List<(Type entityType, IQueryable<TInterface> query)>();

        // Abstract types and interfaces are skipped, and so is a type whose base already matches (its
        // set holds the derived rows), so each row is read through one concrete set; passing type
        // narrows the result to that class's set.
        Func<Type, bool> matches = t => typeof(TInterface).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract;
        var entityTypes = dbContext.Model.GetEntityTypes()
            .Where(e => type != null || !e.GetAllBaseTypes().Any(b => matches(b.ClrType)))
            .Select(e => e.ClrType)
            .Where(matches)
            .Where(t => type == null || t == type)
            .ToList();

        // Takes the parameterless generic Set<T>(); First throws if the context exposes none.
        var setMethod = dbContext.GetType().GetMethods().First(m =>
            m.Name == "Set" && m.IsGenericMethodDefinition && m.GetParameters().Length == 0);

        foreach (var t in entityTypes)
        {
            // Works because IQueryable is covariant and every matched type is a class assignable
            // to TInterface.
            result.Add((t, (IQueryable<TInterface>)setMethod.MakeGenericMethod(t).Invoke(dbContext, null)!));
        }

        return result;
    }
}
