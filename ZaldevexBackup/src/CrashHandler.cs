/*
 * Routes unhandled exceptions from the WinForms UI thread and from the application domain into
 * NLog error entries that carry the version string and a shared user context. RegisterHandlers
 * must run first to hook both sources, and each handler reads whatever SetUserContext stored most
 * recently.
 */
using DevExpress.XtraEditors;
using System;
using System.Threading;
using System.Windows.Forms;

public sealed class CrashHandler {
	/// <summary>
	/// Process-wide value shared by both handlers; when it is null they log a fixed looked-up
	/// fallback instead.
	/// </summary>
	private static string userContext;
	public CrashHandler() {
	}
	public static string GetUserContext() {
		return userContext;
	}
	public static void SetUserContext(string context) {
		userContext = context;
	}
	public static void RegisterHandlers() {
		Application.ThreadException += new ThreadExceptionEventHandler(OnThreadException);
		// CatchException sends UI-thread exceptions to ThreadException instead of the domain
		// handler; WinForms rejects this call once a window exists, so RegisterHandlers must run
		// before any form is created.
		Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
		AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);				

	}
	private static void OnThreadException(object sender, ThreadExceptionEventArgs e) {
		Exception exception = e.Exception;
		if (exception == null) {
			return;
		}

		string version = VersionInfo.GetVersionString();
		NLog.Fluent.Log.Error(StringResources.Lookup(123576931)).Message(StringResources.Lookup(123577087) + exception.Message).Exception(exception).Property((object)StringResources.Lookup(123576604), (object)version).Property((object)StringResources.Lookup(123576586), (object)StringResources.Lookup(123576636)).Property((object)StringResources.Lookup(123576613), (object)(GetUserContext() ?? StringResources.Lookup(123576658))).Write(StringResources.Lookup(123576647), StringResources.Lookup(123576931), 35);
		// Exit runs only after the entry is written, so a logged UI-thread fault ends the
		// application.
		Application.Exit();
	}
	private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e) {
		Exception exception = (Exception)e.ExceptionObject;
		string version = VersionInfo.GetVersionString();

		// Unlike the UI-thread path, this handler logs without calling Exit.
		NLog.Fluent.Log.Error(StringResources.Lookup(123576931)).Message(StringResources.Lookup(123576677) + exception.Message).Exception(exception).Property((object)StringResources.Lookup(123576604), (object)version).Property((object)StringResources.Lookup(123576586), (object)StringResources.Lookup(123576636)).Property((object)StringResources.Lookup(123576765), (object)(GetUserContext() ?? StringResources.Lookup(123576658))).Write(StringResources.Lookup(123576795), StringResources.Lookup(123576931), 48);
	}
}
