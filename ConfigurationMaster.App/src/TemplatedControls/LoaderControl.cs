/*
 * A bare templated control with no properties or logic, so what it shows comes entirely from its
 * template.
 */
using Avalonia.Controls.Primitives;

namespace ConfigurationMaster.App.TemplatedControls;

public class LoaderControl : TemplatedControl
{
    public LoaderControl()
    {
    }
}
