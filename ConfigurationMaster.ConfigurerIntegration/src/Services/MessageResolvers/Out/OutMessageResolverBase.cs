using ConfigurationMaster.ConfigurerIntegration.Exceptions;
using ConfigurationMaster.Model.Communication;

namespace ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Out;

public partial class OutMessageResolverBase
{
    private readonly MessageType _type;

    protected OutMessageResolverBase(MessageType type)
    {
        _type = type;
    }

    /// <summary>
    /// True when the model's message type equals the type this resolver was built for; a dispatcher
    /// can use it to pick the resolver.
    /// </summary>
    public bool IsDataSatisfied(MessageModelBase outMessageModelBase)
    {
        return outMessageModelBase.MessageType.Equals(_type);
    }

    /// <summary>
    /// The model this resolver was chosen for, as its own type; any other model is a dispatch fault.
    /// </summary>
    protected T GetTypedMessage<T>(MessageModelBase outMessageModelBase) where T : MessageModelBase
    {
        return outMessageModelBase as T ?? throw new IncorrectMessageModelForResolverException(GetType(), outMessageModelBase);
    }
}
