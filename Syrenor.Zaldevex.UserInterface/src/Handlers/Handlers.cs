/*
 * Declares two parameterless void callback signatures for mouse-move and left-click notifications.
 */
using System.Windows.Forms;

namespace Syrenor.Zaldevex.UserInterface.Handlers
{
    public delegate void MouseMovedEvent();
    public delegate void MouseLeftClickedEvent();
}
