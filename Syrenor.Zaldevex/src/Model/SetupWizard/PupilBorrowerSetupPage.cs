namespace Syrenor.Zaldevex.Model.SetupWizard {
  /// <summary>
  /// Wizard page for pupil borrowers.
  /// </summary>
  public class PupilBorrowerSetupPage {
  }
}
