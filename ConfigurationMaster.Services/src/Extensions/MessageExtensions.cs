/*
 * Makes a new random Guid to use as a message id.
 */
using System;

namespace ConfigurationMaster.Services.Extensions;

public static class MessageExtensions
{
    public static Guid GetNewMessageId()
    {
        return Guid.NewGuid();
    }
}
