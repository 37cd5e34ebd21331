namespace Syrenor.Zaldevex.Model.SetupWizard {
  /// <summary>
  /// Wizard page for borrowing defaults.
  /// </summary>
  public class BorrowingDefaultsPage {
  }
}
