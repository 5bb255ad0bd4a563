/*
 * Common base for app exceptions; only derived types can construct it.
 */
namespace ConfigurationMaster.App.Exceptions;

public class AppExceptionBase : Exception
{
    protected AppExceptionBase(string text)
        : base(text)
    {
    }
}
