/*
 * Kind of outcome of a read or write: success or the sort of failure.
 */
namespace Configurer.CommonObjects.CommunicationClasses
{
    public enum ReadWriteStatus
    {
        Success,
        Fail,
        ReadError,
        ReadPartialError,
        ErrorWhileWriting,
        InterfaceIsNotOpened
    }
}
