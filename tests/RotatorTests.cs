/*
 * xUnit tests that drive frmRotator through its private fields and handlers by reflection. They
 * check the outcome in the display mode, the pointer mode file and the saved Settings. The
 * constructor runs before each test: it points the accelerometer and pointer at temp files, levels
 * the tilt, resets the settings and puts the display back to 1366 by 768 landscape, so every test
 * starts from the same state. Ticks writes a reading and then calls the delay timer's handler
 * directly, so the tests never wait on the timer. The tests show that a rotation needs the same
 * reading on two ticks in a row.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SolvaTia.Properties;
using Xunit;

namespace SolvaTia.Tests
{
    /// <summary>
    /// Drives the real frmRotator with the stand-ins from stubs/ loaded: the tilt goes through the
    /// accelerometer file and the display is read back through NativeMethods.
    /// </summary>
    public class RotatorTests
    {
        /// <summary>
        /// Tests write tilt readings to the first file and read the pointer mode back from the
        /// second.
        /// </summary>
        static readonly string tiltFile = Path.Combine(Path.GetTempPath(), "solvatia-tilt");
        static readonly string pointerFile = Path.Combine(Path.GetTempPath(), "solvatia-pointer");

        public RotatorTests()
        {
            Environment.SetEnvironmentVariable("ACCEL_TILT_FILE", tiltFile);
            Environment.SetEnvironmentVariable("POINTER_MODE_FILE", pointerFile);
            // Cleared so a value set by an earlier test does not carry over.
            Environment.SetEnvironmentVariable("DISPLAY_ORIENTATIONS", null);
            Tilt("0 0");
            // Restores the defaults: Threshold 500, Delay 1000, all orientations allowed and not
            // locked. This keeps a Save in one test from leaking into the next.
            Settings.Default.Reset();
            // Reads the current mode first so that only size and orientation are overridden and
            // every other field keeps what the display reports.
            DEVMODE dm = Display();
            dm.dmPelsWidth = 1366;
            dm.dmPelsHeight = 768;
            dm.dmDisplayOrientation = 0;
            NativeMethods.ChangeDisplaySettings(ref dm, 0);
        }

        static void Tilt(string xy)
        {
            File.WriteAllText(tiltFile, xy);
        }

        static DEVMODE Display()
        {
            DEVMODE dm = NativeMethods.CreateDevmode();
            NativeMethods.EnumDisplaySettings(null, NativeMethods.ENUM_CURRENT_SETTINGS, ref dm);
            return dm;
        }

        static frmRotator Start()
        {
            frmRotator form = new frmRotator();
            form.Show();
            return form;
        }

        static T Get<T>(frmRotator form, string field)
        {
            // GetField returns null for a misspelled name, so a typo shows up as a
            // NullReferenceException.
            return (T)typeof(frmRotator).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        static void Call(object target, Type type, string method, params object[] args)
        {
            type.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        static void Ticks(frmRotator form, params string[] tilts)
        {
            foreach (string xy in tilts)
            {
                Tilt(xy);
                // The form itself is passed as sender, matching what the timer would send.
                Call(form, typeof(frmRotator), "tmrDelay_Tick", form, EventArgs.Empty);
            }
        }

        static string PointerMode()
        {
            return File.ReadAllText(pointerFile).Trim();
        }

        static void AssertDisplay(int width, int height, int orientation)
        {
            DEVMODE dm = Display();
            Assert.Equal(new[] { width, height, orientation }, new[] { dm.dmPelsWidth, dm.dmPelsHeight, dm.dmDisplayOrientation });
        }

        static void AssertAutoRotation(frmRotator form, bool on)
        {
            // All three views of the auto-rotation state must agree: timer running, box checked
            // and the menu text offering the opposite action.
            Assert.Equal(on, Get<Timer>(form, "tmrDelay").Enabled);
            Assert.Equal(on, Get<CheckBox>(form, "cbAutoRotate").Checked);
            Assert.Equal(on ? "Disable Auto-Rotation" : "Enable Auto-Rotation", Get<ToolStripMenuItem>(form, "mnuLockRotation").Text);
        }

        [Fact]
        public void StartPutsTheSavedSettingsInPlace()
        {
            // Non-default values, so the test can tell that they were loaded rather than
            // defaulted.
            Settings.Default.Delay = 2500;
            Settings.Default.Locked = true;
            Settings.Default.Save();

            using (frmRotator form = Start())
            {
                Assert.False(form.Visible);
                Assert.Equal(2500, Get<Timer>(form, "tmrDelay").Interval);
                AssertAutoRotation(form, false);
            }
        }

        [Fact]
        public void TiltHeldOverTwoTicksTurnsTheDisplay()
        {
            using (frmRotator form = Start())
            {
                // x is 600, above the default threshold of 500 and larger than y's 100. Held for
                // two ticks, this turns the display to ROTATE90: width and height swap to 768 by
                // 1366, and the pointer gets 0x03, the ROTATE90 code.
                Ticks(form, "600 100", "600 100");

                AssertDisplay(768, 1366, (int)NativeMethods.ScreenOrientation.ROTATE90);
                Assert.Equal(0x03, Get<byte>(form, "mouseVal"));
                Assert.True(Get<ToolStripMenuItem>(form, "rotatePortrait2ToolStripMenuItem").Checked);
                Assert.False(Get<ToolStripMenuItem>(form, "rotateNormalLandscapeToolStripMenuItem").Checked);

                // Now y dominates at -600, and two ticks bring the display back to ROTATE0
                // landscape.
                Ticks(form, "0 -600", "0 -600");
                AssertDisplay(1366, 768, (int)NativeMethods.ScreenOrientation.ROTATE0);

                // A display that refuses portrait leaves the pointer as it was.
                Environment.SetEnvironmentVariable("DISPLAY_ORIENTATIONS", "02");
                Ticks(form, "600 100", "600 100");
                AssertDisplay(1366, 768, (int)NativeMethods.ScreenOrientation.ROTATE0);
                // The "0" is the pointer mode written by the return to ROTATE0 above.
                Assert.Equal("0", PointerMode());
            }
        }

        [Fact]
        public void ManualRotationTurnsTheDisplayAndAutoRotationOff()
        {
            using (frmRotator form = Start())
            {
                // Portrait1 turns the display to ROTATE270, which pairs with pointer code 0x01.
                Get<ToolStripMenuItem>(form, "rotatePortrait1ToolStripMenuItem").PerformClick();

                AssertDisplay(768, 1366, (int)NativeMethods.ScreenOrientation.ROTATE270);
                Assert.Equal(0x01, Get<byte>(form, "mouseVal"));
                AssertAutoRotation(form, false);

                // A display that refuses the change leaves the pointer as it was.
                Environment.SetEnvironmentVariable("DISPLAY_ORIENTATIONS", "02");
                Get<ToolStripMenuItem>(form, "rotatePortrait2ToolStripMenuItem").PerformClick();
                AssertDisplay(768, 1366, (int)NativeMethods.ScreenOrientation.ROTATE270);
                // The "1" is the pointer mode written by the Portrait1 click above.
                Assert.Equal("1", PointerMode());
            }
        }

        [Fact]
        public void MenuAndAutoRotateBoxTurnAutoRotationOffAndOn()
        {
            using (frmRotator form = Start())
            {
                Get<ToolStripMenuItem>(form, "mnuLockRotation").PerformClick();
                AssertAutoRotation(form, false);

                // OnClick is protected, so it is reached by reflection. The invocation dispatches
                // to the check box's own override, which raises Click as a user click would.
                Call(Get<CheckBox>(form, "cbAutoRotate"), typeof(Control), "OnClick", EventArgs.Empty);
                AssertAutoRotation(form, true);
            }
        }

        [Fact]
        public void SettingsShowsTheFormAndHideHidesIt()
        {
            using (frmRotator form = Start())
            {
                // Locking first lets the test see that opening the settings does not switch
                // auto-rotation back on.
                Get<ToolStripMenuItem>(form, "mnuLockRotation").PerformClick();
                Get<ToolStripMenuItem>(form, "mnuSettings").PerformClick();
                Assert.True(form.Visible);
                AssertAutoRotation(form, false);

                Get<Button>(form, "btnHide").PerformClick();
                Assert.False(form.Visible);
            }
        }

        [Fact]
        public void ExitSavesValidSettings()
        {
            using (frmRotator form = Start())
            {
                Get<TextBox>(form, "txtThreshold").Text = "700";
                Get<TextBox>(form, "txtDelay").Text = "3000";
                Get<CheckBox>(form, "chkUpsideDown").Checked = false;

                Get<ToolStripMenuItem>(form, "closeBRIROVELScreenRotatorToolStripMenuItem").PerformClick();
            }

            // Reload drops the in-memory values and reads the persisted ones, so the asserts see
            // what the exit actually saved.
            Settings.Default.Reload();
            Assert.Equal(700, Settings.Default.Threshold);
            Assert.Equal(3000, Settings.Default.Delay);
            Assert.False(Settings.Default.UpsideDown);
        }

        [Fact]
        public void WeakTiltOrDisabledOrientationLeavesTheDisplayAlone()
        {
            Settings.Default.Portrait2 = false;
            Settings.Default.Save();

            using (frmRotator form = Start())
            {
                // |-499| is 499, which is below the threshold of 500, so nothing turns.
                Ticks(form, "-499 0", "-499 0");
                AssertDisplay(1366, 768, 0);

                // This reading led to Portrait2 in the tilt test, but Portrait2 is disabled here,
                // so the display stays in landscape.
                Ticks(form, "600 0", "600 0");
                AssertDisplay(1366, 768, 0);
            }
        }

        [Fact]
        public void ReadingThatChangesBetweenTicksDoesNotRotate()
        {
            using (frmRotator form = Start())
            {
                // The two ticks see opposite readings, so the held-tilt condition is never met.
                Ticks(form, "600 0", "-600 0");
                AssertDisplay(1366, 768, 0);
            }
        }

        [Fact]
        public void TieBetweenAxesTakesTheLandscapeBranch()
        {
            using (frmRotator form = Start())
            {
                // |x| and |y| are both 600. The tie goes to the landscape branch, and a negative x
                // gives ROTATE180 with pointer code 0x02.
                Ticks(form, "-600 600", "-600 600");
                AssertDisplay(1366, 768, (int)NativeMethods.ScreenOrientation.ROTATE180);
                Assert.Equal(0x02, Get<byte>(form, "mouseVal"));
            }
        }

        [Fact]
        public void OutOfRangeThresholdOrDelaySavesNothing()
        {
            using (frmRotator form = Start())
            {
                // The warning box is modal: a timer ticking inside its loop closes it.
                Timer closer = new Timer { Interval = 100 };
                // Closes every open form other than the rotator, which ends the modal loop that
                // btnSave_Click would otherwise block in.
                closer.Tick += delegate
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != form).ToArray())
                    {
                        box.Close();
                    }
                };
                closer.Start();

                // Each pair has one value out of range: first the threshold, then the delay.
                foreach (string[] values in new[] { new[] { "100", "1000" }, new[] { "700", "100" } })
                {
                    Get<TextBox>(form, "txtThreshold").Text = values[0];
                    Get<TextBox>(form, "txtDelay").Text = values[1];
                    Call(form, typeof(frmRotator), "btnSave_Click", null, null);
                }
                closer.Dispose();
            }

            Settings.Default.Reload();
            // The defaults from Reset remain, showing that neither save attempt wrote anything.
            Assert.Equal(500, Settings.Default.Threshold);
            Assert.Equal(1000, Settings.Default.Delay);
        }
    }
}
