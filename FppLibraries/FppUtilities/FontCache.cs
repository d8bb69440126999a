/*
 * Hands out shared Font objects, one per name, size and style, creating each on first request and
 * keeping it in FontList. The list has no initializer, so it must be assigned before the first
 * call or Count throws.
 */
using System.Drawing;
using System.Collections.Generic;

namespace FppUtilities
{
    public static class FontCache
    {
        //http://msdn.microsoft.com/it-it/library/system.drawing.font.aspx
        public static List<Modelfont> FontList;

        //le map devono essere uguali tra di loro
        public struct Modelfont
        {
            public string fontName;
            public int fontHeight;
            public FontStyle fontStyle;
            public Font myFont;
        }

        /// <summary>
        /// The search is linear, and callers receive the cached instance, so disposing it breaks it
        /// for every later caller.
        /// </summary>
        public static Font GetFontObject(string fontname, int fontheight, FontStyle fontstyle)
        {
            if (FontList.Count > 0)
            {
                foreach (Modelfont aFontItem in FontList)
                {
                    if ((aFontItem.fontName == fontname) && (aFontItem.fontHeight == fontheight) && (aFontItem.fontStyle == fontstyle))
                        return aFontItem.myFont;
                }
            }

            Modelfont newItem = new Modelfont();
            newItem.fontName = fontname;
            newItem.fontHeight = fontheight;
            newItem.fontStyle = fontstyle;

            // The size is an emSize in points, the Font constructor's default unit.
            newItem.myFont = new Font(fontname, fontheight, fontstyle);
            FontList.Add(newItem);
            return newItem.myFont;
        }


       
    }
}
