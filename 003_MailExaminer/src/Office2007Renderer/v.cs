/*
 * Three small scope guards for GDI+ drawing. Each one saves a Graphics setting in its constructor,
 * changes it, and puts the saved value back in Dispose, so they belong in using blocks around a
 * drawing step. UseClipping narrows the clip to the intersection of the current clip with a path
 * or region, so nested guards only ever shrink the drawable area. Nested guards must be disposed
 * in reverse order of creation, since each one restores exactly the value it saw.
 */
using System;
using System.Linq;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace Office2007Renderer
{
    /// <summary>
    /// clip using a graphics path and return original region
    /// on dispose
    /// </summary>
    public class UseClipping : IDisposable
    {
        Graphics _g;
        Region _old;

        /// <summary>
        /// use graphic path
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public UseClipping(Graphics g, GraphicsPath path)
        {
            this._g = g;
            this._old = g.Clip;
            // Intersecting a clone leaves the saved region unchanged, so Dispose can put it back
            // as it was.
            Region newClip = this._old.Clone() as Region;
            newClip.Intersect(path);
            this._g.Clip = newClip;
        }

        /// <summary>
        /// use region
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public UseClipping(Graphics g, Region region)
        {
            this._g = g;
            this._old = g.Clip;
            Region newClip = this._old.Clone() as Region;
            newClip.Intersect(region);
            this._g.Clip = newClip;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // Restores the saved clip object itself, which undoes this guard's narrowing and any
            // clip set inside the block.
            this._g.Clip = this._old;
        }
    }

    /// <summary>
    /// set smoothing mode, return original on dispose
    /// </summary>
    public class UseAntiAlias : IDisposable
    {
        Graphics _g;
        SmoothingMode _old;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public UseAntiAlias(Graphics g)
        {
            this._g = g;

            // The previous mode is stored before switching, so Dispose restores whatever the
            // caller had rather than a fixed default.
            this._old = this._g.SmoothingMode;
            this._g.SmoothingMode = SmoothingMode.AntiAlias;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            this._g.SmoothingMode = this._old;
        
        }
    }

    /// <summary>
    /// set text rendering hint, return original on dispose
    /// </summary>
    public class UseClearTypeGridFit : IDisposable
    {
        Graphics _g;
        TextRenderingHint _old;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public UseClearTypeGridFit(Graphics g)
        {
            this._g = g;
            // Same pattern for text: the caller's hint comes back on Dispose.
            this._old = this._g.TextRenderingHint;
            this._g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            this._g.TextRenderingHint = this._old;
        }

    }
}
