/*
 * Builds an 'Add' toolbar button in its constructor by filling in the inherited CommandButton
 * properties. The tooltip reads "Add New Record", the button is large, and the three images come
 * from the db_New_2 resource set.
 */
using System.Windows.Forms;

using Syrenor.Zaldevex.UserInterface.Properties;
using Syrenor.Lib.Winforms.CommandButtons;
using Syrenor.Lib.Winforms.Helpers;

namespace Syrenor.Zaldevex.UserInterface.CommandButtons
{
	/// <summary>
	/// 'Add New' toolbar command button.
	/// </summary>
	public class ToolBarAddNewCommandButton : CommandButton
	{
		/// <summary>
		/// Specialised 'Add New' toolbar command button constructor.
		/// </summary>
		public ToolBarAddNewCommandButton()
		{
			this.Name = "ToolBarAddNewCommandButton";
			this.ButtonCaption = "Add";
			this.Tooltip = "Add New Record";
			this.LargeButton = true;
			// Normal, disabled and hot images are each run through
			// ImageHelper.ProcessTransparentBackground, so each state holds its own processed
			// bitmap.
			this.ButtonImage = ImageHelper.ProcessTransparentBackground( Resources.db_New_228x28 );
			this.ButtonImageDisabled = ImageHelper.ProcessTransparentBackground( Resources.db_New_2Disabled28x28 );
			this.ButtonImageHot = ImageHelper.ProcessTransparentBackground( Resources.db_New_2Hot28x28 );
		}
	}
}
