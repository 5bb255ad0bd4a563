/*
 * Holds a notification header and text about a failure to add an archive device. The constructor
 * sets both values.
 */
namespace GraphicsUtility.ArchiveProtocol.Models;

public class ErrorAddingArchiveDeviceArgs
{
    public ErrorAddingArchiveDeviceArgs(string notificationHeader, string notificationText)
    {
        NotificationHeader = notificationHeader;
        NotificationText = notificationText;
    }

    public string NotificationHeader { get; init; }
    public string NotificationText { get; init; }
}
