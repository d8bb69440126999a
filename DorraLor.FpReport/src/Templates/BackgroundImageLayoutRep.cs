/*
 * Declares five background image layout modes with fixed integer values zero through four.
 */
namespace DorraLor.FpReport.Templates
{
    public enum BackgroundImageLayoutRep
    {
    	None = 0,
    	Tile = 1,
    	Center = 2,
    	Stretch = 3,
    	Zoom = 4,
    }
}
