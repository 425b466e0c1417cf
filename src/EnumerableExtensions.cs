using System;
using System.Collections.Generic;
using System.Linq;

namespace RenviNex;

public static class EnumerableExtensions
{
    /// <summary>
    /// Obter uma lista de tuplos (item, index) a partir de uma enumeração
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="self"></param>
    /// <returns></returns>
    public static IEnumerable<(T, int)> WithIndex<T>(this IEnumerable<T> self)
       => self?.Select((item, index) => (item, index)) ?? [];

    /// <summary>
    /// Obter uma lista de tuplos (item, index) a partir de uma enumeração (lista assegura-se de ser materializada)
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="self"></param>
    /// <returns></returns>
    public static List<(T, int)> WithIndexList<T>(this IEnumerable<T> self)
       => self?.Select((item, index) => (item, index)).ToList() ?? [];

    /// <summary>
    /// Obter um elemento aleatório de uma enumeração
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="self"></param>
    /// <returns></returns>
    public static T? GetRandomElement<T>(this IEnumerable<T> self)
    {
        // Math.Max avoids Random.Next(0) only to return default(T) for an empty input; a null
        // input throws.
        var enumerable = self as T[] ?? self.ToArray();
        var count = enumerable.Length;
        // A new Random per call, with each call independent of the others.
        var random = new Random();
        return enumerable.ElementAtOrDefault(random.Next(Math.Max(count, 1)));
    }
}
