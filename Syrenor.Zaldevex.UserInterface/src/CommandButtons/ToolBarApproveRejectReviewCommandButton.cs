/*
 * Builds an 'Approve' toolbar button whose tooltip covers both approving and rejecting a review.
 * The constructor sets caption, name and large size, then loads the Execute images for the normal,
 * disabled and hot states.
 */
using System.Windows.Forms;

using Syrenor.Zaldevex.UserInterface.Properties;
using Syrenor.Lib.Winforms.CommandButtons;
using Syrenor.Lib.Winforms.Helpers;

namespace Syrenor.Zaldevex.UserInterface.CommandButtons
{
	/// <summary>
	/// 'Approve' toolbar command button.
	/// </summary>
	public class ToolBarApproveRejectReviewCommandButton : CommandButton
	{
		/// <summary>
		/// Specialised 'Approve' toolbar command button constructor.
		/// </summary>
		public ToolBarApproveRejectReviewCommandButton()
		{
			this.Name = "ToolBarApproveRejectReviewCommandButton";
			this.ButtonCaption = "Approve";
			this.Tooltip = "Approve/Reject Review";
			this.LargeButton = true;
			// Each Execute resource is processed by ImageHelper.ProcessTransparentBackground
			// before being stored in its state property.
			this.ButtonImage = ImageHelper.ProcessTransparentBackground( Resources.Execute28x28 );
			this.ButtonImageDisabled = ImageHelper.ProcessTransparentBackground( Resources.ExecuteDisabled28x28 );
			this.ButtonImageHot = ImageHelper.ProcessTransparentBackground( Resources.ExecuteHot28x28 );
		}
	}
}
