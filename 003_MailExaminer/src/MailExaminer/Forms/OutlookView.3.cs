using System.Windows.Forms;
using System.Data.OracleClient;

using System.Security.Permissions;

using AxDSOFramer;

using log4net;

using PDFView;
using IWriter;
using Reader;
using Reader2;
using clsSearch;

using GalneVan.Forms;
using GalneVan.Enums;
using GalneVan.Helper;
using GalneVan.Classes;
using GalneVan.Constants;
using GalneVan.Tools.SysForm;
using GalneVan.Tools.SysGrid;
using GalneVan.Helpers.MVP_Helper;

using TORTEZA.MVP_Common.MessagingHelper;
using TORTEZA.CRU;
using TORTEZA.SysMessagingItems;
using TORTEZA.SysMessagingPreviewList;

using MailExaminer.UIHelper;
using MailExaminer.Widgets;
using MailExaminer.Classes;
using MailExaminer.Forms;
using MailExaminer.UserControls;
using MailExaminer.OfficeDocumentParser;

using UIGadgets;
using System.Data.SqlClient;
using TORTEZA.CRU.Exceptions;
using Interop.ADOX;
using SQLite.NET;
using TORTEZA.EDM_Exchange;
using MailExaminer.FormControls.Classes;
using GalneVan.Properties;


namespace MailExaminer.Forms
{
    /// <summary>
    /// Main Form - This is the form served as entry point.
    /// </summary>
    public partial class OutlookView : SysForm
    {
    }
}
