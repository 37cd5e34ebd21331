/*
 * Builds a large 'Clear' toolbar button for clearing a search. It shares its caption and Clear
 * images with the clear-fields button, and only its name and tooltip tell the two apart.
 */
using System.Windows.Forms;

using Syrenor.Zaldevex.UserInterface.Properties;
using Syrenor.Lib.Winforms.CommandButtons;
using Syrenor.Lib.Winforms.Helpers;

namespace Syrenor.Zaldevex.UserInterface.CommandButtons
{
	/// <summary>
	/// 'Clear Search' toolbar command button.
	/// </summary>
	public class ToolBarClearSearchCommandButton : CommandButton
	{
		/// <summary>
		/// Specialised 'Clear Search' toolbar command button constructor.
		/// </summary>
		public ToolBarClearSearchCommandButton()
		{
			this.Name = "ToolBarClearSearchCommandButton";
			this.ButtonCaption = "Clear";
			this.Tooltip = "Clear Search";
			this.LargeButton = true;
			// Each state image is run through ImageHelper.ProcessTransparentBackground before
			// being assigned to its property.
			this.ButtonImage = ImageHelper.ProcessTransparentBackground( Resources.Clear28x28 );
			this.ButtonImageDisabled = ImageHelper.ProcessTransparentBackground( Resources.ClearDisabled28x28 );
			this.ButtonImageHot = ImageHelper.ProcessTransparentBackground( Resources.ClearHot28x28 );
		}
	}
}
