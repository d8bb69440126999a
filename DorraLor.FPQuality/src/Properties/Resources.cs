/*
 * Supplies the program's menu and toolbar images by drawing them rather than loading them. Every
 * property passes its own name to Create, which turns the name's hash into a colour and draws a
 * bordered square in a new 16x16 bitmap. Each property read builds a fresh Bitmap, so two reads
 * give two separate images that the caller owns.
 */
using System.Drawing;

namespace DorraLor.FPQuality.Properties
{
    /// <summary>
    /// The program's images, as plain placeholders: a 16x16 square in a colour taken from the
    /// image name, so each image looks different.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// Each channel takes a 7-bit field of the hash (bits 0-6, 8-14 and 16-22) plus 64, so it
        /// stays within 64..191: never black, and never white. For example, hash 0x00010203 gives
        /// red 67, green 66 and blue 65. On runtimes that randomize string hashing, a name's colour
        /// can change between runs, though it stays the same within one run.
        /// </summary>
        private static Bitmap Create(string name)
        {
            int hash = name.GetHashCode();
            Bitmap bitmap = new Bitmap(16, 16);
            // The using blocks dispose the Graphics and the brush, but not the bitmap, which is
            // handed back to the caller.
            using (Graphics g = Graphics.FromImage(bitmap))
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(64 + (hash & 127), 64 + ((hash >> 8) & 127), 64 + ((hash >> 16) & 127))))
            {
                // The fill covers pixels 2..13. DrawRectangle with width 11 also spans 2..13,
                // because the outline covers width plus one pixel. The border therefore lies on
                // the fill's edge, leaving a 2-pixel margin that keeps the new bitmap's
                // transparent pixels.
                g.FillRectangle(brush, 2, 2, 12, 12);
                g.DrawRectangle(Pens.Black, 2, 2, 11, 11);
            }
            return bitmap;
        }

        /// <summary>
        /// The string passed to Create is the hash input, so changing it changes that image's
        /// colour.
        /// </summary>
        internal static Bitmap arrow_right { get { return Create("arrow_right"); } }
        internal static Bitmap clipboard { get { return Create("clipboard"); } }
        internal static Bitmap clipboard_acceptance { get { return Create("clipboard_acceptance"); } }
        internal static Bitmap clipboard_check { get { return Create("clipboard_check"); } }
        internal static Bitmap clipboard_error { get { return Create("clipboard_error"); } }
        internal static Bitmap clipboard_feature { get { return Create("clipboard_feature"); } }
        internal static Bitmap clipboard_printer { get { return Create("clipboard_printer"); } }
        internal static Bitmap clipboard_reference { get { return Create("clipboard_reference"); } }
        internal static Bitmap clipboard_sampling { get { return Create("clipboard_sampling"); } }
        internal static Bitmap clipboard_solution { get { return Create("clipboard_solution"); } }
        internal static Bitmap clipboard_square { get { return Create("clipboard_square"); } }
        internal static Bitmap clipboard_star { get { return Create("clipboard_star"); } }
        internal static Bitmap delete_job { get { return Create("delete_job"); } }
        internal static Bitmap error { get { return Create("error"); } }
        internal static Bitmap export_job { get { return Create("export_job"); } }
        internal static Bitmap import_job { get { return Create("import_job"); } }
        internal static Bitmap info { get { return Create("info"); } }
        internal static Bitmap job { get { return Create("job"); } }
        internal static Bitmap navleft { get { return Create("navleft"); } }
        internal static Bitmap navright { get { return Create("navright"); } }
        internal static Bitmap ok { get { return Create("ok"); } }
        internal static Bitmap pencil { get { return Create("pencil"); } }
        internal static Bitmap phase { get { return Create("phase"); } }
        internal static Bitmap refresh { get { return Create("refresh"); } }
        internal static Bitmap scroll { get { return Create("scroll"); } }
        internal static Bitmap scroll_printer { get { return Create("scroll_printer"); } }
        internal static Bitmap solution { get { return Create("solution"); } }
        internal static Bitmap square { get { return Create("square"); } }
        internal static Bitmap users { get { return Create("users"); } }
        internal static Bitmap wrench { get { return Create("wrench"); } }
    }
}
