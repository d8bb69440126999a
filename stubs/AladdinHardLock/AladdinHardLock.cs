// Stand-in for the Aladdin hardware key (dongle) driver that licenses the design program. The key
// cannot be had here, so the licence check stays in force: TestFPPro always answers None (no key).
// Compiled into DorraLor.Core (DorraLor.Core/DorraLor.Core.csproj).
namespace DorraLor.Core.Device.AladdinHardLock
{
    /// <summary>
    /// Product version enabled by the key.
    /// </summary>
    public enum FPProVersion
    {
        None,
        Uno,
        LiteNET_200,
        Undefined
    }

    public static class HardLock
    {
        /// <summary>
        /// Reads the key; without a key the answer is None.
        /// </summary>
        public static FPProVersion TestFPPro()
        {
            return FPProVersion.None;
        }

        /// <summary>
        /// Releases the key session; nothing is held without a key.
        /// </summary>
        public static void Release()
        {
        }
    }
}
