namespace Syrenor.Zaldevex.Model.SetupWizard {
  /// <summary>
  /// Wizard page for spine labels.
  /// </summary>
  public class SpineLabelsPage {
  }
}
