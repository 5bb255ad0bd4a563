/*
 * A bare templated control that adds no properties or behavior, so everything it shows comes from
 * its template.
 */
using Avalonia.Controls.Primitives;

namespace ConfigurationMaster.App.TemplatedControls;

public class CustomGridSplitter: TemplatedControl
{
    public CustomGridSplitter()
    {
    }
}
