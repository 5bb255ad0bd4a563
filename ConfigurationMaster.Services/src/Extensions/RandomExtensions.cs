/*
 * Gives random integers, decimals, flags and list items for simulated values, each call making a
 * new Random.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ConfigurationMaster.Model.Communication;

namespace ConfigurationMaster.Services.Extensions;

internal static class RandomExtensions
{
    private static Random GetRandom()
    {
        return new Random();
    }

    internal static int GetRandomInt(int min = 0, int max = 100)
    {
        // The max is exclusive, so the defaults give 0 to 99.
        return GetRandom().Next(min, max);
    }

    internal static decimal GetRandomDecimal()
    {
        var random = GetRandom();
        // NextDouble lies in [0, 1), so the decimal does too.
        return new decimal(random.NextDouble());
    }

    internal static T? GetRandomListItem<T>(this IEnumerable<T> items)
    {
        var e = items as T[] ?? items.ToArray();
        var length = e.Length;
        // An empty sequence gives length 0, Next(0, 0) returns 0, and ElementAt(0) then throws.
        var index = GetRandomInt(0, length);
        return e.ElementAt(index);
    }

    internal static bool GetRandomBool()
    {
        var random = GetRandom();
        // A value in [0, 1) is true for the upper half, so true and false come about equally
        // often.
        return random.NextDouble() >= 0.5;
    }

}
