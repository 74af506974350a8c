// Stand-in for AxInterop.DSOFramer (the DSOFramer ActiveX Office-document viewer, which needs
// Office on Windows and is not rebuilt here): Open always fails, so callers fall back to their
// "no preview available" path, as they do where the viewer is not installed.
using System;
using System.Windows.Forms;

namespace AxDSOFramer
{
    public class AxFramerControl : Control
    {
        public void Open(object p_objDocument)
        {
            throw new NotSupportedException("No Office document viewer is available.");
        }

        public void Close()
        {
        }
    }
}
