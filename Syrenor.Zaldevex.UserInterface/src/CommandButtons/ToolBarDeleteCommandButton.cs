/*
 * Builds a large 'Delete' toolbar button with the tooltip "Delete Current Record". The constructor
 * sets its name, caption and size, and assigns the db_Delete_2 images for each button state.
 */
using System.Windows.Forms;

using Syrenor.Zaldevex.UserInterface.Properties;
using Syrenor.Lib.Winforms.CommandButtons;
using Syrenor.Lib.Winforms.Helpers;

namespace Syrenor.Zaldevex.UserInterface.CommandButtons
{
	/// <summary>
	/// 'Delete' toolbar command button.
	/// </summary>
	public class ToolBarDeleteCommandButton : CommandButton
	{
		/// <summary>
		/// Specialised 'Delete' toolbar command button constructor.
		/// </summary>
		public ToolBarDeleteCommandButton()
		{
			this.Name = "Delete";
			this.ButtonCaption = "Delete";
			this.Tooltip = "Delete Current Record";
			this.LargeButton = true;
			// Normal, disabled and hot images are each run through
			// ImageHelper.ProcessTransparentBackground before assignment.
			this.ButtonImage = ImageHelper.ProcessTransparentBackground( Resources.db_Delete_228x28 );
			this.ButtonImageDisabled = ImageHelper.ProcessTransparentBackground( Resources.db_Delete_2Disabled28x28 );
			this.ButtonImageHot = ImageHelper.ProcessTransparentBackground( Resources.db_Delete_2Hot28x28 );
		}
	}
}
