/*
 * Fixed parameter UIDs, held as strings, that manipulation logic looks up. Matching is by exact
 * string, so "1321472" and " 1321472" differ. The two HashSets give quick membership checks for
 * the BottomTable and FunctionsDi groups. Everything here is internal to this assembly.
 */
namespace ConfigurationMaster.Model.Constatnts;

internal static class ManipulationConstatnts
{
    internal const string AccidentsParameterUid = "1321472";
    internal const string ResetAccidentsParameterUid = "1379584";
    internal const string ValvePositionParameterUid = "1404416";
    internal const string ValveControlFloatParameterUid = "2321408";
    internal const string ValveControlEnumParameterUid = "1321728";
    internal const string ValveStateParameterUid = "1404160";
    internal const string DiStateParameterUid = "1396992";

    internal static readonly HashSet<string> BottomTableParameterUids =
    [
        "1391872",
        "1392640",
        "2890496",
        "2897152",
        "2895104",
        "2890240",
        "2892544",
        "2894848",
        "2897408"
    ];
    
    internal static readonly HashSet<string> FunctionsDiParameterUids = 
    [
        "1319424",
        "1319680",
        "1319936",
        "1904384",
        "1904640",
        "2874880",
        "2875136",
        "2875392"
    ];
}
