using System;
using System.Windows.Forms;
using MailExaminer.Forms;

namespace MailExaminer
{
	internal static class Program
	{
		/// <summary>
		/// Starts the examiner with its main window, OutlookView.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new OutlookView());
		}
	}
}
