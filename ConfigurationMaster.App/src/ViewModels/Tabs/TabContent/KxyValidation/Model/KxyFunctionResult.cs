/*
 * Passes the latest DI and DO signal lists from validation to connection display; both start
 * empty, and Update replaces them together.
 */
namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.KxyValidation.Model;

public class KxyFunctionResult
{
    public IReadOnlyList<KxySignal> DiSignals { get; private set; } = Array.Empty<KxySignal>();
    public IReadOnlyList<KxySignal> DoSignals { get; private set; } = Array.Empty<KxySignal>();

    public void Update(IReadOnlyList<KxySignal> diSignals, IReadOnlyList<KxySignal> doSignals)
    {
        DiSignals = diSignals;
        DoSignals = doSignals;
    }
}
