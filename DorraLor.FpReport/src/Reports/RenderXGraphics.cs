/*
 * Subclasses the C1 preview RenderGraphics, and its constructor passes the given width and height
 * straight to the base constructor. The class adds nothing beyond that constructor.
 */
#pragma warning disable CS1591

using System.Drawing;
using System.Drawing.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using System.IO;
using System.Windows.Shapes;
using System.Windows.Controls;
using PointF = System.Drawing.PointF;
using Rectangle = System.Drawing.Rectangle;
using RectangleF = System.Drawing.RectangleF;
using Path = System.Windows.Shapes.Path;
using C1.C1Report;

namespace DorraLor.FpReport.Reports
{
	public class RenderXGraphics : C1.C1Preview.RenderGraphics
	{
		public RenderXGraphics(double width, double height) : base (width,height)
		{

		}
	}
}
