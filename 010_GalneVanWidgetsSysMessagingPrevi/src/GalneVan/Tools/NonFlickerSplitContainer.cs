using System;
using System.Reflection;
using System.Windows.Forms;
using GalneVan.Widgets.SysMessagingPreviewList;

namespace GalneVan.Tools
{
    /// <summary>
    ///     The Microsoft SplitContainer can be a little annoying when it
    ///     draws itself while being resized or when a window underneath
    ///     it is dragged across the SplitContainer,
    ///     this class attempts to solve this issue.
    /// </summary>
    public class NonFlickerSplitContainer : SplitContainer
    {
        private static string CLASS_NAME;

        static NonFlickerSplitContainer()
        {
            CLASS_NAME = "NonFlickerSplitContainer";
        }

        public NonFlickerSplitContainer()
        {
            try
            {
                // The static field is shared by every instance, so each constructor overwrites it
                // with its own type name.
                CLASS_NAME = Convert.ToString(GetType().Name);
                // User paint, painting only in WM_PAINT and double buffering together stop the
                // separate erase and paint passes that flicker.
                SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
                // SetStyle is protected on Control, so reflection is the only way to set the same
                // styles on Panel1 and Panel2 from here.
                var method = typeof(Control).GetMethod("SetStyle", BindingFlags.Instance | BindingFlags.NonPublic);
                var args = new object[] { ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true };
                method.Invoke(Panel1, args);
                method.Invoke(Panel2, args);
            }
            catch (Exception ex)
            {
                MainUserControl.LogError(CLASS_NAME, "NonFlickerSplitContainer", ex);
            }
        }
    }
}
