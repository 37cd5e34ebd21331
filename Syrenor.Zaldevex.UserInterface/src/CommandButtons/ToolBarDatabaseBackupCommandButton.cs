/*
 * Builds a large 'Backup' toolbar button whose tooltip reads "Backup Database". The constructor
 * fills in name, caption and size, then assigns the Database_Backup images for the normal,
 * disabled and hot states.
 */
using System.Windows.Forms;

using Syrenor.Zaldevex.UserInterface.Properties;
using Syrenor.Lib.Winforms.CommandButtons;
using Syrenor.Lib.Winforms.Helpers;

namespace Syrenor.Zaldevex.UserInterface.CommandButtons
{
	/// <summary>
	/// 'Backup' toolbar command button.
	/// </summary>
	public class ToolBarDatabaseBackupCommandButton : CommandButton
	{
		/// <summary>
		/// Specialised 'Backup' toolbar command button constructor.
		/// </summary>
		public ToolBarDatabaseBackupCommandButton()
		{
			this.Name = "ToolBarDatabaseBackupCommandButton";
			this.ButtonCaption = "Backup";
			this.Tooltip = "Backup Database";
			this.LargeButton = true;
			// Each Database_Backup resource is run through
			// ImageHelper.ProcessTransparentBackground before it is assigned to its state
			// property.
			this.ButtonImage = ImageHelper.ProcessTransparentBackground( Resources.Database_Backup28x28 );
			this.ButtonImageDisabled = ImageHelper.ProcessTransparentBackground( Resources.Database_BackupDisabled28x28 );
			this.ButtonImageHot = ImageHelper.ProcessTransparentBackground( Resources.Database_BackupHot28x28 );
		}
	}
}
