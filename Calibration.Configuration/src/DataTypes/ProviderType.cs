/*
 * Source formats for providers; JSON5 is the only member.
 */
namespace Calibration.Configuration.DataTypes
{
    public enum ProviderType
    {
        JSON5
    }
}
