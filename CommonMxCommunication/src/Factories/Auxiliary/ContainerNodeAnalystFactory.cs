/*
 * Chooses the node analyst by protocol version: only "3" gets ContainerNodeAnalystVersion1. Every
 * other string, including "4", "4.1" and null, gets ContainerNodeAnalystDef, so this factory never
 * throws.
 */
using CommonMxCommunication.Interfaces.Auxiliary;
using CommonMxCommunication.Strategies.Auxiliary;

namespace CommonMxCommunication.Factories.Auxiliary
{
    public static class ContainerNodeAnalystFactory
    {
        public static IContainerNodeAnalystStrategy GetContainerNodeAnalyst(string protocolVersion)
        {
            switch (protocolVersion)
            {
                case "3":
                    return new ContainerNodeAnalystVersion1();
                default:
                    return new ContainerNodeAnalystDef();
            }
        }
    }
}
