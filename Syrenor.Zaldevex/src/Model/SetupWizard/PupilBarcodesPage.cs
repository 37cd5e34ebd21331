namespace Syrenor.Zaldevex.Model.SetupWizard {
  /// <summary>
  /// Wizard page for pupil barcodes.
  /// </summary>
  public class PupilBarcodesPage {
  }
}
