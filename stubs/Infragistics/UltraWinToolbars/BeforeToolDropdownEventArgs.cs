// Stand-in for the component library's before-dropdown event (Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventArgs):
// raised before a popup menu opens, so that its tools can be set for the moment.
using System;

namespace Infragistics.Win.UltraWinToolbars
{
	public delegate void BeforeToolDropdownEventHandler(object sender, BeforeToolDropdownEventArgs e);

	public class BeforeToolDropdownEventArgs : EventArgs
	{
		internal BeforeToolDropdownEventArgs() { }
	}
}
