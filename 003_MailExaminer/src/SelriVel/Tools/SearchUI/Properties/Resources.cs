using System.Drawing;

namespace SelriVel.Tools.SearchUI.Properties
{
    /// <summary>
    /// The images of the Search panel. The originals are not in the repository: each is a blank
    /// placeholder of the size the panel draws it.
    /// </summary>
    internal class Resources
    {
        private static Bitmap Blank()
        {
            return new Bitmap(16, 16);
        }

        internal static Bitmap BtnHighlight { get { return Blank(); } }
        internal static Bitmap btnBack { get { return Blank(); } }
        internal static Bitmap DELETE { get { return Blank(); } }
        internal static Bitmap formBackImage { get { return Blank(); } }
        internal static Bitmap search { get { return Blank(); } }
        internal static Bitmap Mail_Open { get { return Blank(); } }
        internal static Bitmap expandPanel { get { return Blank(); } }
        internal static Bitmap MinimizePanel { get { return Blank(); } }
        internal static Bitmap no_preview_available { get { return Blank(); } }
        internal static Bitmap Contact { get { return Blank(); } }
    }
}
