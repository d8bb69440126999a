/*
 * Wraps a handle from a native DXF library and frees it exactly once. CreateFromFile opens the
 * file through CreateDXF. If building the wrapper fails, it releases the handle again. ReadLayers
 * and SaveLayers each follow the same steps: allocate a native layer list, copy its header into a
 * managed struct, pass that struct to the read or save call, and free the list in a finally block.
 * Dispose and the finalizer both route through CleanUp, which is guarded by _disposed.
 */
using System;
using System.Runtime.InteropServices;

namespace DorraLor.Core.FPPro
{
	public class FPProDXFFile :  IDisposable
    {
		/// <summary>
		/// Set after the first FreeDXF so that Dispose followed by finalization, or repeated
		/// Dispose calls, never free the handle twice.
		/// </summary>
		bool _disposed;

        public static FPProDXFFile CreateFromFile(string dxfFile, string layer, bool orientation, bool filterText)
		{
			IntPtr hDxf = CreateDXF(dxfFile, layer, orientation ? 1 : 0, filterText ? 1 : 0);
			try
			{
				return new FPProDXFFile(hDxf);
			}
			catch
			{
				// The handle is released before the original exception is rethrown, and any error
				// from FreeDXF is swallowed so it cannot replace that first exception.
				try{FreeDXF(hDxf);}	catch{}
				throw;
			}
		}

		#region DLL Imports
		[DllImport("MDxf3LibW.dll")]
		private static extern IntPtr CreateDXF(string dxfFile, string filterLayer, int applyCS, int filterText);
		[DllImport("MDxf3LibW.dll")]
		private static extern void FreeDXF(IntPtr dxf);
		[DllImport("MDxf3LibW.dll")]
		private static extern IntPtr CreateDXFLayers(string[] layersName, int count);
		[DllImport("MDxf3LibW.dll")]
		private static extern void FreeDXFLayers(IntPtr layers);
		[DllImport("MDxf3LibW.dll")]
		private static extern int ReadDXFLayers(IntPtr dxf, ref DXFLAYERS layers);
		[DllImport("MDxf3LibW.dll")]
		private static extern int SaveDXFLayers(IntPtr dxf, ref DXFLAYERS layers, string destFolder, int saveAttributes);
		[DllImport("MDxf3LibW.dll")]
		private static extern int DrawDXF(IntPtr hdc, int x, int y, int width, int height, string dxfFile, int orientation, int leftRight, int upDown, double rotate, string LayerNames = null);
		#endregion
		#region POD Structs and Classes
		/// <summary>
		/// Sequential layout keeps field order matching the native struct. item is the layer count,
		/// and name points to an array of item string pointers.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct DXFLAYERS
		{
			public int item;
			public IntPtr name;
		};
		#endregion

		private readonly IntPtr _hDXF = IntPtr.Zero;

		/// <summary>
		/// Rejecting a zero handle means every constructed instance owns a non-zero native handle.
		/// </summary>
		private FPProDXFFile(IntPtr hDXF)
		{
			if (hDXF == IntPtr.Zero)
			{
				throw new ArgumentNullException("hDXF", "FPProDXFFile Handle not valid");
			}
			this._hDXF = hDXF;
		}

		~FPProDXFFile()
		{
			CleanUp();
		}

		private void CleanUp()
		{
			if (!_disposed)
			{
				FreeDXF(this._hDXF);
				_disposed = true;
			}
		}

		public string[] ReadLayers()
		{
			IntPtr hdxfLayer = CreateDXFLayers(null, 0);
			if (hdxfLayer == IntPtr.Zero)
			{
				throw new System.ApplicationException("CreateDXFLayers() failed in FPProDXFFile.ReadLayers()");
			}
			try
			{
				// The header is copied out of native memory and passed by ref, so the native call
				// can write the count and the pointer array back into it.
				DXFLAYERS dxflayer = (DXFLAYERS)Marshal.PtrToStructure(hdxfLayer, typeof(DXFLAYERS));
				int result = ReadDXFLayers(this._hDXF, ref dxflayer);
				if (result<0)
				{
					throw new System.ApplicationException(string.Format("ReadDXFLayers() failed in FPProDXFFile.ReadLayers() with error {0}", result));
				}
				string[] ret = new string[dxflayer.item];
				for (int i = 0; i < dxflayer.item; i++)
				{
					// Entries are pointer-sized, so entry i sits at byte offset IntPtr.Size*i; on
					// a 64-bit process, entry 2 is read at offset 16 and decoded as an ANSI
					// string.
					ret[i] = Marshal.PtrToStringAnsi(Marshal.ReadIntPtr(dxflayer.name, IntPtr.Size * i));
				}
				return ret;
			}
			finally
			{
				// The native list is freed on both success and failure, and any error from that
				// free is ignored so it does not mask the real result.
				try{FreeDXFLayers(hdxfLayer);}catch{}
			}
		}

		public void SaveLayers(string destFolder, string[] layers, bool saveAttributes)
		{
			// A null layer array is passed through with a count of 0.
			IntPtr hdxfLayer = CreateDXFLayers(layers, layers != null ? layers.Length : 0);
			if (hdxfLayer == IntPtr.Zero)
			{
				throw new System.ApplicationException("CreateDXFLayers() failed in FPProDXFFile.SaveLayers()");
			}
			try
			{
				DXFLAYERS dxflayer = (DXFLAYERS)Marshal.PtrToStructure(hdxfLayer, typeof(DXFLAYERS));
				int result = SaveDXFLayers(this._hDXF, ref dxflayer, destFolder, saveAttributes ? 1 : 0);
				if (result<0)
				{
					throw new System.ApplicationException(string.Format("SaveDXFLayers() failed in FPProDXFFile.SaveLayers() with error {0}", result));
				}
			}
			finally
			{
				try{FreeDXFLayers(hdxfLayer);}catch{}
			}
		}

		#region IDisposable Members

		public void Dispose()
		{
			// Errors from CleanUp are swallowed, and SuppressFinalize stops the finalizer from
			// running CleanUp again.
			try{this.CleanUp();}catch{}
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
