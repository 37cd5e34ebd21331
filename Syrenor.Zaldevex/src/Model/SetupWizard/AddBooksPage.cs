namespace Syrenor.Zaldevex.Model.SetupWizard {
  /// <summary>
  /// Wizard page for adding books.
  /// </summary>
  public class AddBooksPage {
  }
}
