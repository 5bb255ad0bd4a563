/*
 * Formats a ulong as a zero-padded binary string with the lowest bit first.
 */
namespace ConfigurationMaster.App.Extensions;

internal static class UlongExtensions
{
   internal static string ToBinaryReverse(
      this ulong value,
      int binaryRepresentationLength)
   {
      // Example: value 6 with length 4 pads to "0110" and reverses to "0011"; longer strings are
      // not truncated.
      return Convert.ToString((long) value, 2)
                           .PadLeft(
                              totalWidth: binaryRepresentationLength,
                              paddingChar: '0')
                           .Reverse();
   }

   private static string Reverse(this string s)
   {
      char[] arr = s.ToCharArray();
      Array.Reverse(arr);
      return new string(arr);
   }
}
