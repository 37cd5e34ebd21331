/*
 * Holds account credentials for a setup wizard page; Assign writes both back to the caller's
 * variables through ref.
 */
namespace Syrenor.Zaldevex.Model.SetupWizard {
  public class ZaldevexOnlineSetupPage {
    public ZaldevexOnlineSetupPage() {
    }

    public ZaldevexOnlineSetupPage(string username, string password) {
      Username = username;
      Password = password;
    }

    public void Assign(ref string username, ref string password) {
      username = Username;
      password = Password;
    }

    public string Username { get; set; }

    public string Password { get; set; }

    public override string ToString() {
      // Only Username is appended to the i.ls text, so Password never appears here.
      var result = i.ls(939029415) + Username;
      return result;
    }
  }
}
