namespace Syrenor.Zaldevex.Model.SetupWizard {
  /// <summary>
  /// Wizard page for reviews.
  /// </summary>
  public class ReviewsPage {
  }
}
