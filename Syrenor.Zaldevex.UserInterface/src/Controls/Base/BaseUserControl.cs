/*
 * Base user control that shows help text in a flyout label and offers an empty LoadData hook that
 * derived controls can override. ShowHelp opens the flyout when help text is set and shows a
 * warning message box otherwise.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Syrenor.Zaldevex.UserInterface.Properties;

namespace Syrenor.Zaldevex.UserInterface.Controls.Base
{
    public partial class BaseUserControl : XtraUserControl
    {
        #region Constructors

        public BaseUserControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Members

        public string HelpText
        {
            get
            {
                var helpText = this.helpLabelControl.Text;
                return helpText;
            }
            set => this.helpLabelControl.Text = value;
        }

        #endregion

        #region Methods

        public void ShowHelp()
        {
            // Null or empty help text shows the warning instead of an empty popup.
            if (string.IsNullOrEmpty(HelpText))
                XtraMessageBox.Show(Resources.UserInterfaceLoadHelpTextNotfound,
                    Resources.UserInterfaceLoadHelpTextNotfoundCaption, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            else
                this.flyoutPanel.ShowPopup();
        }

        /// <summary>
        /// Empty by default; overriding controls supply their own loading.
        /// </summary>
        public virtual void LoadData()
        {
        }

        #endregion
    }
}
