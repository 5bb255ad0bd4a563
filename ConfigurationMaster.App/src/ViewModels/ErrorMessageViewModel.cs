/*
 * Backs an error banner. Either Show overload fills the headline and details and sets Opacity to
 * 1, while Hide sets Opacity to 0 and clears both texts.
 */
using ReactiveUI;

using System;

namespace ConfigurationMaster.App.ViewModels;

public class ErrorMessageViewModel : ViewModelBase
{
    public ErrorMessageViewModel() { }

    public void Show(Exception exception)
    {
        ErrorText = exception.Message;
        // The details use the inner exception's message when there is one and otherwise repeat the
        // outer message, followed by the stack trace on a new line.
        Description = $"{Localization.Controls.DescriptionLabel}: {exception.InnerException?.Message ?? ErrorText}{Environment.NewLine}{Localization.Controls.StackTraceLabel}: {exception.StackTrace}";
        Opacity = 1;
    }

    public void Hide()
    {
        Opacity = 0;
        ErrorText = string.Empty;
        Description = string.Empty;
    }

    public void Show(string text, string descr)
    {
        ErrorText = text;
        Description = descr;
        Opacity = 1;
    }

    private double _opacity = 0;
    public double Opacity
    {
        get => _opacity;
        private set => this.RaiseAndSetIfChanged(ref _opacity, value);
    }

    private string _errorText = string.Empty;
    public string ErrorText
    {
        get => _errorText;
        private set => this.RaiseAndSetIfChanged(ref _errorText, value);
    }

    private string _description = string.Empty;
    public string Description
    {
        get => _description;
        private set => this.RaiseAndSetIfChanged(ref _description, value);
    }
}
