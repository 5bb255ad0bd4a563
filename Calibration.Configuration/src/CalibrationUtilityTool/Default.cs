/*
 * Settings of the calibration tool host that the calibration loader reads: the brand whose base
 * language ValueLinker falls back to ("Jalmenex": Russian, "brireRen": English).
 */
namespace CalibrationUtilityTool.Config
{
    internal static class Default
    {
        internal static string Brand => "Jalmenex";
    }
}
