/*
 * Builds the start page from JSON: a localized name, the options, and one mode per JSON mode, each
 * with a fresh Guid, a localized description, an HTML link and its buttons.
 */
using ConfigurationMaster.JsonParser.Model;

namespace ConfigurationMaster.Model;

public class TitlePage
{
    public TitlePage(JsonTitlePage titlePage)
    {
        Name = WizardRoot.Localization.GetString(titlePage.TitlePageName.Value);
        Options = new TitlePageOptions(titlePage.Options);
        Modes.AddRange(titlePage.Modes.Select(m => new TitlePageMode(m)));
    }

    public string Name { get; private set; }
    public TitlePageOptions Options { get; }
    public List<TitlePageMode> Modes { get; } = [];
}

public class TitlePageMode
{
    public TitlePageMode(JsonMode mode)
    {
        Id = Guid.NewGuid();
        // The description text itself is used as the localization key.
        Description = WizardRoot.Localization.GetString(mode.Options.Description.Text);
        HtmlUrl = mode.Options.Description.HtmlUrl;
        foreach (var b in mode.Buttons)
        {
            Buttons.Add(new Button(b));
        }
    }

    public string Description { get; }
    public List<Button> Buttons { get; } = [];
    public string HtmlUrl { get; }
    internal Guid Id { get; }
}

public class TitlePageOptions
{
    /// <summary>
    /// The raw options are kept and read only when Scaling is accessed.
    /// </summary>
    private JsonTitlePageOptions _options;
    public TitlePageOptions(JsonTitlePageOptions options)
    {
        _options = options;
    }
    /// <summary>
    /// A missing Scaling means false; any other text must parse as a boolean or bool.Parse throws.
    /// </summary>
    private bool Scaling => _options.Scaling != null ? bool.Parse(_options.Scaling) : false;
}
