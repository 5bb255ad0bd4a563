/*
 * Three finish kinds, named only by number; Finish1 is the default (zero).
 */
namespace ConfigurationMaster.App.Models.Enum;

public enum FinishType
{
	Finish1,

	Finish2,

	Finish3,
}
