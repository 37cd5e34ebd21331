/*
 * Builds a large toolbar button captioned 'Catalogue' with the tooltip "Edit Catalogue".
 * Everything is set in the constructor, and the Edit resources supply the normal, disabled and hot
 * images.
 */
using System.Windows.Forms;

using Syrenor.Zaldevex.UserInterface.Properties;
using Syrenor.Lib.Winforms.CommandButtons;
using Syrenor.Lib.Winforms.Helpers;

namespace Syrenor.Zaldevex.UserInterface.CommandButtons
{
	/// <summary>
	/// 'Edit Catalogue' toolbar command button.
	/// </summary>
	public class ToolBarEditCatalogueCommandButton : CommandButton
	{
		/// <summary>
		/// Specialised 'Edit Catalogue' toolbar command button constructor.
		/// </summary>
		public ToolBarEditCatalogueCommandButton()
		{
			this.Name = "ToolBarEditCatalogueCommandButton";
			this.ButtonCaption = "Catalogue";
			this.Tooltip = "Edit Catalogue";
			this.LargeButton = true;
			// Each Edit image passes through ImageHelper.ProcessTransparentBackground before being
			// stored in its state property.
			this.ButtonImage = ImageHelper.ProcessTransparentBackground( Resources.Edit28x28 );
			this.ButtonImageDisabled = ImageHelper.ProcessTransparentBackground( Resources.EditDisabled28x28 );
			this.ButtonImageHot = ImageHelper.ProcessTransparentBackground( Resources.EditHot28x28 );
		}
	}
}
