/*
 * Converts parsed step options into buttons, a description URL, a visibility flag and a
 * device-control string; the second constructor serves tree branches and takes only a URL plus a
 * device control given by the caller.
 */
using ConfigurationMaster.JsonParser.Model;

namespace ConfigurationMaster.Model;

public class StepOptions
{
    public StepOptions(JsonStepOptions options)
    {
        foreach (var b in options.Buttons)
        {
            this.Buttons.Add(new Button(b));
        }

        this.DescriptionUrl = options.Description?.HtmlUrl ?? string.Empty;
        // Visible only when Vision parses as true, as "True" does; blank means hidden, and other
        // text such as "yes" makes bool.Parse throw.
        this.IsVisible = !string.IsNullOrWhiteSpace(options.Vision) && bool.Parse(options.Vision);
        this.DeviceControl = options.DeviceControl;
    }

    /// <summary>
    /// Для шагов с деревом
    /// </summary>
    public StepOptions(JsonTreeOptions options, string? deviceControl)
    {
        this.DeviceControl = deviceControl;
        this.DescriptionUrl = options.Description.HtmlUrl;
    }

    public string DescriptionUrl { get; }
    public bool IsVisible { get; }
    public List<Button> Buttons { get; } = [];
    public string? DeviceControl { get; }
}

public class StepOptionsDescription
{
    public StepOptionsDescription(JsonDescription description)
    {
        Text = description.Text;
        HtmlUrl = description.HtmlUrl;
    }

    public string Text { get; }
    public string HtmlUrl { get; }
}
