/*
 * An empty user control whose only member is a parameterless constructor.
 */
using System.Windows.Forms;

namespace GalneVan.Widgets.SysMessagingPreviewList.Calendar
{
    internal class CalendarListView : UserControl
    {
        public CalendarListView()
        {
        }
    }
}
