/*
 * Holds shared string constants: a missing-file warning, the mail file extension, a backslash path
 * separator, a default file name and a control file name.
 */
namespace MailExaminer.Classes
{
	public class MESSAGE
	{
		public const string WARNINGS_FILE_NOT_EXISTS = "File does not Exists.";
		public const string EML_FILE_EXTENSION = ".eml";
		public const string PATH_SEPARATOR = "\\";
		public const string UNTITLED_FILE_NAME = "Untitled";
		public const string DSO_FRAMER_DLL_NAME = "dsoframer.ocx";

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public MESSAGE()
		{
		}
	}
}
