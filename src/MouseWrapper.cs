using System.Runtime.InteropServices;

namespace SolvaTia
{
    /// <summary>
    /// Wrapper of the touch pointer driver's native library. The mode tells the driver how the
    /// screen is turned: 0x00 for ROTATE0, 0x01 for ROTATE270, 0x02 for ROTATE180 and 0x03 for
    /// ROTATE90.
    /// </summary>
    public class MouseWrapper
    {
        [DllImport("PointerDriver.dll")]
        public static extern void SetPointerMode(byte mode);
    }
}
