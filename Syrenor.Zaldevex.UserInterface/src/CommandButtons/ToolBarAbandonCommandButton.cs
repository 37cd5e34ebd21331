/*
 * Builds an 'Abandon' toolbar button entirely in its constructor. It sets the name, caption and
 * tooltip, marks the button as large, and assigns normal, disabled and hot images taken from the
 * project resources.
 */
using System.Windows.Forms;

using Syrenor.Zaldevex.UserInterface.Properties;
using Syrenor.Lib.Winforms.CommandButtons;
using Syrenor.Lib.Winforms.Helpers;

namespace Syrenor.Zaldevex.UserInterface.CommandButtons
{
	/// <summary>
	/// 'Abandon' toolbar command button.
	/// </summary>
	public class ToolBarAbandonCommandButton : CommandButton
	{
		/// <summary>
		/// Specialised 'Abandon' toolbar command button constructor.
		/// </summary>
		public ToolBarAbandonCommandButton()
		{
			this.Name = "Abandon";
			this.ButtonCaption = "Abandon";
			this.Tooltip = "Abandon Change(s)";
			this.LargeButton = true;

			// Each of the three state images is passed through
			// ImageHelper.ProcessTransparentBackground before it is assigned.
			this.ButtonImage = ImageHelper.ProcessTransparentBackground(Resources.Undo28x28);
			this.ButtonImageDisabled = ImageHelper.ProcessTransparentBackground(Resources.UndoDisabled28x28);
			this.ButtonImageHot = ImageHelper.ProcessTransparentBackground(Resources.UndoHot28x28);
		}
	}
}
