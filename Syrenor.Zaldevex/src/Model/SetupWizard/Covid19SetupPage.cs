namespace Syrenor.Zaldevex.Model.SetupWizard {
  /// <summary>
  /// Wizard page for the quarantine of returned books.
  /// </summary>
  public class Covid19SetupPage {
  }
}
