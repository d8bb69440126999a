using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace DorraLor.FpReport.Properties
{
    /// <summary>
    /// The program's images (icons of the ribbon and of the settings pages) are not in the tree;
    /// each one is given as a blank, transparent placeholder of the size its users expect (32
    /// pixels for the ribbon's large buttons, 16 for the others).
    /// </summary>
    internal class BlankImageResourceManager : ResourceManager
    {
        public BlankImageResourceManager(string baseName, Assembly assembly) : base(baseName, assembly)
        {
        }

        public override object GetObject(string name, CultureInfo culture)
        {
            int size = name.Contains("_16") ? 16 : 32;
            return new Bitmap(size, size);
        }
    }
}
