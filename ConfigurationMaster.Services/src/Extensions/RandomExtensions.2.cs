/*
 * Produces random ints, decimals, booleans and list picks, building a new Random on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ConfigurationMaster.Services.Extensions
{
    internal static class RandomExtensions
    {
        private static Random GetRandom()
        {
            return new Random();
        }
        internal static int GetRandomInt(int min = 0, int max = 100)
        {
            var random = GetRandom();
            // The max bound is exclusive, so the defaults give 0 through 99.
            return random.Next(min, max);
        }
        internal static decimal GetRandomDecimal()
        {
            var random = GetRandom();
            // NextDouble lies in [0, 1), so the decimal does too.
            return new decimal(random.NextDouble());
        }

        internal static T GetRandomListItem<T>(this IEnumerable<T> items)
        {
            // An array is used as is; any other sequence is copied once, so its length and the
            // indexed read see the same items.
            var array = items as T[] ?? items.ToArray();
            var length = array.Length;
            var index = GetRandomInt(0, length);
            return array.ElementAt(index);
        }

        internal static bool GetRandomBool()
        {
            var random = GetRandom();
            // Values from 0.5 upward count as true, giving a roughly even split.
            return random.NextDouble() >= 0.5;
        }
    }
}
