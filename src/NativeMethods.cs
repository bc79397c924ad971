/*
 * Declares the user32 display structure and calls for reading and changing the screen mode.
 * CreateDevmode builds a DEVMODE with its size filled in, EnumDisplaySettings fills it with the
 * current mode, and once fields such as width, height and orientation are edited,
 * ChangeDisplaySettings applies it and returns one of the DISP_CHANGE codes.
 */
using System.Runtime.InteropServices;

namespace SolvaTia
{
    /// <summary>
    /// The display settings structure of user32, in its display layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct DEVMODE
    {
        /// <summary>
        /// ByValTStr under the Ansi charset stores the name inline as 32 one-byte chars, so the
        /// fields after it land at the offsets user32 expects.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string dmDeviceName;
        public short dmSpecVersion;
        public short dmDriverVersion;
        public short dmSize;
        public short dmDriverExtra;
        /// <summary>
        /// Bit mask telling user32 which of the following fields hold meaningful values.
        /// </summary>
        public int dmFields;
        public int dmPositionX;
        public int dmPositionY;
        /// <summary>
        /// Holds 0 to 3, the same values as ScreenOrientation.
        /// </summary>
        public int dmDisplayOrientation;
        public int dmDisplayFixedOutput;
        public short dmColor;
        public short dmDuplex;
        public short dmYResolution;
        public short dmTTOption;
        public short dmCollate;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string dmFormName;
        public short dmLogPixels;
        public int dmBitsPerPel;
        public int dmPelsWidth;
        public int dmPelsHeight;
        public int dmDisplayFlags;
        public int dmDisplayFrequency;
        public int dmICMMethod;
        public int dmICMIntent;
        public int dmMediaType;
        public int dmDitherType;
        public int dmReserved1;
        public int dmReserved2;
        public int dmPanningWidth;
        public int dmPanningHeight;
    }

    /// <summary>
    /// The user32 display calls that read and change the resolution and orientation.
    /// </summary>
    public class NativeMethods
    {
        /// <summary>
        /// Passed as modeNum to read the mode now in use rather than an entry from the list of
        /// supported modes.
        /// </summary>
        public const int ENUM_CURRENT_SETTINGS = -1;

        /// <summary>
        /// Return codes of ChangeDisplaySettings: 0 means applied, 1 means a restart is needed, and
        /// negative values are failures.
        /// </summary>
        public const int DISP_CHANGE_SUCCESSFUL = 0;
        public const int DISP_CHANGE_RESTART = 1;
        public const int DISP_CHANGE_BADFLAGS = -4;
        public const int DISP_CHANGE_BADDUALVIEW = -6;

        public enum ScreenOrientation
        {
            ROTATE0 = 0,
            ROTATE90 = 1,
            ROTATE180 = 2,
            ROTATE270 = 3
        }

        /// <summary>
        /// A null deviceName selects the display the calling thread runs on.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Ansi)]
        public static extern bool EnumDisplaySettings(string deviceName, int modeNum, ref DEVMODE devMode);

        [DllImport("user32.dll", CharSet = CharSet.Ansi)]
        public static extern int ChangeDisplaySettings(ref DEVMODE devMode, int flags);

        /// <summary>
        /// A DEVMODE with its size set, ready for EnumDisplaySettings and ChangeDisplaySettings.
        /// </summary>
        public static DEVMODE CreateDevmode()
        {
            DEVMODE dm = new DEVMODE();
            // user32 reads dmSize to learn how large the passed structure is, and new DEVMODE()
            // leaves it at zero.
            dm.dmSize = (short)Marshal.SizeOf(dm);
            return dm;
        }
    }
}
