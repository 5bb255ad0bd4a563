/*
 * Base for device types that declare four port counts and a display name. The port arrays stay
 * empty until Init runs. Init then replaces them with new IoValue objects, labelled from 1 upward
 * and pointing back to this device. Calling Init again discards the earlier ports and any Text set
 * on them.
 */
namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection;

public abstract class DeviceBase
{
    protected abstract int DiCount { get; }
    protected abstract int AiCount { get; }
    protected abstract int DoCount { get; }
    protected abstract int AoCount { get; }

    public abstract string Name { get; }

    public IoValue[] Di { get; private set; } = [];
    public IoValue[] Ai { get; private set; } = [];
    public IoValue[] Do { get; private set; } = [];
    public IoValue[] Ao { get; private set; } = [];

    /// <summary>
    /// Each count property is read both for the array size and for the loop bound, so an override
    /// must return the same value each time.
    /// </summary>
    public void Init()
    {
        Di = new IoValue[DiCount];
        Ai = new IoValue[AiCount];
        Do = new IoValue[DoCount];
        Ao = new IoValue[AoCount];

        // Labels are 1-based: a DiCount of 8 yields DI1 through DI8.
        for (var i = 0; i < DiCount; i++)
            Di[i] = new IoValue($"DI{i + 1}", this);

        for (var i = 0; i < AiCount; i++)
            Ai[i] = new IoValue($"AI{i + 1}", this);

        for (var i = 0; i < DoCount; i++)
            Do[i] = new IoValue($"DO{i + 1}", this);

        for (var i = 0; i < AoCount; i++)
            Ao[i] = new IoValue($"AO{i + 1}", this);
    }
}
