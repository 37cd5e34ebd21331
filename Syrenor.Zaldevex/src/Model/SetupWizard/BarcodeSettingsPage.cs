namespace Syrenor.Zaldevex.Model.SetupWizard {
  /// <summary>
  /// Wizard page for barcode settings.
  /// </summary>
  public class BarcodeSettingsPage {
  }
}
