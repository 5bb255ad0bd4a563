using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Documents;
using Avalonia.Controls.Shapes;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Threading;
using HtmlAgilityPack;
using NLog;
using Path = System.IO.Path;
using Image = Avalonia.Controls.Image;

namespace ConfigurationMaster.App.UserControls;

public partial class TabContentDescription : UserControl
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    public static readonly StyledProperty<string?> DescriptionProperty =
        AvaloniaProperty.Register<TabContentDescription, string?>(nameof(Description));

    /// <summary>
    /// Registered as private, so the field is reachable only inside this class, while the property
    /// wrapper stays public for the XAML binding.
    /// </summary>
    private static readonly StyledProperty<string?> ConfigurationPathProperty =
        AvaloniaProperty.Register<TabContentDescription, string?>(nameof(ConfigurationPath));

    public TabContentDescription()
    {
        InitializeComponent();
    }

    public string? Description
    {
        get => GetValue(DescriptionProperty);
        set => SetValue(DescriptionProperty, value);
    }

    public string? ConfigurationPath
    {
        get => GetValue(ConfigurationPathProperty);
        set => SetValue(ConfigurationPathProperty, value);
    }

    /// <summary>
    /// Static constructor that registers the class handler for the <see cref="DescriptionProperty"/> property.
    /// </summary>
    static TabContentDescription()
    {
        // Both Description and ConfigurationPath trigger a redraw, so images are reloaded when
        // either changes.
        DescriptionProperty.Changed.AddClassHandler<TabContentDescription>((x, _) => x.OnDescriptionChanged());
        ConfigurationPathProperty.Changed.AddClassHandler<TabContentDescription>((x, _) => x.OnDescriptionChanged());
    }

    /// <summary>
    /// This method is triggered when the [DescriptionProperty] property changes.
    /// </summary>
    private void OnDescriptionChanged()
    {
        // The handler may fire off the UI thread or during a property set; rendering is queued
        // back onto the UI thread because it touches HtmlContainer, and any exception is logged
        // instead of escaping the fire-and-forget task.
        Task.Run(async () =>
        {
            await Dispatcher.UIThread.InvokeAsync(() =>
            {
                try
                {
                    LoadHtml(Description);
                }
                catch (Exception e)
                {
                    Logger.Error(e, "error loading html");
                }
            });
        });
    }

    /// <summary>
    /// This method is responsible for loading HTML content into a specific container.
    /// </summary>
    /// <param name="html">The HTML content to load.</param>
    private void LoadHtml(string? html)
    {
        // Old controls are always removed first, so a null description leaves the panel empty
        // rather than showing stale content.
        var oldChildren = HtmlContainer.Children.ToArray();
        HtmlContainer.Children.Clear(); // Clear existing content
        foreach (var oldChild in oldChildren)
        {
            DisposeImages(oldChild);
        }

        if (html == null)
        {
            return;
        }

        // Load HTML using HtmlAgilityPack
        var doc = new HtmlDocument();
        doc.LoadHtml(html);

        // Process nodes
        var body = doc.DocumentNode.SelectSingleNode("//body");
        // HtmlAgilityPack does not add a body element on its own, so a fragment without one
        // renders nothing.
        if (body != null)
        {
            foreach (var node in body.ChildNodes)
            {
                var control = ParseHtmlNode(node);
                if (control != null)
                {
                    HtmlContainer.Children.Add(control);
                }
            }
        }
    }

    /// <summary>
    /// Parses an HTML node and returns an Avalonia UI control based on the node type.
    /// </summary>
    /// <param name="node">The HTML node to parse.</param>
    /// <returns>An Avalonia UI control representing the parsed HTML node.</returns>
    private Control? ParseHtmlNode(HtmlNode node)
    {
        // Only direct children of body are considered; elements not listed here are skipped
        // together with everything inside them.
        switch (node.Name.ToLower())
        {
            case "pre":
                return ParsePreNode(node);
            case "img":
                return ParseImageNode(node);
            case "#text":
                return ParseTextNode(node);
            default:
                return null; // Unsupported element
        }
    }

    /// <summary>
    /// Parses a pre node and converts it into a StackPanel containing text and image elements.
    /// </summary>
    /// <param name="node">The HTML pre node to be parsed.</param>
    /// <returns>The StackPanel containing the parsed content.</returns>
    private Control? ParsePreNode(HtmlNode node)
    {
        // Set default font size
        double fontSize = 16;

        // Get font-size from style attribute if specified
        string? styleAttribute = node.GetAttributeValue("style", null);
        if (!string.IsNullOrEmpty(styleAttribute))
        {
            // Match the font-size value in pixels
            var match = System.Text.RegularExpressions.Regex.Match(styleAttribute, @"font-size\s*:\s*(\d+)px",
                System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            // Only whole pixel values match; "font-size: 12.5px" or "1em" fail the pattern and the
            // default of 16 stays.
            if (match.Success && int.TryParse(match.Groups[1].Value, out var parsedSize))
            {
                fontSize = parsedSize;
            }
        }

        var textBlock = new TextBlock
        {
            FontSize = fontSize,
            TextWrapping = TextWrapping.Wrap
        };

        // Create a StackPanel to contain the text and image inline, preserving order
        var container = new StackPanel
        {
            Orientation = Avalonia.Layout.Orientation.Vertical
        };

        // Iterate through child nodes in order
        foreach (var child in node.ChildNodes)
        {
            if (child.NodeType == HtmlNodeType.Text)
            {
                var lines = child.InnerText.Split('\n'); // Split text into lines
                var isLineAdded = false;
                foreach (var line in lines)
                {
                    if (!string.IsNullOrWhiteSpace(line))
                    {
                        // Each non-blank line becomes its own Run, with a LineBreak between the
                        // lines of one text node. Blank lines are dropped entirely.
                        if (isLineAdded)
                        {
                            textBlock.Inlines?.Add(new LineBreak());
                        }

                        textBlock.Inlines?.Add(new Run { Text = line });
                        isLineAdded = true;
                    }
                }
            }
            else if (child.Name == "br")
            {
                // Handle line break
                textBlock.Inlines?.Add(new LineBreak());
            }
            else if (child.Name == "img")
            {
                // Parse the <img> tag immediately when encountered and add to the container
                var imageControl = ParseImageNode(child);
                if (imageControl != null)
                {
                    // The image splits the text: everything collected so far is committed as one
                    // TextBlock, then a fresh TextBlock with the same font size starts, so the
                    // order text, image, text is kept. If the image fails to load, no split
                    // happens and the text keeps accumulating.
                    container.Children.Add(textBlock); // Add the current TextBlock before the image
                    textBlock = new TextBlock
                    {
                        FontSize = fontSize,
                        TextWrapping = TextWrapping.Wrap
                    }; // Create a new TextBlock
                    container.Children.Add(imageControl); // Add the image in sequence
                }
            }
            else
            {
                // Handle other tags like <strong>, <span>, etc.
                var inline = ParseInlineNode(child);
                if (inline != null)
                {
                    textBlock.Inlines?.Add(inline);
                }
            }
        }

        // Add the final TextBlock after all nodes are processed
        container.Children.Add(textBlock);

        return container;
    }

    /// <summary>
    /// Parses an HTML node and returns an <see cref="Inline"/> representation of the node.
    /// </summary>
    /// <param name="node">The HTML node to parse.</param>
    /// <returns>An <see cref="Inline"/> representation of the parsed HTML node. Returns <c>null</c> if the node is not supported.</returns>
    private static Inline? ParseInlineNode(HtmlNode node)
    {
        // Nested markup is flattened to InnerText, so a strong inside a span loses its bold
        // weight.
        switch (node.Name.ToLower())
        {
            case "#text":
                return new Run { Text = node.InnerText };
            case "strong": // Bold <strong>
                var boldRun = new Run { Text = node.InnerText, FontWeight = FontWeight.Bold };

                // Ensure there's a space after the bold text
                if (node.NextSibling is { NodeType: HtmlNodeType.Text })
                {
                    var span = new Span(); // Create a span to group elements
                    span.Inlines.Add(boldRun);
                    span.Inlines.Add(new Run { Text = " " }); // Add space explicitly
                    return span; // Return span with bold text and space
                }

                return boldRun;

            case "span":
                return new Run { Text = node.InnerText };
            case "br":
                return new LineBreak();
            default:
                return null; // Unsupported element
        }
    }

    /// <summary>
    /// Parses a text node and returns a Avalonia.Control object representing the parsed text.
    /// </summary>
    /// <param name="node">The HtmlNode object representing the text node to parse.</param>
    /// <returns>An Avalonia.Control object representing the parsed text.</returns>
    private static Control? ParseTextNode(HtmlNode node)
    {
        // Whitespace-only text nodes between top-level elements still produce an empty TextBlock
        // with a 2-pixel margin above and below.
        var textBlock = new TextBlock
        {
            Text = node.InnerText.Trim(),
            FontSize = 16,
            TextWrapping = TextWrapping.Wrap,
            Margin = new Thickness(0, 2, 0, 2) // Add some vertical margin for spacing
        };

        return textBlock;
    }
    
    /// <summary>
    /// Parses an image node and returns an Image control with the loaded image.
    /// </summary>
    /// <param name="imgNode">The HTML image node to parse.</param>
    /// <returns>An Image control with a loaded image or null if the image could not be loaded.</returns>
    private Image? ParseImageNode(HtmlNode imgNode)
    {
        // Image sources are resolved relative to ConfigurationPath; without it, no image is shown.
        if (ConfigurationPath == null)
        {
            return null;
        }

        var src = imgNode.GetAttributeValue("src", "");
        if (string.IsNullOrEmpty(src))
        {
            return null;
        }

        // If src is an absolute path, Path.Combine returns src unchanged and ConfigurationPath is
        // ignored.
        var image = LoadImage(Path.Combine(ConfigurationPath, src));
        if (image != null)
        {
            // MaxWidth caps wide pictures at 500 units; smaller ones keep their natural size and
            // sit at the left.
            var imgControl = new Image
            {
                HorizontalAlignment = Avalonia.Layout.HorizontalAlignment.Left,
                Source = image,
                MaxWidth = 500,
                Margin = new Thickness(0, 10, 0, 10)
            };
            return imgControl;
        }

        return null; // Return null if the image couldn't be loaded
    }

    private static void DisposeImages(Control control)
    {
        if (control is Image { Source: Bitmap bitmap })
        {
            bitmap.Dispose();
        }
        else if (control is Panel panel)
        {
            foreach (var child in panel.Children)
            {
                DisposeImages(child);
            }
        }
    }

    /// <summary>
    /// Loads an image from the specified path.
    /// </summary>
    /// <param name="path">The path to the image file.</param>
    /// <returns>A <see cref="Bitmap"/> object representing the loaded image. Returns <c>null</c> if an exception occurs while loading the image.</returns>
    private static Bitmap? LoadImage(string path)
    {
        // Any load failure, such as a missing file or an unreadable format, yields null, so the
        // caller simply omits the picture without logging.
        try
        {
            // Load the image from the given path
            return new Bitmap(path);
        }
        catch (Exception)
        {
            return null;
        }
    }
}
