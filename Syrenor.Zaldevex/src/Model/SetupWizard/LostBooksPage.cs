namespace Syrenor.Zaldevex.Model.SetupWizard {
  /// <summary>
  /// Wizard page for lost books.
  /// </summary>
  public class LostBooksPage {
  }
}
