/*
 * Holds the settings for one command button: caption, name, tooltip, size and check style, three
 * images, a roles string, the action to run, and drop-down settings with a popup control. It is a
 * plain property bag. Every property except Name reads and writes its backing field directly, and
 * nothing here validates or acts on the values.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using DevExpress.XtraBars;

namespace Syrenor.Lib.Winforms.CommandButtons {
    public class CommandButton {
        private string _name;

        /// <summary>
        /// The backing fields carry DebuggerBrowsable Never, so the debugger lists the public
        /// properties instead of showing each value twice.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _buttonCaption;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tooltip;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _largeButton;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _checkButton;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Image _buttonImage;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Image _buttonImageDisabled;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Image _buttonImageHot;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _allowedRoles;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Action _command;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isDropDown;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PopupControl _popup;

        public CommandButton() {
        }

        /// <summary>
        /// Name of the Button. Is used for buttons evalution
        /// </summary>
        public String Name {
            get {
                // When no name was set, the caption with every Environment.NewLine removed stands
                // in, so a caption of "Save" + NewLine + "All" yields the name "SaveAll". An empty
                // name counts as unset. If both name and caption are null, Replace is called on
                // null and throws NullReferenceException.
                var sName = String.IsNullOrEmpty(_name) ? ButtonCaption.Replace(Environment.NewLine, String.Empty) : _name;
                return sName;
            }
            // Setting null or an empty string brings back the caption fallback in the getter.
            set { _name = value; }
        }

        /// <summary>
        /// Caption of the Button
        /// </summary>
        public String ButtonCaption {
            get { return _buttonCaption; }
            set { _buttonCaption = value; }
        }

        /// <summary>
        /// Tooltip text for button
        /// </summary>
        public String Tooltip {
            get { return _tooltip; }
            set { _tooltip = value; }
        }

        /// <summary>
        /// Defines, if the button will be 32x32 
        /// </summary>
        public bool LargeButton {
            get { return _largeButton; }
            set { _largeButton = value; }
        }

        /// <summary>
        /// Defines, if the button will have checkbox look
        /// </summary>
        public bool CheckButton {
            get { return _checkButton; }
            set { _checkButton = value; }
        }

        /// <summary>
        /// Image for the button. 
        /// Has to be 16x16 if using small buttons, 32x32 if using large buttons - otherwise bad things will happen
        /// </summary>
        public Image ButtonImage {
            get { return _buttonImage; }
            set { _buttonImage = value; }
        }

        public Image ButtonImageDisabled {
            get { return _buttonImageDisabled; }
            set { _buttonImageDisabled = value; }
        }

        public Image ButtonImageHot {
            get { return _buttonImageHot; }
            set { _buttonImageHot = value; }
        }

        /// <summary>
        /// Stored as one string; nothing here splits it or checks it against any role.
        /// </summary>
        public String AllowedRoles {
            get { return _allowedRoles; }
            set { _allowedRoles = value; }
        }
        
        /// <summary>
        /// The action is only stored here and may be null; running it is up to whatever consumes
        /// the button.
        /// </summary>
        public Action Command {
            get { return _command; }
            set { _command = value; }
        }

        public bool IsDropDown {
            get { return _isDropDown; }
            set { _isDropDown = value; }
        }
        
        public PopupControl Popup {
            get { return _popup; }
            set { _popup = value; }
        }
    }
}
