/*
 * Declares the delegate used to report scan events. Its arguments are the sender and an event-args
 * type nested inside UnattendedIssueReturnBaseUserControl.
 */
using Syrenor.Zaldevex.Model;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Syrenor.Zaldevex.Data.OleDb;
using DevExpress.XtraEditors;
using Syrenor.Zaldevex.UserInterface.Handlers;
using Syrenor.Zaldevex.UserInterface.Infrastructure;
using DevExpress.XtraEditors.Controls;
using System.Timers;
using DevExpress.XtraEditors.Repository;
using Timer = System.Timers.Timer;
using DevExpress.XtraGrid.Selection;
using Syrenor.Zaldevex.UserInterface.Services.Interfaces;

namespace Syrenor.Zaldevex.UserInterface.Controls.Base
{
    /// <summary>
    /// Handlers receive the args object defined by that base control, so the two types must stay
    /// compatible.
    /// </summary>
    public delegate void ScannedHandler(object sender, UnattendedIssueReturnBaseUserControl.UnattendedIssueReturnUserControlEventArgs e);
}
