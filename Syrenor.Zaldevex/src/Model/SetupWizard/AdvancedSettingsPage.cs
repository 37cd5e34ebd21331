namespace Syrenor.Zaldevex.Model.SetupWizard {
  /// <summary>
  /// Wizard page for advanced settings.
  /// </summary>
  public class AdvancedSettingsPage {
  }
}
