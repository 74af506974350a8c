using System;
using Logger;

namespace GalneVan.Widgets.SysMessagingPreviewList
{
    /// <summary>
    /// Holds the logger every control of this library reports its errors through.
    /// </summary>
    public class MainUserControl
    {
        private static ExceptionLogger m_objLogFile = new ExceptionLogger("");

        public static void LogError(string p_strClassName, string p_strMethodName, Exception p_objException)
        {
            m_objLogFile.LogError(p_strClassName, p_strMethodName, p_objException);
        }
    }
}
