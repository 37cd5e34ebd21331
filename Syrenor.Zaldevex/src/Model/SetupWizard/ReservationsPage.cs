namespace Syrenor.Zaldevex.Model.SetupWizard {
  /// <summary>
  /// Wizard page for reservations.
  /// </summary>
  public class ReservationsPage {
  }
}
