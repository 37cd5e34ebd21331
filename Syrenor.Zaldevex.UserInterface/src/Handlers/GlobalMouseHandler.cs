using System.Windows.Forms;

namespace Syrenor.Zaldevex.UserInterface.Handlers
{
    /// <summary>
    /// Message filter that raises TheMouseMoved or TheMouseClicked for two Windows message codes,
    /// before the form receives them.
    /// </summary>
    public class GlobalMouseHandler : IMessageFilter
    {
        public event MouseMovedEvent TheMouseMoved;
        public event MouseLeftClickedEvent TheMouseClicked;
        public bool PreFilterMessage( ref Message m ) {
            if ( m.Msg == 0x0200 ) {
                TheMouseMoved?.Invoke();
            }
            if ( m.Msg == 0x0201 ) {
                TheMouseClicked?.Invoke();
            }
            // Returning false lets every message, including these two, continue to its normal
            // handler, so the filter only observes them.
            return false;
        }
    }
}
