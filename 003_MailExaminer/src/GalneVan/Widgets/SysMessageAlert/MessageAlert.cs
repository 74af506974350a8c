using System;

namespace GalneVan.Widgets.SysMessageAlert
{
    /// <summary>
    /// Enum to store the Alert Message Type
    /// </summary>
    public enum MessageAlertType
    {
        /// <summary>
        /// Error MEssage
        /// </summary>
        ERROR = 0,

        /// <summary>
        /// Warning Message
        /// </summary>
        WARNING,

        /// <summary>
        /// Informational Message
        /// </summary>
        INFORMATION,

        /// <summary>
        /// Question Message
        /// </summary>
        QUESTION
    }

    /// <summary>
    /// Button Chioice
    /// </summary>
    public enum Choice
    {
        /// <summary>
        /// Show Yes No Button
        /// </summary>
        YESNO,

        /// <summary>
        /// Show Yes Button
        /// </summary>
        YES,

        /// <summary>
        /// Show No Button
        /// </summary>
        NO,

        /// <summary>
        /// Show OK Button
        /// </summary>
        OK
    }

    /// <summary>
    /// Brand Name
    /// </summary>
    public enum BRAND_NAME
    {
        /// <summary>
        /// The values start at 1, so a default of 0 matches no brand.
        /// </summary>
        PRINOVEX = 1,

        QUARENOR = 2,

        SYNOMEX = 3
    }

}
