/*
 * Returns the archive parser for a protocol version. Both branches create ArchiveParserVersion2,
 * so any version string, null included, gets that parser.
 */
using CommonMxCommunication.Interfaces.Auxiliary;
using CommonMxCommunication.Strategies.Auxiliary;

namespace CommonMxCommunication.Factories.Auxiliary
{
    public static class ContainerArchiveParserFactory
    {
        public static IArchiveParser GetContainerArchiveParser(string protocolVersion)
        {
            if (protocolVersion == "3" ||
                protocolVersion == "4" ||
                protocolVersion == "4.1")
            {
                return new ArchiveParserVersion2();
            }

            return new ArchiveParserVersion2();
        }
    }
}
