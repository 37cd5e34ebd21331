/*
 * Shows a fixed-size modal sign-in dialog that passes the two typed fields unchanged to
 * MainForm.GetZaldevexCustomer on OK or Enter. The result sits in selectedCustomer, the only state
 * shared by the click handler and GetSelectedCustomer, so callers read it after ShowDialog
 * returns. Escape and the Cancel button leave that field as it is.
 */
using ZaldevexBackup.ZaldevexOnlineService;
using DevExpress.Utils;
using DevExpress.Utils.Layout;
using DevExpress.XtraEditors;
using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Asks for the user name and serial number when the saved ones sign in as no customer. OK closes
/// the dialog only once the typed credentials sign in; Cancel closes it without a customer.
/// </summary>
public sealed class CustomerLoginForm : XtraForm
{
    private Customer selectedCustomer;

    private System.ComponentModel.IContainer components;
    private Panel panelHeader;
    private LabelControl labelHeader;
    private TablePanel fieldLayout;
    private LabelControl userNameLabel;
    private LabelControl passwordLabel;
    internal TextEdit userNameEdit;
    internal TextEdit passwordEdit;
    private TablePanel ButtonLayout;
    private SimpleButton OkButton;
    /// <summary>
    /// Hides the base CancelButton property with the button field, so the form's own cancel button
    /// has to be set through base.CancelButton.
    /// </summary>
    private new SimpleButton CancelButton;

    public CustomerLoginForm()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The customer the typed credentials signed in as; null until OK succeeds.
    /// </summary>
    public Customer GetSelectedCustomer()
    {
        return selectedCustomer;
    }

    private void OkButtonOnClick(object sender, EventArgs e)
    {
        // The result is assigned before the null test, so each click replaces the earlier one and
        // a failed attempt leaves it null.
        if ((selectedCustomer = MainForm.GetZaldevexCustomer(userNameEdit.Text, passwordEdit.Text)) == null)
        {
            XtraMessageBox.Show(this, @"No customer signs in with this user name and serial number.", @"Sign in", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }
        this.DialogResult = DialogResult.OK;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.panelHeader = new Panel();
        this.labelHeader = new LabelControl();
        this.fieldLayout = new TablePanel();
        this.userNameLabel = new LabelControl();
        this.passwordLabel = new LabelControl();
        this.userNameEdit = new TextEdit();
        this.passwordEdit = new TextEdit();
        this.ButtonLayout = new TablePanel();
        this.OkButton = new SimpleButton();
        this.CancelButton = new SimpleButton();
        this.panelHeader.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.fieldLayout)).BeginInit();
        this.fieldLayout.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.ButtonLayout)).BeginInit();
        this.ButtonLayout.SuspendLayout();
        this.SuspendLayout();
        // 
        // panelHeader
        // 
        this.panelHeader.BackColor = Color.White;
        this.panelHeader.Controls.Add(this.labelHeader);
        this.panelHeader.Dock = DockStyle.Top;
        this.panelHeader.Location = new Point(0, 0);
        this.panelHeader.Name = "panelHeader";
        this.panelHeader.Size = new Size(398, 75);
        this.panelHeader.TabIndex = 2;
        // 
        // labelHeader
        // 
        this.labelHeader.Appearance.Options.UseTextOptions = true;
        this.labelHeader.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
        this.labelHeader.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
        this.labelHeader.AutoSizeMode = LabelAutoSizeMode.None;
        this.labelHeader.Dock = DockStyle.Fill;
        this.labelHeader.Location = new Point(0, 0);
        this.labelHeader.Name = "labelHeader";
        this.labelHeader.Padding = new Padding(10);
        this.labelHeader.Size = new Size(398, 75);
        this.labelHeader.TabIndex = 0;
        this.labelHeader.Text = "Sign in with the user name and serial number of your online backup.";
        // 
        // fieldLayout
        // 
        this.fieldLayout.Columns.AddRange(new TablePanelColumn[] {
            new TablePanelColumn(TablePanelEntityStyle.Absolute, 110F),
            new TablePanelColumn(TablePanelEntityStyle.Relative, 100F)});
        this.fieldLayout.Controls.Add(this.userNameLabel);
        this.fieldLayout.Controls.Add(this.userNameEdit);
        this.fieldLayout.Controls.Add(this.passwordLabel);
        this.fieldLayout.Controls.Add(this.passwordEdit);
        this.fieldLayout.Dock = DockStyle.Fill;
        this.fieldLayout.Location = new Point(0, 75);
        this.fieldLayout.Name = "fieldLayout";
        this.fieldLayout.Padding = new Padding(10);
        this.fieldLayout.Rows.AddRange(new TablePanelRow[] {
            new TablePanelRow(TablePanelEntityStyle.Absolute, 30F),
            new TablePanelRow(TablePanelEntityStyle.Absolute, 30F)});
        this.fieldLayout.Size = new Size(398, 98);
        this.fieldLayout.TabIndex = 0;
        // 
        // userNameLabel
        // 
        this.fieldLayout.SetColumn(this.userNameLabel, 0);
        this.fieldLayout.SetRow(this.userNameLabel, 0);
        this.userNameLabel.Dock = DockStyle.Fill;
        this.userNameLabel.Name = "userNameLabel";
        this.userNameLabel.TabIndex = 2;
        this.userNameLabel.Text = "User name";
        // 
        // userNameEdit
        // 
        this.fieldLayout.SetColumn(this.userNameEdit, 1);
        this.fieldLayout.SetRow(this.userNameEdit, 0);
        this.userNameEdit.Dock = DockStyle.Fill;
        this.userNameEdit.Name = "userNameEdit";
        this.userNameEdit.TabIndex = 0;
        // 
        // passwordLabel
        // 
        this.fieldLayout.SetColumn(this.passwordLabel, 0);
        this.fieldLayout.SetRow(this.passwordLabel, 1);
        this.passwordLabel.Dock = DockStyle.Fill;
        this.passwordLabel.Name = "passwordLabel";
        this.passwordLabel.TabIndex = 3;
        this.passwordLabel.Text = "Serial number";
        // 
        // passwordEdit
        // 
        this.fieldLayout.SetColumn(this.passwordEdit, 1);
        this.fieldLayout.SetRow(this.passwordEdit, 1);
        this.passwordEdit.Dock = DockStyle.Fill;
        this.passwordEdit.Name = "passwordEdit";
        this.passwordEdit.Properties.UseSystemPasswordChar = true;
        this.passwordEdit.TabIndex = 1;
        // 
        // ButtonLayout
        // 
        this.ButtonLayout.Columns.AddRange(new TablePanelColumn[] {
            new TablePanelColumn(TablePanelEntityStyle.Relative, 50F),
            new TablePanelColumn(TablePanelEntityStyle.Relative, 50F)});
        this.ButtonLayout.Controls.Add(this.CancelButton);
        this.ButtonLayout.Controls.Add(this.OkButton);
        this.ButtonLayout.Dock = DockStyle.Bottom;
        this.ButtonLayout.Location = new Point(0, 173);
        this.ButtonLayout.Name = "ButtonLayout";
        this.ButtonLayout.Rows.AddRange(new TablePanelRow[] {
            new TablePanelRow(TablePanelEntityStyle.Absolute, 26F)});
        this.ButtonLayout.Size = new Size(398, 40);
        this.ButtonLayout.TabIndex = 1;
        // 
        // OkButton
        // 
        this.ButtonLayout.SetColumn(this.OkButton, 0);
        this.ButtonLayout.SetRow(this.OkButton, 0);
        this.OkButton.Dock = DockStyle.Fill;
        this.OkButton.Name = "OkButton";
        this.OkButton.TabIndex = 0;
        this.OkButton.Text = "OK";
        this.OkButton.Click += new EventHandler(this.OkButtonOnClick);
        // 
        // CancelButton
        // 
        this.ButtonLayout.SetColumn(this.CancelButton, 1);
        this.ButtonLayout.SetRow(this.CancelButton, 0);
        this.CancelButton.DialogResult = DialogResult.Cancel;
        this.CancelButton.Dock = DockStyle.Fill;
        this.CancelButton.Name = "CancelButton";
        this.CancelButton.TabIndex = 1;
        this.CancelButton.Text = "Cancel";
        // 
        // CustomerLoginForm
        // 
        this.AcceptButton = this.OkButton;
        this.AutoScaleDimensions = new SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        base.CancelButton = this.CancelButton;
        this.ClientSize = new Size(398, 213);
        this.Controls.Add(this.fieldLayout);
        this.Controls.Add(this.ButtonLayout);
        this.Controls.Add(this.panelHeader);
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "CustomerLoginForm";
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Text = "Sign in";
        this.panelHeader.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.fieldLayout)).EndInit();
        this.fieldLayout.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.ButtonLayout)).EndInit();
        this.ButtonLayout.ResumeLayout(false);
        this.ResumeLayout(false);
    }
}
