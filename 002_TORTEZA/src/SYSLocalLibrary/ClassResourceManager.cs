using System.Globalization;
using System.Reflection;
using System.Resources;

namespace SYSLocalLibrary
{
	/// <summary>
	/// Reads the localised texts of a string table (e.g. "MailExaminer.MailExaminer") shipped as
	/// resources in an assembly; each language ("en-US", "ja") in its satellite assembly.
	/// </summary>
	public class ClassResourceManager
	{
		#region Variables
		private ResourceManager m_objResourceManager;
		#endregion

		#region Constructor
		/// <summary>
		/// p_strBaseName: the root name of the resources, p_objAssembly: the assembly holding them.
		/// </summary>
		public ClassResourceManager(string p_strBaseName, Assembly p_objAssembly)
		{
			m_objResourceManager = new ResourceManager(p_strBaseName, p_objAssembly);
		}
		#endregion

		#region Methods
		/// <summary>
		/// The text of p_strKey in the language p_strLanguage (a culture name such as "en-US" or
		/// "ja"); a language with no table falls back to the neutral (English) one.
		/// </summary>
		public string GetString(string p_strKey, string p_strLanguage)
		{
			return m_objResourceManager.GetString(p_strKey, CultureInfo.GetCultureInfo(p_strLanguage));
		}
		#endregion
	}
}
