using System;
using log4net;
using System.Runtime.CompilerServices;

namespace Logger
{
	/// <summary>
	/// Writes the errors, information and debug texts of one part to a log4net logger of the
	/// given name.
	/// </summary>
	public class ExceptionLogger
	{
		#region Variables
		private ILog m_objLogFile;
		#endregion

		#region Constructor
		/// <summary>
		/// log4net takes its settings from the application's config file, once.
		/// </summary>
		static ExceptionLogger()
		{
			log4net.Config.XmlConfigurator.Configure();
		}

		/// <summary>
		/// Creates the logger named p_strLoggerName.
		/// </summary>
		public ExceptionLogger(string p_strLoggerName)
		{
			m_objLogFile = LogManager.GetLogger(p_strLoggerName);
		}
		#endregion

		#region Methods
		/// <summary>
		/// LOGS ERROR
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void LogError(string P_ClassName, string P_MethodName, Exception P_ExObj)
		{
			m_objLogFile.Error(P_ClassName + " -> " + P_MethodName + "() : " + P_ExObj.Message, P_ExObj);
		}

		/// <summary>
		/// LOGS ERROR with the place in the method where it happened.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void LogError(string P_ClassName, string P_MethodName, string P_Place, Exception P_ExObj)
		{
			m_objLogFile.Error(P_ClassName + " -> " + P_MethodName + "() [" + P_Place + "] : " + P_ExObj.Message, P_ExObj);
		}

		/// <summary>
		/// LOGS ERROR message
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void LogError(string P_ClassName, string P_MethodName, string P_ErrorMsg)
		{
			m_objLogFile.Error(P_ClassName + " -> " + P_MethodName + "() : " + P_ErrorMsg);
		}

		/// <summary>
		/// LOGS INFORMATION
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void LogInformation(string p_Info)
		{
			m_objLogFile.Info(p_Info);
		}

		/// <summary>
		/// LOGS DEBUG
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void LogDebug(string p_DebugInfo)
		{
			m_objLogFile.Debug(p_DebugInfo);
		}
		#endregion
	}
}
