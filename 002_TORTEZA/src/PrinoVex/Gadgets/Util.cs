using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace PrinoVex.Gadgets
{
	/// <summary>
	/// The buttons of an alert; the callers spell some of them several ways.
	/// </summary>
	public enum Choice
	{
		OK,
		YesNo,
		Ok = OK,
		Okay = OK,
		Default = OK,
		YESNO = YesNo
	}

	/// <summary>
	/// The icon of an alert; the callers spell some of them several ways.
	/// </summary>
	public enum IconType
	{
		Information,
		Warning,
		Error,
		Question,
		Info = Information,
		WARNING = Warning,
		Alert = Warning,
		ERROR = Error,
		Stop = Error,
		QMark = Question
	}

	/// <summary>
	/// Message dialogs and process helpers used by the program's screens.
	/// </summary>
	public static class Util
	{
		/// <summary>
		/// Shows p_strText in a message dialog titled with the product name and returns the
		/// button the user pressed.
		/// </summary>
		public static DialogResult ShowAlert(string p_strCompanyName, string p_strProductName, string p_strText, Choice p_objChoice, IconType p_objIconType)
		{
			MessageBoxButtons objButtons = p_objChoice == Choice.YesNo ? MessageBoxButtons.YesNo : MessageBoxButtons.OK;
			MessageBoxIcon objIcon = p_objIconType == IconType.Warning ? MessageBoxIcon.Warning
				: p_objIconType == IconType.Error ? MessageBoxIcon.Error
				: p_objIconType == IconType.Question ? MessageBoxIcon.Question
				: MessageBoxIcon.Information;
			return MessageBox.Show(p_strText, p_strProductName, objButtons, objIcon);
		}

		/// <summary>
		/// Ends every running process of the given name (e.g. the program's own on exit).
		/// </summary>
		public static void FindAndKillProcess(string p_strProcessName)
		{
			foreach (Process objProcess in Process.GetProcessesByName(p_strProcessName))
			{
				objProcess.Kill();
			}
		}

		/// <summary>
		/// Shows the product's name, version, web address and copyright year.
		/// </summary>
		public static void ShowAboutUs(string p_strProductName, string p_strVersion, string p_strUrl, int p_iYear)
		{
			MessageBox.Show(p_strProductName + "\nVersion " + p_strVersion + "\n" + p_strUrl + "\nCopyright " + p_iYear,
				"About " + p_strProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
	}
}
