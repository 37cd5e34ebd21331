/*
 * Builds a large 'Barcodes' toolbar button whose tooltip offers adding barcodes for pupils. Every
 * setting is applied in the constructor, so a new instance is fully configured without further
 * calls.
 */
using System.Windows.Forms;

using Syrenor.Zaldevex.UserInterface.Properties;
using Syrenor.Lib.Winforms.CommandButtons;
using Syrenor.Lib.Winforms.Helpers;

namespace Syrenor.Zaldevex.UserInterface.CommandButtons
{
	/// <summary>
	/// 'Barcodes' toolbar command button.
	/// </summary>
	public class ToolBarAddPupilBarcodesCommandButton : CommandButton
	{
		/// <summary>
		/// Specialised 'Barcodes' toolbar command button constructor.
		/// </summary>
		public ToolBarAddPupilBarcodesCommandButton()
		{
			this.Name = "ToolBarAddPupilBarcodesCommandButton";
			this.ButtonCaption = "Barcodes";
			this.Tooltip = "Add Barcodes for Pupils";
			this.LargeButton = true;
			// Images are drawn from the Barcode resources and run through
			// ImageHelper.ProcessTransparentBackground before being assigned to the normal,
			// disabled and hot slots.
			this.ButtonImage = ImageHelper.ProcessTransparentBackground( Resources.Barcode28x28 );
			this.ButtonImageDisabled = ImageHelper.ProcessTransparentBackground( Resources.Barcode28x28 );
			this.ButtonImageHot = ImageHelper.ProcessTransparentBackground( Resources.BarcodeHot28x28 );
		}
	}
}
