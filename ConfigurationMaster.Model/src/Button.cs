/*
 * Wraps a parsed button, localizing its name through the static WizardRoot.Localization, which
 * must be loaded first.
 */
using ConfigurationMaster.JsonParser.Model;

namespace ConfigurationMaster.Model;

public class Button
{
    public Button(JsonButton button)
    {
        Name = WizardRoot.Localization.GetString(button.ButtonName.Value);
        Function = button.Function;
    }

    public string Name { get; }
    public string Function { get; }
}
