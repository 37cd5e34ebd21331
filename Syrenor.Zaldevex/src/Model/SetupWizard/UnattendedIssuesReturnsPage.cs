namespace Syrenor.Zaldevex.Model.SetupWizard {
  /// <summary>
  /// Wizard page for unattended issues and returns.
  /// </summary>
  public class UnattendedIssuesReturnsPage {
  }
}
