using System;
using System.Collections.Generic;
using log4net;
using System.Runtime.CompilerServices;


namespace SysLicensGeneration
{
    /// <summary>
    /// Static wrapper around one log4net logger named "FollowMe"; every level is written with
    /// Error.
    /// </summary>
    internal class ExceptionLogger
    {
        private static ILog m_objLogFile;


        static ExceptionLogger()
        {
            m_objLogFile = LogManager.GetLogger("FollowMe");
        }

        /// <summary>
        /// CONFIGURE EXCEPTION
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ConfigureLogFile()
        {
            // Reads log4net settings from the application config file; until this runs the logger
            // may have no appenders.
            try
            {
                // Configure log4net using the .config file
                log4net.Config.XmlConfigurator.Configure();
            }
            catch (Exception ex)
            {
                LogError("ExceptionLogger", "ConfigureLogFile", ex);
            }

        }

        /// <summary>
        /// LOGS ERROR
        /// </summary>
        /// <param name="P_ClassName">CLASS NAME</param>
        /// <param name="P_MethodName">METHOD NAME</param>
        /// <param name="P_ExObj">EXCEPTION MESSAGE AND INSTANCE OF EXCEPTION</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogError(string P_ClassName, string P_MethodName, Exception P_ExObj)
        {
            try
            {

                // An empty line goes before each entry to separate it in the log.
                m_objLogFile.Error("");
                m_objLogFile.Error(P_ClassName + " -> " + P_MethodName + "() : " + P_ExObj.Message);
                m_objLogFile.Error("Stack Strace :: " + P_ExObj.StackTrace);
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// LOGS ERROR
        /// </summary>
        /// <param name="p_DebugInfo"> ERROR STR</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogDebug(string p_DebugInfo)
        {
            try
            {
                // Send a simple log message.
                m_objLogFile.Error("Debug -> " + p_DebugInfo);

            }
            catch (Exception ex)
            {
                LogError("ExceptionLogger", "LogDebug", ex);
            }
        }

        /// <summary>
        /// LOGS INFORMATION
        /// </summary>
        /// <param name="p_Info">INFO STR</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogInformation(string p_Info)
        {
            try
            {
                // Written at Error level, so this shows even when the Info level is filtered out.
                m_objLogFile.Error("Information  :: " + p_Info);

            }
            catch (Exception ex)
            {
                LogError("ExceptionLogger", "LogInformation", ex);
            }
        }

    }
}
