using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Azure.Storage.Blobs;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using NLog.Targets;
using Syrenor.Zaldevex.Azure.Helpers;
using Syrenor.Zaldevex.Azure.Models;
using Syrenor.Zaldevex.Interfaces.Facade;
using Xunit;

namespace Zaldevex.Tests
{
    /// <summary>
    /// The backup program's jobs, against the online-service stand-in and Azurite (started by
    /// `bash run.sh test`). The windows run on one UI thread, where a timer answers the dialogs the
    /// program opens, as a user would.
    /// </summary>
    public class ZaldevexBackupProgramTests
    {
        private const string UserName = "sample", Serial = "1234-5678", CustomerName = "Sample School Library";

        static ZaldevexBackupProgramTests()
        {
            TestFiles.EnsureDatabase();
            // DoBackup finds db\SchoolLibraryConfig.xml by appending to the base directory, which
            // beside the program ends with a separator; the test host's does not.
            string where = AppDomain.CurrentDomain.BaseDirectory + "db";
            if (!Directory.Exists(where))
            {
                Directory.CreateDirectory(where);
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "db", "SchoolLibraryConfig.xml"), Path.Combine(where, "SchoolLibraryConfig.xml"));
            }
            // As Program.Main begins.
            ContainerSetup.RegisterServices();
            CrashHandler.RegisterHandlers();
        }

        [Fact]
        public void FourGoodArgumentsFillTheSessionAndBadOnesEndWithTheUsage()
        {
            var getDetails = typeof(Program).GetMethod("GetAbqcsDetails", BindingFlags.NonPublic | BindingFlags.Static);
            var session = (SessionState)getDetails.Invoke(null, new object[] { new[] { UserName, Serial, "planlama", "true" } });
            Assert.Equal(new object[] { UserName, Serial, "planlama", true },
                new object[] { session.GetUserName(), session.GetPassword(), session.GetSelectedSection(), session.GetRememberCredentials() });

            foreach (var arguments in new[] { "a b c true e", "a b c maybe" })
            {
                var start = new ProcessStartInfo("mono", "ZaldevexBackup.exe " + arguments)
                {
                    WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                    UseShellExecute = false,
                    RedirectStandardOutput = true
                };
                using (var program = Process.Start(start))
                {
                    string output = program.StandardOutput.ReadToEnd();
                    Assert.True(program.WaitForExit(60000));
                    Assert.Equal("123577203", output.Trim());
                    Assert.NotEqual(0, program.ExitCode);
                }
            }
        }

        [Fact]
        public void WithoutSavedCredentialsTheLoginDialogIsAskedAndCancelEndsTheProgram()
        {
            var opened = RunMainForm(new SessionState());

            Assert.Equal(new[] { typeof(CustomerLoginForm) }, opened.Select(form => form.GetType()));
        }

        [Fact]
        public void SavedCredentialsSignInAndTheLicenceWarningEndsTheProgram()
        {
            var session = new SessionState();
            session.SetUserName(UserName);
            session.SetPassword(Serial);

            var opened = RunMainForm(session);

            Assert.Equal(CustomerName, MainForm.currentCustomer.CustomerName);
            Assert.False(MainForm.currentCustomer.HasAutomatedBackup);
            Assert.Equal(new[] { "KATILIMLI YEDEKLEME" }, opened.Select(form => form.Text));
        }

        [Fact]
        public void StartBackupUploadsTheThreeFilesAndWritesOneHistoryRow()
        {
            var container = SignInBehindTheLicenceCheck();
            var history = Syrenor.Zaldevex.Common.Helpers.IocHelper.Resolve<IActivityHistoryManager>();
            int rowsBefore = history.GetAllForDates(DateTime.Today, DateTime.Today).Count();
            var completed = new List<bool>();

            var opened = RunPage(() => new OnlineBackupControl(), (host, page) =>
            {
                page.AddCompletedHandler(completed.Add);
                host.Shown += (sender, e) => page.StartBackup();
            }, (page, dialogs) => dialogs.Count == 1);

            Assert.Equal(new[] { "SchoolLibraryConfig.xml", "Zaldevex.mdb", "Zaldevex.mdw" },
                container.GetBlobs().Select(blob => blob.Name.Substring(blob.Name.LastIndexOf('_') + 1)).OrderBy(name => name));
            Assert.Equal(new[] { false, true }, completed);
            Assert.Equal(rowsBefore + 1, history.GetAllForDates(DateTime.Today, DateTime.Today).Count());
        }

        [DllImport("libc")]
        private static extern int dup(int fd);

        [DllImport("libc")]
        private static extern int dup2(int fd, int to);

        [DllImport("libc")]
        private static extern int creat(string path, int mode);

        [DllImport("libc")]
        private static extern int close(int fd);

        [Fact]
        public void ABackupWithLogOffTickedLogsTheSessionOff()
        {
            SignInBehindTheLicenceCheck();
            string log = Path.GetTempFileName();
            // The Windows session stand-in writes its log-off to standard error: to the log here.
            int stderr = dup(2), file = creat(log, 384);
            dup2(file, 2);
            try
            {
                RunPage(() => new OnlineBackupControl(), (host, page) =>
                {
                    Find<CheckEdit>(page).Checked = true;
                    host.Shown += (sender, e) => page.StartBackup();
                }, (page, dialogs) => dialogs.Count == 1);
            }
            finally
            {
                dup2(stderr, 2);
                close(file);
                close(stderr);
            }

            string written = File.ReadAllText(log);
            File.Delete(log);
            Assert.Contains("the session logs off (flags 0x4, reason 0x80000000)", written);
        }

        [Fact]
        public void BackupListShowsTheContainersBackupsNewestFirst()
        {
            var container = SignInBehindTheLicenceCheck();
            // Storage dates go by the second; by name the older would come first.
            container.UploadBlob("ZaldevexBackup_202402011200_Zaldevex.mdb", new BinaryData("older"));
            Thread.Sleep(1100);
            container.UploadBlob("ZaldevexBackup_202401011200_Zaldevex.mdb", new BinaryData("newer"));
            string[] shown = null;
            bool newestFocused = false;
            var refreshEnabled = new List<bool>();
            string[] refreshed = null;

            RunPage(() => new BackupBrowserControl(), (host, page) => page.AddBusyStateHandler(refreshEnabled.Add), (page, dialogs) =>
            {
                var view = (GridView)Find<GridControl>(page).MainView;
                if (Find<GridControl>(page).DataSource == null || refreshEnabled.Last() == false)
                    return false;
                if (shown == null)
                {
                    shown = new[] { 0, 1 }.Select(i => ((BlobDir)view.GetRow(view.GetVisibleRowHandle(i))).Name).ToArray();
                    newestFocused = view.FocusedRowHandle == view.GetVisibleRowHandle(0);
                    // A backup made since is listed once Refresh loads the list again.
                    container.UploadBlob("ZaldevexBackup_202403011200_Zaldevex.mdb", new BinaryData("newest"));
                    page.RefreshBackups();
                    return false;
                }
                refreshed = ((IEnumerable<BlobDir>)Find<GridControl>(page).DataSource).Select(dir => dir.Name).OrderBy(name => name).ToArray();
                return true;
            });

            Assert.Equal(new[] { "ZaldevexBackup_202401011200_Zaldevex.mdb", "ZaldevexBackup_202402011200_Zaldevex.mdb" }, shown);
            Assert.True(newestFocused);
            Assert.Equal(new[] { "ZaldevexBackup_202401011200_Zaldevex.mdb", "ZaldevexBackup_202402011200_Zaldevex.mdb", "ZaldevexBackup_202403011200_Zaldevex.mdb" }, refreshed);
            Assert.Equal(new[] { false, true, false, true }, refreshEnabled);
        }

        [Fact]
        public void RestoreDownloadsTheChosenBackupToTheTempFolderAndFindsNoTargetForIt()
        {
            var container = SignInBehindTheLicenceCheck();
            const string name = "ZaldevexBackup_202403011200_Zaldevex.mdb";
            container.UploadBlob(name, new BinaryData("backup"));
            string download = Path.GetTempPath() + name;
            File.Delete(download);
            byte[] database = File.ReadAllBytes(TestFiles.DatabaseName);
            bool restoring = false;
            int closedAfter = 0;
            var buttons = new List<string[]>();

            var opened = RunPage(() => new BlobListControl(), (host, page) => { }, (page, dialogs) =>
            {
                if (!restoring && Find<GridControl>(page).DataSource != null)
                {
                    restoring = true;
                    EventHandler watch = (sender, e) =>
                    {
                        if (closedAfter == 0 && dialogs.Count > 0 && !dialogs[0].Visible)
                            closedAfter = dialogs.Count;
                    };
                    Application.Idle += watch;
                    page.RestoreSelectedBlob();
                    Application.Idle -= watch;
                }
                buttons = dialogs.Skip(1).Select(dialog => FindAll<Button>(dialog).Select(button => button.Text).ToArray()).ToList();
                return dialogs.Count == 3;
            });

            Assert.Equal("backup", File.ReadAllText(download));
            Assert.Equal(database, File.ReadAllBytes(TestFiles.DatabaseName));
            // The restore dialog, which stays open through the download, the restore's message
            // that no target matches (no question is asked), then the list's once it closes.
            Assert.IsType<DatabaseRestoreForm>(opened[0]);
            Assert.Equal(2, closedAfter);
            Assert.Equal(new[] { new[] { "OK" }, new[] { "OK" } }, buttons);
        }

        [Fact]
        public void CrashHandlerLogsTheErrorWithTheVersionAndCustomer()
        {
            var log = new MemoryTarget { Layout = "${message}|${all-event-properties}" };
            NLog.Config.SimpleConfigurator.ConfigureForTargetLogging(log, NLog.LogLevel.Error);
            CrashHandler.SetUserContext(CustomerName);

            Application.OnThreadException(new InvalidOperationException("disk full"));

            string entry = log.Logs.Single(line => line.Contains("disk full"));
            Assert.Contains("123576604=" + typeof(CrashHandler).Assembly.GetName().Version, entry);
            Assert.Contains("123576613=" + CustomerName, entry);
        }

        /// <summary>
        /// As MainForm_Shown does on sign-in with the stand-in's customer, whose licence check
        /// would end the program; gives that customer's container, emptied.
        /// </summary>
        private static BlobContainerClient SignInBehindTheLicenceCheck()
        {
            MainForm.userName = UserName;
            MainForm.password = Serial;
            using (var client = new SasServiceClient(UserName, Serial))
            {
                MainForm.currentCustomer = client.GetServiceClient().CallService(service => service.GetCustomer());
            }
            var container = new BlobServiceClient("UseDevelopmentStorage=true").GetBlobContainerClient(
                BackupHelper.GetContainerName(MainForm.currentCustomer.CustomerName, MainForm.currentCustomer.BackupContainerGuid.Value));
            container.CreateIfNotExists();
            foreach (var blob in container.GetBlobs())
            {
                container.DeleteBlob(blob.Name);
            }
            return container;
        }

        /// <summary>Runs the program as it starts, answering each dialog it opens; gives those dialogs.</summary>
        private static List<Form> RunMainForm(SessionState session)
        {
            var opened = new List<Form>();
            UiThread.Run(() =>
            {
                using (AnswerDialogs(opened))
                {
                    Application.Run(new MainForm(session));
                }
            });
            return opened;
        }

        /// <summary>
        /// Shows the page in a window, answering each dialog as it opens, until done says so with
        /// no dialog left to return from. Gives the dialogs opened.
        /// </summary>
        private static List<Form> RunPage<T>(Func<T> make, Action<Form, T> prepare, Func<T, List<Form>, bool> done) where T : Control
        {
            var opened = new List<Form>();
            UiThread.Run(() =>
            {
                var page = make();
                var host = new XtraForm { ClientSize = new System.Drawing.Size(600, 400) };
                page.Dock = DockStyle.Fill;
                host.Controls.Add(page);
                prepare(host, page);
                using (AnswerDialogs(opened))
                using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
                {
                    timer.Tick += (sender, e) =>
                    {
                        if (Environment.TickCount - lastAnswer > 500 && done(page, opened) && !Application.OpenForms.Cast<Form>().Any(form => form.Modal))
                            host.Close();
                    };
                    timer.Start();
                    Application.Run(host);
                }
            });
            return opened;
        }

        /// <summary>When a dialog was last answered: the code that opened it returns shortly after.</summary>
        private static int lastAnswer;

        /// <summary>
        /// Answers the innermost dialog as it opens: its OK button where it has one (the restore
        /// dialog's is the one that does not cancel), else it is closed; one that stays open under
        /// another is closed once that one is gone, unless its OK works on.
        /// </summary>
        private static IDisposable AnswerDialogs(List<Form> opened)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            var clicked = new List<Form>();
            timer.Tick += (sender, e) =>
            {
                var dialog = Application.OpenForms.Cast<Form>().LastOrDefault(form => form.Modal && form.Visible);
                if (dialog == null)
                    return;
                lastAnswer = Environment.TickCount;
                if (clicked.Contains(dialog))
                    return;
                var ok = opened.Contains(dialog) ? null : FindAll<Button>(dialog).FirstOrDefault(button => button.DialogResult == DialogResult.OK || dialog is DatabaseRestoreForm && button != dialog.CancelButton);
                if (!opened.Contains(dialog))
                    opened.Add(dialog);
                if (ok != null)
                {
                    clicked.Add(dialog);
                    ok.PerformClick();
                }
                else
                    dialog.Close();
            };
            timer.Start();
            return timer;
        }

        private static T Find<T>(Control parent) where T : Control
        {
            return FindAll<T>(parent).First();
        }

        private static IEnumerable<T> FindAll<T>(Control parent) where T : Control
        {
            return parent.Controls.OfType<T>().Concat(parent.Controls.Cast<Control>().SelectMany(FindAll<T>));
        }
    }

    /// <summary>
    /// The one thread the tests' windows run on, in turn. Under Mono the first control made in the
    /// process binds the thread that every background worker reports back to, so a test that makes
    /// controls makes them here.
    /// </summary>
    public static class UiThread
    {
        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        static UiThread()
        {
            var thread = new Thread(() =>
            {
                WindowsFormsSynchronizationContext.AutoInstall = false;
                var marshal = new Control();
                marshal.CreateControl();
                SynchronizationContext.SetSynchronizationContext(new UiContext(marshal));
                foreach (var action in work.GetConsumingEnumerable())
                {
                    action();
                }
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static void Run(Action action)
        {
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try
                    {
                        // Application.Exit, on any thread, leaves this one a quit message that
                        // would end the next window's loop at once.
                        Application.DoEvents();
                        action();
                    }
                    catch (Exception exception)
                    {
                        error = exception;
                    }
                    done.Set();
                });
                Assert.True(done.Wait(TimeSpan.FromMinutes(2)), "the window did not close");
            }
            if (error != null)
            {
                throw new TargetInvocationException(error);
            }
        }
    }

    /// <summary>
    /// The UI thread's context, as Windows Forms' own but for one thing: under Mono an HTTP call
    /// that the program waits for on its UI thread (its sign-in and token calls) now and then posts
    /// a task's continuation there and waits for ever. Task continuations run on the thread pool;
    /// everything else, background workers' reports among them, runs on the UI thread.
    /// </summary>
    public sealed class UiContext : SynchronizationContext
    {
        private readonly Control marshal;

        public UiContext(Control marshal)
        {
            this.marshal = marshal;
        }

        public override void Post(SendOrPostCallback callback, object state)
        {
            if (callback.Method.DeclaringType.Namespace == "System.Threading.Tasks")
                ThreadPool.QueueUserWorkItem(_ => callback(state));
            else
                marshal.BeginInvoke(callback, state);
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }
    }
}
