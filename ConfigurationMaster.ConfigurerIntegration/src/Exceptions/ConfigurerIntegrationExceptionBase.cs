/*
 * Common base for this integration's exceptions; construction is limited to subclasses and this
 * assembly.
 */
namespace ConfigurationMaster.ConfigurerIntegration.Exceptions;

internal class ConfigurerIntegrationExceptionBase : Exception
{
    protected internal ConfigurerIntegrationExceptionBase(string message) : base(message) { }
}
