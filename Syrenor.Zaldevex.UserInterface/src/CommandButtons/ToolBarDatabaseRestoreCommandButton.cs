/*
 * Builds a large 'Restore' toolbar button whose tooltip reads "Restore from Backup". Every setting
 * is applied in the constructor, including the three Database_Restore images for the normal,
 * disabled and hot states.
 */
using System.Windows.Forms;

using Syrenor.Zaldevex.UserInterface.Properties;
using Syrenor.Lib.Winforms.CommandButtons;
using Syrenor.Lib.Winforms.Helpers;

namespace Syrenor.Zaldevex.UserInterface.CommandButtons
{
	/// <summary>
	/// 'Restore' toolbar command button.
	/// </summary>
	public class ToolBarDatabaseRestoreCommandButton : CommandButton
	{
		/// <summary>
		/// Specialised 'Restore' toolbar command button constructor.
		/// </summary>
		public ToolBarDatabaseRestoreCommandButton()
		{
			this.Name = "ToolBarDatabaseRestoreCommandButton";
			this.ButtonCaption = "Restore";
			this.Tooltip = "Restore from Backup";
			this.LargeButton = true;
			// The normal, disabled and hot images each pass through
			// ImageHelper.ProcessTransparentBackground, so the button stores processed copies of
			// the resources.
			this.ButtonImage = ImageHelper.ProcessTransparentBackground( Resources.Database_Restore28x28 );
			this.ButtonImageDisabled = ImageHelper.ProcessTransparentBackground( Resources.Database_RestoreDisabled28x28 );
			this.ButtonImageHot = ImageHelper.ProcessTransparentBackground( Resources.Database_RestoreHot28x28 );
		}
	}
}
