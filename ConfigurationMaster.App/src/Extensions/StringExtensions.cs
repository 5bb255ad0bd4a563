/*
 * Cleans text typed into numeric fields: ParseDecimalWithDifferentSeparators and ParseInteger
 * strip every character that cannot belong to a number, keeping an optional leading minus. The
 * decimal path also keeps one separator from StringConstants.Separators and then drops leading
 * zeroes from the integer part. Smaller helpers test for blank input, a lone minus, a trailing
 * separator or a false literal, or remove the last character, so callers can handle partial
 * entries while typing.
 */
using ConfigurationMaster.App.Constants;

namespace ConfigurationMaster.App.Extensions;

public static class StringExtensions
{
   #region Bool

      /// <summary>
      /// Trimmed, lowercased comparison with the text of bool false, so " FALSE " matches and null
      /// does not.
      /// </summary>
      internal static bool IsFalseString(this string? value)
      {
         return value != null && (value.Trim()
                                       .ToLower()
                                       .Equals(false.ToString()
                                                    .Trim()
                                                    .ToLower()));
      }

      #endregion

      #region Decimals

      public static bool IsEmpty(this string? s)
      {
         return string.IsNullOrWhiteSpace(s?.Trim());
      }

      /// <summary>
      /// Looks only at the last character after trimming, so trailing spaces after a separator
      /// still count; blank input gives false.
      /// </summary>
      public static bool EndWithSeparator(this string source)
      {
         var sourceTrim = source.Trim(); 
         if (sourceTrim.IsEmpty()) return false;

         var lastChar = sourceTrim[^1];

         return lastChar.IsSeparator();
      }
      
      /// <summary>
      /// Returns the cleaned text and, through separator, the separator kept, or null when none
      /// survives; separator is reset on every non-blank call, but blank input returns an empty
      /// string and leaves it unchanged.
      /// </summary>
      public static string ParseDecimalWithDifferentSeparators(
         this string source,
         bool allowNegative,
         ref char? separator)
      {
         if (source.IsEmpty()) return string.Empty;
         
         var chars = source.Trim()
                             .ToCharArray()
                             .ToList();
         
         bool hasSeparator = false;
         int strLength = chars.Count;
         separator = null;
         // After each removal, i and strLength are decremented so the loop re-examines the
         // character that shifted into position i.
         for (int i = 0; i < strLength; i++)
         {
            // -
            if (i == 0 && chars[i].IsMinus())
            {
               // A leading minus is kept only when negatives are allowed; a minus anywhere else
               // fails the digit test below and is removed.
               if (!allowNegative)
               {
                  chars.RemoveAt(i);
                  i--;
                  strLength--;
               }

               continue;
            }

            // Separator
            if (chars[i].IsSeparator())
            {
               // A separator is dropped when it comes first, directly follows a leading minus, or
               // repeats one already kept, so only the first separator after a digit survives.
               if (i == 0)
               {
                  chars.RemoveAt(i);
                  i--;
                  strLength--;
                  continue; 
               }
               
               if (i == 1 && chars[0].IsMinus())
               {
                  chars.RemoveAt(i);
                  i--;
                  strLength--;
                  continue;      
               }
               
               if (hasSeparator)
               {
                  chars.RemoveAt(i);
                  i--;
                  strLength--;
                  continue;   
               }

               hasSeparator = true;
               separator = chars[i];
               continue;
            }
            
            // Invalid
            if (!char.IsDigit(chars[i]))
            {
               chars.RemoveAt(i);
               i--;
               strLength--;
            }
         }
         
         // Example: allowNegative false and input " -0a12 " trims to "-0a12", loses the minus and
         // the letter, and "012" then returns as "12".
         return string.Join("", chars).RemoveLeadingZeroes(separator);
      }

      /// <summary>
      /// Removes leading zeroes on a string integer
      /// </summary>
      private static string RemoveLeadingZeroes(this string source, char? separ)
      {
         var trimmed_prevText = source.Trim();
         string decimals = string.Empty;
         if (separ != null)
         {
            var splitByChar = source.Split((char) separ);
            trimmed_prevText = splitByChar[0];

            // An empty integer part before the separator is shown as 0.
            if (trimmed_prevText.IsEmpty())
            {
               trimmed_prevText = "0";
            }
         
            decimals = splitByChar.Length > 1
               ? splitByChar[1]
               : string.Empty;
         }
         
         // Zeroes are stripped only when the integer part has more than one character, so "0"
         // survives unchanged and "000" becomes "0".
         bool prevStartsWithTrailingZero = trimmed_prevText.Length > 1 && trimmed_prevText.StartsWith('0');
         string result = trimmed_prevText + "";

         if (separ != null)
         {
            result = $"{trimmed_prevText}{separ}{decimals}"; // $"X{Char.X}Y" -> "XcY";
         }
         
         if (prevStartsWithTrailingZero)
         {
            var intPart = trimmed_prevText.TrimStart('0');
            if (intPart.IsEmpty()) intPart = "0";
            result = separ != null ? $"{intPart}{separ}{decimals}" : intPart;
         }
         
         return result.Trim();
      }

      #endregion

    #region Integers

    /// <summary>
    /// Same character filter as the decimal parser but without separator handling, so every
    /// separator is dropped and leading zeroes are kept; blank input returns an empty string.
    /// </summary>
    public static string ParseInteger(
        this string source,
        bool allowNegative)
    {
        if (source.IsEmpty()) return string.Empty;
         
        var chars = source.Trim()
            .ToCharArray()
            .ToList();
         
        int strLength = chars.Count;
        for (int i = 0; i < strLength; i++)
        {
            // -
            if (i == 0 && chars[i].IsMinus())
            {
                if (!allowNegative)
                {
                    chars.RemoveAt(i);
                    i--;
                    strLength--;
                }
            
                continue;
            }
         
            // Invalid
            if (!char.IsDigit(chars[i]))
            {
                chars.RemoveAt(i);
                i--;
                strLength--;
            }
        }

        return string.Join("", chars);
    }

   #endregion

      /// <summary>
      /// True only for a lone minus after trimming, such as a value where only the sign has been
      /// typed.
      /// </summary>
      public static bool IsOnlyMinus(this string source)
      {
         var sourceTrim = source.Trim();
         if (sourceTrim.IsEmpty()) return false;

         return sourceTrim.Length == 1 && sourceTrim[0].IsMinus();
      }

      /// <summary>
      /// Blank or whitespace-only input is returned unchanged; otherwise exactly one character is
      /// removed, even a trailing space.
      /// </summary>
      public static string RemoveLastChar(this string source)
      {
         return source.IsEmpty() ? source : source.Remove(source.Length - 1);
      }
      
      /// <summary>
      /// Null gives false rather than throwing.
      /// </summary>
      internal static bool ContainsSeparator(this string? source)
      {
         return source != null && source.Any(x => x.IsSeparator());
      }

      
      /// <summary>
      /// Separator characters are whatever StringConstants.Separators lists, so every helper here
      /// follows that one list.
      /// </summary>
      private static bool IsSeparator(this char c) => StringConstants.Separators.Any(s => s.Equals(c));
      private static bool IsMinus(this char c) => c.Equals('-');
}
