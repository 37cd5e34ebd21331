namespace Syrenor.Zaldevex.Model.SetupWizard {
  /// <summary>
  /// Wizard page for school classes or tutor groups.
  /// </summary>
  public class SchoolClassTutorGroupPage {
  }
}
