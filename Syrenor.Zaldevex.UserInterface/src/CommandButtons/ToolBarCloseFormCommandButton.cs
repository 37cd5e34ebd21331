/*
 * Builds a large 'Close' toolbar button with the tooltip "Close Form". The constructor sets every
 * property, using the Cross resources for the normal, disabled and hot images.
 */
using System.Windows.Forms;

using Syrenor.Zaldevex.UserInterface.Properties;
using Syrenor.Lib.Winforms.CommandButtons;
using Syrenor.Lib.Winforms.Helpers;

namespace Syrenor.Zaldevex.UserInterface.CommandButtons
{
	/// <summary>
	/// 'Close Form' toolbar command button.
	/// </summary>
	public class ToolBarCloseFormCommandButton : CommandButton
	{
		/// <summary>
		/// Specialised 'Close Form' toolbar command button constructor.
		/// </summary>
		public ToolBarCloseFormCommandButton()
		{
			this.Name = "ToolBarCloseFormCommandButton";
			this.ButtonCaption = "Close";
			this.Tooltip = "Close Form";
			this.LargeButton = true;
			// All three Cross images pass through ImageHelper.ProcessTransparentBackground before
			// they are assigned to the button.
			this.ButtonImage = ImageHelper.ProcessTransparentBackground( Resources.Cross28x28 );			
			this.ButtonImageDisabled = ImageHelper.ProcessTransparentBackground( Resources.CrossDisabled28x28 );			
			this.ButtonImageHot = ImageHelper.ProcessTransparentBackground( Resources.CrossHot28x28 );			
		}
	}
}
