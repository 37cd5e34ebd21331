namespace Syrenor.Zaldevex.Model.SetupWizard {
  /// <summary>
  /// Wizard page for late and damaged books.
  /// </summary>
  public class LateAndDamagedBooksPage {
  }
}
