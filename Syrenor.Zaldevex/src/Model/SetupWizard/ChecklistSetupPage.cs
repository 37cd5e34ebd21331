namespace Syrenor.Zaldevex.Model.SetupWizard {
  /// <summary>
  /// Wizard page for checklists.
  /// </summary>
  public class ChecklistSetupPage {
  }
}
