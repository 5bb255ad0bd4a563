/*
 * Builds a device's terminal arrays from the counts a subclass supplies. Until Init runs, every
 * array is empty, so Init must be called before indexing, and each call replaces the arrays with
 * new terminals. Labels are one-based while indices are zero-based, so Di[0] is labelled DI1. Each
 * terminal holds a reference to its device.
 */
namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.DeviceConnection;

public abstract class DeviceBase
{
    public IoValue[] Di { get; private set; } = Array.Empty<IoValue>();
    public IoValue[] Ai { get; private set; } = Array.Empty<IoValue>();
    public IoValue[] Do { get; private set; } = Array.Empty<IoValue>();
    public IoValue[] Ao { get; private set; } = Array.Empty<IoValue>();

    protected abstract int DiCount { get; }
    protected abstract int AiCount { get; }
    protected abstract int DoCount { get; }
    protected abstract int AoCount { get; }

    public abstract string Name { get; } 

    public void Init()
    {
        Di = new IoValue[DiCount];
        Ai = new IoValue[AiCount];
        Do = new IoValue[DoCount];
        Ao = new IoValue[AoCount];

        for (int i = 0; i < DiCount; i++)
            Di[i] = new IoValue($"DI{i + 1}", this);

        for (int i = 0; i < AiCount; i++)
            Ai[i] = new IoValue($"AI{i + 1}", this);

        for (int i = 0; i < DoCount; i++)
            Do[i] = new IoValue($"DO{i + 1}", this);

        for (int i = 0; i < AoCount; i++)
            Ao[i] = new IoValue($"AO{i + 1}", this);
    }
}
