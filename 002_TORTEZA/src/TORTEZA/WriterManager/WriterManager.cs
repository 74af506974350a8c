using System;
using System.Reflection;
using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;

namespace TORTEZA.WriterManager
{
	/// <summary>
	/// Loads writer plug-ins: the DLL and the factory class named in the writer catalogue.
	/// </summary>
	public class WriterManager
	{
		#region Public Functions
		/// <summary>
		/// Loads the assembly p_strDllPath, creates its factory p_strClassName (the full name of an
		/// <see cref="IWriterFactory"/>) and hands the parameters on to it.
		/// </summary>
		/// <param name="p_strDllPath">The writer plug-in DLL.</param>
		/// <param name="p_strClassName">The factory class (ClassName in Writer.xml).</param>
		/// <param name="p_objParams">{ CreateWriterParams }.</param>
		/// <returns>The writer (an IWriter), or null if the factory made none.</returns>
		public object GetWriter(string p_strDllPath, string p_strClassName, object[] p_objParams)
		{
			Type objFactoryType = Assembly.LoadFrom(p_strDllPath).GetType(p_strClassName, true);
			IWriterFactory objFactory = (IWriterFactory)Activator.CreateInstance(objFactoryType, true);
			return objFactory.CreateInstance((CreateWriterParams)p_objParams[0]);
		}
		#endregion
	}
}
