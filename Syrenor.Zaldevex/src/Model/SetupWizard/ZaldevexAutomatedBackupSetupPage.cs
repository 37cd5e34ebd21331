/*
 * Holds the backup-on-exit choice for a setup wizard page; Assign copies it back to a caller's
 * variable through ref.
 */
namespace Syrenor.Zaldevex.Model.SetupWizard {
  public class ZaldevexAutomatedBackupSetupPage {
    public ZaldevexAutomatedBackupSetupPage() {
    }

    public ZaldevexAutomatedBackupSetupPage(bool backupOnExit) {
      BackupOnExit = backupOnExit;
    }

    public void Assign(ref bool backupOnExit) {
      backupOnExit = BackupOnExit;
    }

    public bool BackupOnExit { get; set; }

    public override string ToString() {
      // BackupOnExit is the only argument to the format string from i.ls.
      var result = string.Format(i.ls(939029467), BackupOnExit);
      return result;
    }
  }
}
