/*
 * Finds a parameter message by its Uid in any sequence of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ConfigurationMaster.Model.Communication;

namespace ConfigurationMaster.Services.Extensions;

public static class ParameterMessageModelExtensions
{
    internal static ParameterMessageModel? GetByUid(this IEnumerable<ParameterMessageModel> parameterMessageModels, string uid)
    {
        // Gives the first match in sequence order, or null when the sequence is empty or nothing
        // matches.
        return parameterMessageModels.FirstOrDefault(x => x.Uid.Equals(uid));
    }

}
