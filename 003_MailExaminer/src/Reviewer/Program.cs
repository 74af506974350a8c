/*
 * Starts the Windows Forms main form on an STA thread, unless another process with the same name
 * is already running, in which case it exits at once.
 */
using System;
using System.Windows.Forms;

namespace Reviewer
{
	internal static class Program
	{
		public const string CLASS_NAME = "Program";

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[STAThread]
		static void Main()
		{
			if (CheckIfAppRunning())
			{
				return;
			}
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new FrmMain());
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static bool CheckIfAppRunning()
		{
			try
			{
				string processName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
				System.Diagnostics.Process[] processesByName = System.Diagnostics.Process.GetProcessesByName(processName);
				// The result includes this process, so more than one entry means another copy
				// runs.
				if (1 < processesByName.Length)
				{
					return true;
				}
				return false;
			}
			catch (System.Exception)
			{
				// A failed query lets startup go on.
				return false;
			}
		}

		public static Logger.ExceptionLogger m_objLogFile = new Logger.ExceptionLogger("");
	}
}
