/*
 * Wraps a native DXF library. A handle created from a file is owned by one instance and released
 * at most once, by Dispose or by the finalizer. Reading or saving layers builds a native layer
 * list with CreateDXFLayers, copies its struct into managed memory, passes that copy by reference
 * to the native call, and frees the list in a finally block. CreateImageFromFile needs no handle:
 * it draws a DXF file by path onto a new bitmap through a GDI device context.
 */
using System;
using System.Runtime.InteropServices;

namespace DorraLor.Core.FPPro
{
    public class FPProDXFFile : IDisposable
    {
#pragma warning disable 649 // struttura usata da C++
        /// <summary>
        /// Sequential layout matches the native struct. item is the number of layers and name
        /// points to an array of that many string pointers.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct DXFLAYERS
        {
            public Int32 item;
            // List of IntPtrs each referencing a string
            public IntPtr name;
        }
#pragma warning restore 649
        [DllImport("MDxf3LibW.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr CreateDXF(string dxfFile, string filterLayer, Int32 applyCS, Int32 filterText);
        [DllImport("MDxf3LibW.dll")]
        private static extern void FreeDXF(IntPtr dxf);
        [DllImport("MDxf3LibW.dll")]
        private static extern IntPtr CreateDXFLayers(string[] layersName, Int32 count);
        [DllImport("MDxf3LibW.dll")]
        private static extern void FreeDXFLayers(IntPtr layers);
        [DllImport("MDxf3LibW.dll", CharSet = CharSet.Unicode)]
        private static extern Int32 ReadDXFLayers(IntPtr dxf, ref DXFLAYERS layers);
        [DllImport("MDxf3LibW.dll", CharSet = CharSet.Unicode)]
        private static extern Int32 SaveDXFLayers(IntPtr dxf, ref DXFLAYERS layers, string destFolder, Int32 saveAttributes);
        [DllImport("MDxf3LibW.dll", CharSet = CharSet.Unicode)]
        private static extern Int32 DrawDXF(IntPtr hdc, Int32 x, Int32 y, Int32 width, Int32 height, string dxfFile, Int32 orientation, Int32 leftRight, Int32 upDown, double rotate, string LayerNames = null);

        public static FPProDXFFile CreateFromFile(string dxfFile, string layer, bool orientation, bool filterText)
        {
            // orientation is passed as the native applyCS argument, and both flags become 1 or 0.
            var handle = CreateDXF(dxfFile, layer, orientation ? 1 : 0, filterText ? 1 : 0);

            // If the constructor rejects the handle, FreeDXF is still tried on it, its own failure
            // is swallowed, and the constructor's exception is rethrown.
            try
            {
                return new FPProDXFFile(handle);
            }
// ReSharper disable once EmptyGeneralCatchClause
            catch
            {
                try { FreeDXF(handle); }
// ReSharper disable once EmptyGeneralCatchClause
                catch { }
                throw;
            }
        }
        /// <summary>
        /// Set by CleanUp so that FreeDXF runs at most once across Dispose and the finalizer.
        /// </summary>
        bool _disposed;
        private readonly IntPtr _hDXF = IntPtr.Zero;

        private FPProDXFFile(IntPtr hDXF)
        {
            // A zero handle means CreateDXF returned no object, so construction stops here.
            if (hDXF == IntPtr.Zero)
                throw new ArgumentNullException("hDXF", "FPProDXFFile Handle not valid");
            _hDXF = hDXF;
        }

        ~FPProDXFFile()
        {
            CleanUp();
        }

        private void CleanUp()
        {
            if (!_disposed)
            {
                FreeDXF(_hDXF);
                _disposed = true;
            }
        }

        public string[] ReadLayers()
        {
            var hLayers = CreateDXFLayers(null, 0);
            if (hLayers == IntPtr.Zero)
                throw new ApplicationException("CreateDXFLayers() failed in FPProDXFFile.ReadLayers()");
            try
            {
                // The native list is created empty, and ReadDXFLayers fills this managed copy. Its
                // count and pointer array are read before the list is freed.
                var layers = (DXFLAYERS)Marshal.PtrToStructure(hLayers, typeof(DXFLAYERS));
                var retCode = ReadDXFLayers(_hDXF, ref layers);
                if (retCode < 0)
                    throw new ApplicationException(String.Format("ReadDXFLayers() failed in FPProDXFFile.ReadLayers() with error {0}", retCode));
                var lstLayers = new string[layers.item];
                for (var i = 0; i < layers.item; i++)
                    lstLayers[i] = Marshal.PtrToStringAnsi(Marshal.ReadIntPtr(layers.name, IntPtr.Size * i));
                return lstLayers;
            }
            finally
            {
                try { FreeDXFLayers(hLayers); }
// ReSharper disable once EmptyGeneralCatchClause
                catch { }
            }
        }

        public void SaveLayers(string destFolder, string[] layers, bool saveAttributes)
        {
            // A null array is passed as a count of 0.
            var hLayers = CreateDXFLayers(layers, layers != null ? layers.Length : 0);
            if (hLayers == IntPtr.Zero)
                throw new ApplicationException("CreateDXFLayers() failed in FPProDXFFile.SaveLayers()");
            try
            {
                // The struct is copied out of native memory so it can be passed by reference to
                // SaveDXFLayers.
                var dxfLayers = (DXFLAYERS)Marshal.PtrToStructure(hLayers, typeof(DXFLAYERS));
                var retCode = SaveDXFLayers(_hDXF, ref dxfLayers, destFolder, saveAttributes ? 1 : 0);
                if (retCode < 0)
                    throw new ApplicationException(String.Format("SaveDXFLayers() failed in FPProDXFFile.SaveLayers() with error {0}", retCode));
            }
            finally
            {
                try { FreeDXFLayers(hLayers); }
// ReSharper disable once EmptyGeneralCatchClause
                catch { }
            }
        }
        /// <summary>
        /// Draws the DXF file through the native DrawDXF onto a white bitmap of the given size.
        /// </summary>
        public static System.Drawing.Image CreateImageFromFile(string dxfFile, int width, int height, bool orientation, bool leftRight, bool upDown, double rotate)
        {
            var image = new System.Drawing.Bitmap(width, height);
            using (var graphics = System.Drawing.Graphics.FromImage(image))
            {
                // The background is cleared before GetHdc, because the native call paints only the
                // drawing over the full width by height area from the origin.
                graphics.Clear(System.Drawing.Color.White);
                var hdc = graphics.GetHdc();
                try
                {
                    DrawDXF(hdc, 0, 0, width, height, dxfFile, orientation ? 1 : 0, leftRight ? 1 : 0, upDown ? 1 : 0, rotate);
                }
                finally
                {
                    // The device context must be released before the Graphics object is disposed.
                    // The caller owns the returned bitmap.
                    graphics.ReleaseHdc(hdc);
                }
            }
            return image;
        }
        public void Dispose()
        {
            try { CleanUp(); }
// ReSharper disable once EmptyGeneralCatchClause
            catch { }
            // SuppressFinalize stops the finalizer from releasing the handle a second time.
            GC.SuppressFinalize(this);
        }
    }
}
