/*
 * Builds a large 'Clear' toolbar button whose tooltip reads "Clear Fields". All properties are set
 * in the constructor, with images taken from the Clear resource set for the normal, disabled and
 * hot states.
 */
using System.Windows.Forms;

using Syrenor.Zaldevex.UserInterface.Properties;
using Syrenor.Lib.Winforms.CommandButtons;
using Syrenor.Lib.Winforms.Helpers;

namespace Syrenor.Zaldevex.UserInterface.CommandButtons
{
	/// <summary>
	/// 'Clear Fields' toolbar command button.
	/// </summary>
	public class ToolBarClearFieldsCommandButton : CommandButton
	{
		/// <summary>
		/// Specialised 'Clear Fields' toolbar command button constructor.
		/// </summary>
		public ToolBarClearFieldsCommandButton()
		{
			this.Name = "ToolBarClearFieldsCommandButton";
			this.ButtonCaption = "Clear";
			this.Tooltip = "Clear Fields";
			this.LargeButton = true;
			// Every image goes through ImageHelper.ProcessTransparentBackground first; the three
			// calls are independent of one another.
			this.ButtonImage = ImageHelper.ProcessTransparentBackground( Resources.Clear28x28 );
			this.ButtonImageDisabled = ImageHelper.ProcessTransparentBackground( Resources.ClearDisabled28x28 );
			this.ButtonImageHot = ImageHelper.ProcessTransparentBackground( Resources.ClearHot28x28 );
		}
	}
}
