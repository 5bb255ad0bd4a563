/*
 * Finds a parameter message model by its Uid within a sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ConfigurationMaster.Model.Communication;

namespace ConfigurationMaster.Services.Extensions
{
    public static class ParameterMessageModelExtensions
    {
        internal static ParameterMessageModel GetByUid(this IEnumerable<ParameterMessageModel> parameterMessageModels, string uid)
        {
            // The comparison is ordinal and case-sensitive; the first match wins, and null comes
            // back when none matches.
            return parameterMessageModels
                .FirstOrDefault(x => x.Uid.Equals(uid));
        }
    }
}
