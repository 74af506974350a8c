using System.Windows.Forms;

using System.Security.Permissions;

using AxDSOFramer;

using log4net;


using GalneVan.Tools.SysForm;

using TORTEZA.SysMessagingItems;

using MailExaminer.Classes;
using MailExaminer.Forms;
using MailExaminer.UserControls;

using System.Data.SqlClient;


namespace MailExaminer.Forms
{
    /// <summary>
    /// Main Form - This is the form served as entry point.
    /// </summary>
    public partial class OutlookView : SysForm
    {
    }
}
