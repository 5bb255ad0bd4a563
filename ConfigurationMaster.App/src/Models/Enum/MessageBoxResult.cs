/*
 * Two-answer result of a message box; Yes is zero, so default(MessageBoxResult) is Yes.
 */
namespace ConfigurationMaster.App.Models.Enum;

public enum MessageBoxResult
{
	Yes,
	No,
}
