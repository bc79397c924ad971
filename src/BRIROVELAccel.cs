using System.Runtime.InteropServices;

namespace SolvaTia
{
    /// <summary>
    /// Wrapper of the BRIROVEL accelerometer interface dll. GetX and GetY return the tilt of each
    /// axis; frmRotator compares their absolute values with the Threshold setting.
    /// </summary>
    public class BRIROVELAccel
    {
        [DllImport("BRIROVELAccel.dll")]
        public static extern void InitializeAccelerometer();

        [DllImport("BRIROVELAccel.dll")]
        public static extern void UninitializeAccelerometer();

        [DllImport("BRIROVELAccel.dll")]
        public static extern short GetX();

        [DllImport("BRIROVELAccel.dll")]
        public static extern short GetY();
    }
}
