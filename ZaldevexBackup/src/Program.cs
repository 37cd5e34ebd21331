/*
 * Starts the desktop application by running service registration, crash-handler, TLS and startup
 * setup, then turning up to four positional arguments into a SessionState that is handed to
 * MainForm.
 */
using System;
using System.Security.Permissions;
using System.Windows.Forms;

public sealed class Program
{
	[STAThread]
	[SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.ControlAppDomain)]
	public static void Main(string[] args)
	{
		ContainerSetup.RegisterServices();
		CrashHandler.RegisterHandlers();
		TlsConfiguration.EnableTls12();
		Startup.Initialize();
		SessionState abqcsDetails = GetAbqcsDetails(args);
		Application.EnableVisualStyles();
		Application.SetCompatibleTextRenderingDefault(defaultValue: false);
		Application.Run(new MainForm(abqcsDetails));
	}

	private static SessionState GetAbqcsDetails(string[] args)
	{
		SessionState sessionState = new SessionState();
		// More than four arguments prints a looked-up message and exits with code 1 before any
		// value is stored.
		if (args.Length > 4)
		{
			Console.WriteLine(StringResources.Lookup(123577203));
			Environment.Exit(1);
		}
		if (args.Length >= 1)
		{
			sessionState.SetUserName(args[0]);
		}
		if (args.Length >= 2)
		{
			sessionState.SetPassword(args[1]);
		}
		if (args.Length >= 3)
		{
			sessionState.SetSelectedSection(args[2]);
		}
		if (args.Length >= 4)
		{
			// The fourth argument must parse as a bool, such as "true"; otherwise the process
			// exits with code 1.
			if (!bool.TryParse(args[3], out var rememberCredentials))
			{
				Console.WriteLine(StringResources.Lookup(123577203));
				Environment.Exit(1);
			}
			sessionState.SetRememberCredentials(rememberCredentials);
		}
		return sessionState;
	}
}
