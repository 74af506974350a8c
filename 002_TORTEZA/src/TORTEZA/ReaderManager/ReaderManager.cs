using System;
using System.Reflection;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader.Reader2;

namespace TORTEZA.ReaderManager
{
	/// <summary>
	/// Loads reader plug-ins: the DLL and the factory class named in the reader catalogue.
	/// </summary>
	public class ReaderManager
	{
		#region Public Functions
		/// <summary>
		/// Loads the assembly p_strDllPath, creates its factory p_strClassName (the full name of an
		/// <see cref="IReaderFactory2"/>) and hands the parameters on to it.
		/// </summary>
		/// <param name="p_strDllPath">The reader plug-in DLL.</param>
		/// <param name="p_strClassName">The factory class (ClassName in Reader.xml).</param>
		/// <param name="p_objParams">{ CreateParam, key }.</param>
		/// <returns>The reader (an IReader2), or null if the factory made none.</returns>
		public object GetReader(string p_strDllPath, string p_strClassName, object[] p_objParams)
		{
			Type objFactoryType = Assembly.LoadFrom(p_strDllPath).GetType(p_strClassName, true);
			IReaderFactory2 objFactory = (IReaderFactory2)Activator.CreateInstance(objFactoryType, true);
			return objFactory.CreateInstance((CreateParam)p_objParams[0], (string)p_objParams[1]);
		}
		#endregion
	}
}
