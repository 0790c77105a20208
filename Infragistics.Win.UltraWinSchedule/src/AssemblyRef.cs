/*
 * Holds the base name of the assembly's string resources as a constant.
 */
using System.Resources;

internal  class AssemblyRef
{
	public const string BaseResourceName = "Infragistics.Win.UltraWinSchedule.strings";
}
