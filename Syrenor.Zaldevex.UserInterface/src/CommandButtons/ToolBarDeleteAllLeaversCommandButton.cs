/*
 * Builds a large toolbar button captioned 'Execute'. Only its tooltip, "Delete All Leavers", shows
 * what it is for. The constructor sets all properties and assigns the Execute images.
 */
using System.Windows.Forms;

using Syrenor.Zaldevex.UserInterface.Properties;
using Syrenor.Lib.Winforms.CommandButtons;
using Syrenor.Lib.Winforms.Helpers;

namespace Syrenor.Zaldevex.UserInterface.CommandButtons
{
	/// <summary>
	/// 'Execute' toolbar command button.
	/// </summary>
	public class ToolBarDeleteAllLeaversCommandButton : CommandButton
	{
		/// <summary>
		/// Specialised 'Execute' toolbar command button constructor.
		/// </summary>
		public ToolBarDeleteAllLeaversCommandButton()
		{
			this.Name = "ToolBarDeleteAllLeaversCommandButton";
			this.ButtonCaption = "Execute";
			this.Tooltip = "Delete All Leavers";
			this.LargeButton = true;
			// Each Execute image is processed by ImageHelper.ProcessTransparentBackground before
			// being assigned to the normal, disabled or hot slot.
			this.ButtonImage = ImageHelper.ProcessTransparentBackground( Resources.Execute28x28 );
			this.ButtonImageDisabled = ImageHelper.ProcessTransparentBackground( Resources.ExecuteDisabled28x28 );
			this.ButtonImageHot = ImageHelper.ProcessTransparentBackground( Resources.ExecuteHot28x28 );
		}
	}
}
