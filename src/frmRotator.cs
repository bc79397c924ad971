/*
 * Keeps the primary display's rotation in line with an accelerometer while the app sits in the
 * system tray, and offers a settings page and manual rotation from the tray menu. Each tick of
 * tmrDelay either reads the sensor (parsePosition via getOrientation) or, on the tick after, reads
 * it again and applies the new orientation only if both readings agree. Shared state ties these
 * steps together: dm holds the display mode last read or requested, tmpOrientation the candidate,
 * mouseVal the pointer mode paired with the last chosen orientation, and locked whether the timer
 * runs. Settings live in Properties.Settings: Load reads them, btnSave_Click checks and writes
 * them, and closing the form runs the same save. Choosing an orientation from the menu rotates at
 * once and then turns auto-rotation off.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Principal;
using System.Resources;
using System.Globalization;
using Microsoft.Win32;

namespace SolvaTia
{
    public class frmRotator : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ContextMenuStrip mnuRotate;
        private System.Windows.Forms.NotifyIcon notifyIcon;
        private System.Windows.Forms.Label lblWhatToDo;
        private System.Windows.Forms.Timer tmrDelay;
        private System.Windows.Forms.Panel pnlRotator;
        private System.Windows.Forms.Label lblThreshold;
        private System.Windows.Forms.TextBox txtDelay;
        private System.Windows.Forms.TextBox txtThreshold;
        private System.Windows.Forms.Label lblDelay;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnHide;
        private System.Windows.Forms.ToolStripMenuItem closeBRIROVELScreenRotatorToolStripMenuItem;
        private System.Windows.Forms.ListBox lstBlack;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnLock;
        private System.Windows.Forms.ToolStripMenuItem mnuLockRotation;
        private System.Windows.Forms.Label lblMS;
        private System.Windows.Forms.Label lblScale;
        private System.Windows.Forms.ToolStripMenuItem mnuSettings;
        private System.Windows.Forms.Label lblAllow;
        private System.Windows.Forms.CheckBox chkUpsideDown;
        private System.Windows.Forms.CheckBox chkPortrait2;
        private System.Windows.Forms.CheckBox chkPortrait1;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.ToolStripMenuItem rotateUpsideDownToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rotateNormalLandscapeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rotatePortrait2ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rotatePortrait1ToolStripMenuItem;
        private System.Windows.Forms.Label lblWarning;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.CheckBox cbAutoRotate;

        /// <summary>
        /// Candidate orientation from the last sensing tick, compared with the next reading before
        /// anything rotates. Load seeds it with the display's actual orientation.
        /// </summary>
        private int tmpOrientation = 0;
        /// <summary>
        /// Pointer mode handed to MouseWrapper.SetPointerMode after a successful display change.
        /// Wherever an orientation is chosen, in getOrientation and manualRotate, this is set with
        /// it, so the two stay paired.
        /// </summary>
        private byte mouseVal = 0x00;
        /// <summary>
        /// Switches tmrDelay_Tick between its two phases: false means read the sensor, true means
        /// confirm and apply on this tick.
        /// </summary>
        private bool readyToRotate = false;
        /// <summary>
        /// True while auto-rotation is off; tmrDelay is stopped in that state. It is written to the
        /// Locked setting only when settings are saved.
        /// </summary>
        private bool locked = false;
        private bool loaded = false;
        /// <summary>
        /// Display mode last read by EnumDisplaySettings, then edited and passed to
        /// ChangeDisplaySettings. getOrientation returns dm.dmDisplayOrientation when the tilt is
        /// below the threshold, so dm must be filled before the sensor is read.
        /// </summary>
        private DEVMODE dm;
        private WindowsIdentity winIdent;

        /// <summary>
        /// If the accelerometer DLL cannot be loaded, the timer is stopped before it can call the
        /// sensor and the app exits at once: no message loop runs yet for Application.Exit to stop.
        /// </summary>
        public frmRotator()
        {
            // Runs before the accelerometer call because the catch branch needs tmrDelay to exist.
            // The designer enables the timer, so it would otherwise tick.
            InitializeComponent();

            try
            {
                BRIROVELAccel.InitializeAccelerometer();
            }
            catch (DllNotFoundException)
            {
                tmrDelay.Stop();
                MessageBox.Show("BRIROVEL Accelerometer interface dll not found.");
                Environment.Exit(1);
            }

        }

        /// <summary>
        /// Releases the accelerometer interface when the form object is finalized, pairing with
        /// InitializeAccelerometer in the constructor.
        /// </summary>
        ~frmRotator()
        {
            BRIROVELAccel.UninitializeAccelerometer();
        }

        /// <summary>
        /// The context menu, tray icon and timer were created with components as their container,
        /// so disposing it frees all three.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls. The form starts minimized and borderless, the timer starts enabled
        /// at 1000 ms until Load applies the saved delay, and cbAutoRotate.Click shares
        /// btnLock_Click, so the checkbox is just another lock toggle.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRotator));
            this.mnuRotate = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.rotateNormalLandscapeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rotatePortrait1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rotatePortrait2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rotateUpsideDownToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuLockRotation = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.closeBRIROVELScreenRotatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.lblWhatToDo = new System.Windows.Forms.Label();
            this.tmrDelay = new System.Windows.Forms.Timer(this.components);
            this.pnlRotator = new System.Windows.Forms.Panel();
            this.cbAutoRotate = new System.Windows.Forms.CheckBox();
            this.btnHide = new System.Windows.Forms.Button();
            this.btnLock = new System.Windows.Forms.Button();
            this.lblWarning = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.chkPortrait2 = new System.Windows.Forms.CheckBox();
            this.chkPortrait1 = new System.Windows.Forms.CheckBox();
            this.lblAllow = new System.Windows.Forms.Label();
            this.chkUpsideDown = new System.Windows.Forms.CheckBox();
            this.lblScale = new System.Windows.Forms.Label();
            this.lblMS = new System.Windows.Forms.Label();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.lstBlack = new System.Windows.Forms.ListBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.lblDelay = new System.Windows.Forms.Label();
            this.lblThreshold = new System.Windows.Forms.Label();
            this.txtDelay = new System.Windows.Forms.TextBox();
            this.txtThreshold = new System.Windows.Forms.TextBox();
            this.mnuRotate.SuspendLayout();
            this.pnlRotator.SuspendLayout();
            this.SuspendLayout();
            // 
            // mnuRotate
            // 
            this.mnuRotate.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.rotateNormalLandscapeToolStripMenuItem,
            this.rotatePortrait1ToolStripMenuItem,
            this.rotatePortrait2ToolStripMenuItem,
            this.rotateUpsideDownToolStripMenuItem,
            this.toolStripSeparator1,
            this.mnuLockRotation,
            this.mnuSettings,
            this.toolStripSeparator2,
            this.closeBRIROVELScreenRotatorToolStripMenuItem});
            this.mnuRotate.Name = "mnuRotate";
            this.mnuRotate.Size = new System.Drawing.Size(192, 170);
            this.mnuRotate.Opening += new System.ComponentModel.CancelEventHandler(this.mnuRotate_Opening);
            // 
            // rotateNormalLandscapeToolStripMenuItem
            // 
            this.rotateNormalLandscapeToolStripMenuItem.Checked = true;
            this.rotateNormalLandscapeToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.rotateNormalLandscapeToolStripMenuItem.Name = "rotateNormalLandscapeToolStripMenuItem";
            this.rotateNormalLandscapeToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.rotateNormalLandscapeToolStripMenuItem.Text = "Primary Landscape";
            this.rotateNormalLandscapeToolStripMenuItem.Click += new System.EventHandler(this.rotateNormalLandscapeToolStripMenuItem_Click);
            // 
            // rotatePortrait1ToolStripMenuItem
            // 
            this.rotatePortrait1ToolStripMenuItem.Name = "rotatePortrait1ToolStripMenuItem";
            this.rotatePortrait1ToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.rotatePortrait1ToolStripMenuItem.Text = "Primary Portrait";
            this.rotatePortrait1ToolStripMenuItem.Click += new System.EventHandler(this.rotatePortrait1ToolStripMenuItem_Click);
            // 
            // rotatePortrait2ToolStripMenuItem
            // 
            this.rotatePortrait2ToolStripMenuItem.Name = "rotatePortrait2ToolStripMenuItem";
            this.rotatePortrait2ToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.rotatePortrait2ToolStripMenuItem.Text = "Secondary Portrait";
            this.rotatePortrait2ToolStripMenuItem.Click += new System.EventHandler(this.rotatePortrait2ToolStripMenuItem_Click);
            // 
            // rotateUpsideDownToolStripMenuItem
            // 
            this.rotateUpsideDownToolStripMenuItem.Name = "rotateUpsideDownToolStripMenuItem";
            this.rotateUpsideDownToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.rotateUpsideDownToolStripMenuItem.Text = "Secondary Landscape";
            this.rotateUpsideDownToolStripMenuItem.Click += new System.EventHandler(this.rotateUpsideDownToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(188, 6);
            // 
            // mnuLockRotation
            // 
            this.mnuLockRotation.Name = "mnuLockRotation";
            this.mnuLockRotation.Size = new System.Drawing.Size(191, 22);
            this.mnuLockRotation.Text = "Disable Auto-Rotation";
            this.mnuLockRotation.Click += new System.EventHandler(this.mnuLockRotation_Click);
            // 
            // mnuSettings
            // 
            this.mnuSettings.Name = "mnuSettings";
            this.mnuSettings.Size = new System.Drawing.Size(191, 22);
            this.mnuSettings.Text = "Settings";
            this.mnuSettings.Click += new System.EventHandler(this.mnuSettings_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(188, 6);
            // 
            // closeBRIROVELScreenRotatorToolStripMenuItem
            // 
            this.closeBRIROVELScreenRotatorToolStripMenuItem.Name = "closeBRIROVELScreenRotatorToolStripMenuItem";
            this.closeBRIROVELScreenRotatorToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.closeBRIROVELScreenRotatorToolStripMenuItem.Text = "Exit";
            this.closeBRIROVELScreenRotatorToolStripMenuItem.Click += new System.EventHandler(this.closeBRIROVELScreenRotatorToolStripMenuItem_Click);
            // 
            // notifyIcon
            // 
            this.notifyIcon.ContextMenuStrip = this.mnuRotate;
            this.notifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon.Icon")));
            this.notifyIcon.Text = "BRIROVEL Screen Rotator";
            this.notifyIcon.Visible = true;
            this.notifyIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseClick);
            // 
            // lblWhatToDo
            // 
            this.lblWhatToDo.ForeColor = System.Drawing.Color.White;
            this.lblWhatToDo.Location = new System.Drawing.Point(48, 277);
            this.lblWhatToDo.Name = "lblWhatToDo";
            this.lblWhatToDo.Size = new System.Drawing.Size(332, 20);
            this.lblWhatToDo.TabIndex = 1;
            this.lblWhatToDo.Text = "Black List goes here. Read and Write from file? Can add and delete.";
            this.lblWhatToDo.Visible = false;
            // 
            // tmrDelay
            // 
            this.tmrDelay.Enabled = true;
            this.tmrDelay.Interval = 1000;
            this.tmrDelay.Tick += new System.EventHandler(this.tmrDelay_Tick);
            // 
            // pnlRotator
            // 
            this.pnlRotator.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pnlRotator.BackColor = System.Drawing.Color.Transparent;
            this.pnlRotator.Controls.Add(this.cbAutoRotate);
            this.pnlRotator.Controls.Add(this.btnHide);
            this.pnlRotator.Controls.Add(this.btnLock);
            this.pnlRotator.Controls.Add(this.lblWarning);
            this.pnlRotator.Controls.Add(this.lblVersion);
            this.pnlRotator.Controls.Add(this.chkPortrait2);
            this.pnlRotator.Controls.Add(this.chkPortrait1);
            this.pnlRotator.Controls.Add(this.lblAllow);
            this.pnlRotator.Controls.Add(this.chkUpsideDown);
            this.pnlRotator.Controls.Add(this.lblScale);
            this.pnlRotator.Controls.Add(this.lblMS);
            this.pnlRotator.Controls.Add(this.btnDelete);
            this.pnlRotator.Controls.Add(this.btnAdd);
            this.pnlRotator.Controls.Add(this.lstBlack);
            this.pnlRotator.Controls.Add(this.btnSave);
            this.pnlRotator.Controls.Add(this.lblDelay);
            this.pnlRotator.Controls.Add(this.lblThreshold);
            this.pnlRotator.Controls.Add(this.txtDelay);
            this.pnlRotator.Controls.Add(this.txtThreshold);
            this.pnlRotator.Controls.Add(this.lblWhatToDo);
            this.pnlRotator.Location = new System.Drawing.Point(12, 12);
            this.pnlRotator.Name = "pnlRotator";
            this.pnlRotator.Size = new System.Drawing.Size(420, 420);
            this.pnlRotator.TabIndex = 2;
            this.pnlRotator.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlRotator_Paint);
            // 
            // cbAutoRotate
            // 
            this.cbAutoRotate.AutoSize = true;
            this.cbAutoRotate.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAutoRotate.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.cbAutoRotate.Location = new System.Drawing.Point(12, 392);
            this.cbAutoRotate.Name = "cbAutoRotate";
            this.cbAutoRotate.Size = new System.Drawing.Size(90, 18);
            this.cbAutoRotate.TabIndex = 19;
            this.cbAutoRotate.Text = "Auto Rotate";
            this.cbAutoRotate.UseVisualStyleBackColor = true;
            this.cbAutoRotate.Click += new System.EventHandler(this.btnLock_Click);
            // 
            // btnHide
            // 
            this.btnHide.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnHide.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.btnHide.Location = new System.Drawing.Point(323, 371);
            this.btnHide.Name = "btnHide";
            this.btnHide.Size = new System.Drawing.Size(97, 39);
            this.btnHide.TabIndex = 0;
            this.btnHide.Text = "Hide";
            this.btnHide.UseVisualStyleBackColor = false;
            this.btnHide.Click += new System.EventHandler(this.btnHide_Click);
            // 
            // btnLock
            // 
            this.btnLock.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnLock.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.btnLock.Location = new System.Drawing.Point(323, 321);
            this.btnLock.Name = "btnLock";
            this.btnLock.Size = new System.Drawing.Size(97, 39);
            this.btnLock.TabIndex = 10;
            this.btnLock.Text = "Disable Auto-Rotation";
            this.btnLock.UseVisualStyleBackColor = false;
            this.btnLock.Visible = false;
            this.btnLock.Click += new System.EventHandler(this.btnLock_Click);
            // 
            // lblWarning
            // 
            this.lblWarning.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWarning.ForeColor = System.Drawing.Color.White;
            this.lblWarning.Location = new System.Drawing.Point(9, 346);
            this.lblWarning.Name = "lblWarning";
            this.lblWarning.Size = new System.Drawing.Size(210, 43);
            this.lblWarning.TabIndex = 18;
            this.lblWarning.Text = "The unlocked rotation mode will impact CPU performance by 5-10%.";
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVersion.ForeColor = System.Drawing.Color.White;
            this.lblVersion.Location = new System.Drawing.Point(351, 0);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(66, 15);
            this.lblVersion.TabIndex = 17;
            this.lblVersion.Text = "Version x.x";
            this.lblVersion.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // chkPortrait2
            // 
            this.chkPortrait2.AutoSize = true;
            this.chkPortrait2.Checked = true;
            this.chkPortrait2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkPortrait2.Font = new System.Drawing.Font("Calibri", 9.75F);
            this.chkPortrait2.ForeColor = System.Drawing.Color.White;
            this.chkPortrait2.Location = new System.Drawing.Point(165, 198);
            this.chkPortrait2.Name = "chkPortrait2";
            this.chkPortrait2.Size = new System.Drawing.Size(129, 19);
            this.chkPortrait2.TabIndex = 16;
            this.chkPortrait2.Text = "Secondary Portrait";
            this.chkPortrait2.UseVisualStyleBackColor = true;
            this.chkPortrait2.CheckedChanged += new System.EventHandler(this.chkPortrait2_CheckedChanged);
            // 
            // chkPortrait1
            // 
            this.chkPortrait1.AutoSize = true;
            this.chkPortrait1.Checked = true;
            this.chkPortrait1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkPortrait1.Font = new System.Drawing.Font("Calibri", 9.75F);
            this.chkPortrait1.ForeColor = System.Drawing.Color.White;
            this.chkPortrait1.Location = new System.Drawing.Point(165, 173);
            this.chkPortrait1.Name = "chkPortrait1";
            this.chkPortrait1.Size = new System.Drawing.Size(116, 19);
            this.chkPortrait1.TabIndex = 15;
            this.chkPortrait1.Text = "Primary Portrait";
            this.chkPortrait1.UseVisualStyleBackColor = true;
            this.chkPortrait1.CheckedChanged += new System.EventHandler(this.chkPortrait1_CheckedChanged);
            // 
            // lblAllow
            // 
            this.lblAllow.AutoSize = true;
            this.lblAllow.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAllow.ForeColor = System.Drawing.Color.White;
            this.lblAllow.Location = new System.Drawing.Point(118, 129);
            this.lblAllow.Name = "lblAllow";
            this.lblAllow.Size = new System.Drawing.Size(186, 15);
            this.lblAllow.TabIndex = 14;
            this.lblAllow.Text = "Rotate Screen when BRIROVEL is held:";
            // 
            // chkUpsideDown
            // 
            this.chkUpsideDown.AutoSize = true;
            this.chkUpsideDown.Checked = true;
            this.chkUpsideDown.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkUpsideDown.Font = new System.Drawing.Font("Calibri", 9.75F);
            this.chkUpsideDown.ForeColor = System.Drawing.Color.White;
            this.chkUpsideDown.Location = new System.Drawing.Point(165, 148);
            this.chkUpsideDown.Name = "chkUpsideDown";
            this.chkUpsideDown.Size = new System.Drawing.Size(227, 19);
            this.chkUpsideDown.TabIndex = 13;
            this.chkUpsideDown.Text = "Secondary Landscape (Upside Down)";
            this.chkUpsideDown.UseVisualStyleBackColor = true;
            this.chkUpsideDown.CheckedChanged += new System.EventHandler(this.chkUpsideDown_CheckedChanged);
            // 
            // lblScale
            // 
            this.lblScale.AutoSize = true;
            this.lblScale.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblScale.ForeColor = System.Drawing.Color.White;
            this.lblScale.Location = new System.Drawing.Point(238, 47);
            this.lblScale.Name = "lblScale";
            this.lblScale.Size = new System.Drawing.Size(113, 15);
            this.lblScale.TabIndex = 12;
            this.lblScale.Text = "(Scale of 1 to 1000)";
            // 
            // lblMS
            // 
            this.lblMS.AutoSize = true;
            this.lblMS.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMS.ForeColor = System.Drawing.Color.White;
            this.lblMS.Location = new System.Drawing.Point(238, 80);
            this.lblMS.Name = "lblMS";
            this.lblMS.Size = new System.Drawing.Size(78, 15);
            this.lblMS.TabIndex = 11;
            this.lblMS.Text = "milliseconds";
            // 
            // btnDelete
            // 
            this.btnDelete.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.btnDelete.Enabled = false;
            this.btnDelete.Location = new System.Drawing.Point(225, 366);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(56, 20);
            this.btnDelete.TabIndex = 9;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = false;
            this.btnDelete.Visible = false;
            // 
            // btnAdd
            // 
            this.btnAdd.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.btnAdd.Location = new System.Drawing.Point(163, 366);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(56, 20);
            this.btnAdd.TabIndex = 8;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = false;
            this.btnAdd.Visible = false;
            // 
            // lstBlack
            // 
            this.lstBlack.FormattingEnabled = true;
            this.lstBlack.Location = new System.Drawing.Point(136, 300);
            this.lstBlack.Name = "lstBlack";
            this.lstBlack.Size = new System.Drawing.Size(145, 56);
            this.lstBlack.TabIndex = 7;
            this.lstBlack.Visible = false;
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.btnSave.Enabled = false;
            this.btnSave.Location = new System.Drawing.Point(181, 235);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(56, 20);
            this.btnSave.TabIndex = 6;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Visible = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblDelay
            // 
            this.lblDelay.AutoSize = true;
            this.lblDelay.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDelay.ForeColor = System.Drawing.Color.White;
            this.lblDelay.Location = new System.Drawing.Point(96, 80);
            this.lblDelay.Name = "lblDelay";
            this.lblDelay.Size = new System.Drawing.Size(79, 15);
            this.lblDelay.TabIndex = 5;
            this.lblDelay.Text = "Rotate Delay:";
            // 
            // lblThreshold
            // 
            this.lblThreshold.AutoSize = true;
            this.lblThreshold.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblThreshold.ForeColor = System.Drawing.Color.White;
            this.lblThreshold.Location = new System.Drawing.Point(89, 47);
            this.lblThreshold.Name = "lblThreshold";
            this.lblThreshold.Size = new System.Drawing.Size(86, 15);
            this.lblThreshold.TabIndex = 0;
            this.lblThreshold.Text = "Tilt Threshold:";
            // 
            // txtDelay
            // 
            this.txtDelay.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDelay.Location = new System.Drawing.Point(181, 77);
            this.txtDelay.Name = "txtDelay";
            this.txtDelay.Size = new System.Drawing.Size(56, 23);
            this.txtDelay.TabIndex = 2;
            this.txtDelay.TextChanged += new System.EventHandler(this.txtDelay_TextChanged);
            // 
            // txtThreshold
            // 
            this.txtThreshold.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtThreshold.Location = new System.Drawing.Point(181, 44);
            this.txtThreshold.Name = "txtThreshold";
            this.txtThreshold.Size = new System.Drawing.Size(56, 23);
            this.txtThreshold.TabIndex = 1;
            this.txtThreshold.TextChanged += new System.EventHandler(this.txtThreshold_TextChanged);
            // 
            // frmRotator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(444, 444);
            this.Controls.Add(this.pnlRotator);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmRotator";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "BRIROVEL Screen Rotator";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmRotator_FormClosing);
            this.Load += new System.EventHandler(this.frmRotator_Load);
            this.Resize += new System.EventHandler(this.frmRotator_Resize);
            this.mnuRotate.ResumeLayout(false);
            this.pnlRotator.ResumeLayout(false);
            this.pnlRotator.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Loads saved settings into the controls, applies the saved lock state and delay, and
        /// reads the current display mode. That last step means dm and tmpOrientation start from
        /// the real orientation and the first sensing tick compares against it.
        /// </summary>
        private void frmRotator_Load(object sender, EventArgs e)
        {
            // Mono raises Load again each time a change of ShowInTaskbar recreates the handle; the
            // settings are read once, as on Windows.
            if (loaded) return;
            loaded = true;

            // Hides the window right after start so that only the tray icon remains, matching the
            // Minimized start state.
            ShowInTaskbar = true;
            this.Hide();

            SolvaTia.Properties.Settings.Default.Reload();

            // Delay is in milliseconds. With 1000, a tilt first seen on a sensing tick is applied
            // on the next tick, one second later, if the second reading agrees.
            tmrDelay.Interval = Properties.Settings.Default.Delay;

            //initialize settings page
            txtDelay.Text = Properties.Settings.Default.Delay.ToString();
            txtThreshold.Text = Properties.Settings.Default.Threshold.ToString();
            chkUpsideDown.Checked = Properties.Settings.Default.UpsideDown;
            chkPortrait1.Checked = Properties.Settings.Default.Portrait1;
            chkPortrait2.Checked = Properties.Settings.Default.Portrait2;
            locked = Properties.Settings.Default.Locked;

            // The icon is read from an embedded resource found through this type's namespace.
            notifyIcon.Icon = new Icon(this.GetType(), "rotate.ico");
            lblVersion.Text = "Version: " + Application.ProductVersion.Substring(0, 3);

            // Setting Checked from code raises no Click, so this only mirrors the state and does
            // not toggle the lock.
            cbAutoRotate.Checked = !locked;


            // A saved locked state leaves the timer off, so no sensor reads happen until the user
            // unlocks.
            if (locked)
            {
                tmrDelay.Stop();
                mnuLockRotation.Text = "Enable Auto-Rotation";
                
                notifyIcon.Icon = new Icon(this.GetType(), "rotatedis.ico");                
            }
            else
            {
                tmrDelay.Start();
            }

            //get current resolution and orientation
            dm = NativeMethods.CreateDevmode();
            // A null device name with ENUM_CURRENT_SETTINGS reads the mode currently in use,
            // including dmDisplayOrientation.
            NativeMethods.EnumDisplaySettings(null, NativeMethods.ENUM_CURRENT_SETTINGS, ref dm);
            tmpOrientation = dm.dmDisplayOrientation;
        }

        /// <summary>
        /// Minimizing sends the form back to the tray; any other state shows it. Either way the
        /// panel is recentred. For example, a 1366x768 form and the 420x420 panel give a location
        /// of (473, 174).
        /// </summary>
        private void frmRotator_Resize(object sender, EventArgs e)
        {
            if (FormWindowState.Minimized == this.WindowState)
            {
                ShowInTaskbar = true;
                this.Hide();
            }
            else
            {
                ShowInTaskbar = false;
                this.Show();
            }

            //move the settings panel to the center of the form
            pnlRotator.Location = new Point((this.Width - pnlRotator.Width) / 2, (this.Height - pnlRotator.Height) / 2);

        }

        //Save settings
        private void btnSave_Click(object sender, EventArgs e)
        {
            // int.Parse throws for non-numeric text and out-of-range values throw explicitly, so
            // every bad entry reaches the same warning. Threshold is assigned before Delay is
            // checked. With threshold 500 and delay 100, the new threshold is already in
            // Settings.Default, which getOrientation reads live, even though Save never runs.
            // tmrDelay.Interval is set only in Load, so a saved Delay takes effect at the next
            // start.
            int iTemp;

            try
            {
                iTemp = int.Parse(txtThreshold.Text);
                if (iTemp >= 200 && iTemp <= 900)
                {
                    Properties.Settings.Default.Threshold = iTemp;
                }
                else throw new Exception();

                iTemp = int.Parse(txtDelay.Text);
                if (iTemp >= 300 && iTemp <= 5000)
                {
                    Properties.Settings.Default.Delay = iTemp;
                }
                else throw new Exception();


                Properties.Settings.Default.UpsideDown = chkUpsideDown.Checked;
                Properties.Settings.Default.Portrait1 = chkPortrait1.Checked;
                Properties.Settings.Default.Portrait2 = chkPortrait2.Checked;
                Properties.Settings.Default.Locked = locked;
                Properties.Settings.Default.Save();

                btnSave.Enabled = false;
            }
            catch (Exception)
            {
                MessageBox.Show("You have entered an invalid value.\n\n" +
                    "The tilt threshold value can only be between 200 and 900.\n" +
                    "The rotate delay value must be between 300 and 5000 milliseconds.",
                    "Invalid Value",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Every edit enables Save, including the Text and Checked assignments Load makes when they
        /// differ from the designer values.
        /// </summary>
        private void txtThreshold_TextChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
        }

        private void txtDelay_TextChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
        }

        private void chkUpsideDown_CheckedChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
        }

        private void chkPortrait1_CheckedChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
        }

        private void chkPortrait2_CheckedChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
        }

        private void btnHide_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// ShowInTaskbar is changed before Show. Maximizing then raises Resize, which centres the
        /// settings panel on the screen.
        /// </summary>
        private void mnuSettings_Click(object sender, EventArgs e)
        {
            ShowInTaskbar = false;
            this.Show();
            this.WindowState = FormWindowState.Maximized;
        }

        /// <summary>
        /// btnLock_Click ignores its arguments, so the menu, tray click and checkbox can all call
        /// it with null.
        /// </summary>
        private void mnuLockRotation_Click(object sender, EventArgs e)
        {
            btnLock_Click(null, null);
        }

        /// <summary>
        /// Toggles auto-rotation from btnLock, cbAutoRotate, the menu or a left tray click. The old
        /// icon is disposed only after its replacement is assigned, so the tray always has a live
        /// icon. The new lock state is not saved until Save or close.
        /// </summary>
        private void btnLock_Click(object sender, EventArgs e)
        {
            Icon oldIcon = notifyIcon.Icon;
            locked = !locked;

            // A checkbox click has already flipped Checked before Click runs. For example,
            // unchecking makes Checked false and locked true, and this line sets false again, so
            // both stay consistent.
            cbAutoRotate.Checked = !locked;

            if (locked)
            {
                tmrDelay.Stop();
                mnuLockRotation.Text = "Enable Auto-Rotation";
                
                notifyIcon.Icon = new Icon(this.GetType(), "rotatedis.ico");
            }
            else
            {
                tmrDelay.Start();
                mnuLockRotation.Text = "Disable Auto-Rotation";                
                
                notifyIcon.Icon = new Icon(this.GetType(), "rotate.ico");
            }
            oldIcon.Dispose();
        }

        /// <summary>
        /// Only the left button toggles; the right button opens mnuRotate through the icon's
        /// ContextMenuStrip.
        /// </summary>
        private void notifyIcon_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                btnLock_Click(null, null);
                
            }
        }

        /// <summary>
        /// Applies a rotation only when the sensing tick before set readyToRotate. It then reads
        /// the sensor again and rotates only if the result equals tmpOrientation. Whatever the
        /// outcome, the flag is cleared, so the next tick senses again.
        /// </summary>
        private void tmrDelay_Tick(object sender, EventArgs e)
        {
            if (readyToRotate)
            {
                //get current resolution and orientation
                dm = NativeMethods.CreateDevmode();
                // The mode is read again because it is both the source of the current size and
                // orientation and the structure handed to ChangeDisplaySettings.
                NativeMethods.EnumDisplaySettings(null, NativeMethods.ENUM_CURRENT_SETTINGS, ref dm);

                int iNewOrientation = getOrientation();
                if (tmpOrientation == iNewOrientation) // double-check to make sure that it was not a momentary spike 
                {
                    // All four menu checks are cleared so that exactly one, the orientation being
                    // applied, ends up checked.
                    rotateNormalLandscapeToolStripMenuItem.Checked = false;
                    rotateUpsideDownToolStripMenuItem.Checked = false;
                    rotatePortrait2ToolStripMenuItem.Checked = false;
                    rotatePortrait1ToolStripMenuItem.Checked = false;

                    switch (iNewOrientation)
                    {
                        case (int)NativeMethods.ScreenOrientation.ROTATE0:
                            rotateNormalLandscapeToolStripMenuItem.Checked = true;
                            break;
                        case (int)NativeMethods.ScreenOrientation.ROTATE180:
                            rotateUpsideDownToolStripMenuItem.Checked = true;
                            break;
                        case (int)NativeMethods.ScreenOrientation.ROTATE270:
                            rotatePortrait1ToolStripMenuItem.Checked = true;
                            break;
                        case (int)NativeMethods.ScreenOrientation.ROTATE90:
                            rotatePortrait2ToolStripMenuItem.Checked = true;
                            break;
                    }


                    // Going between a landscape value (0 or 2) and a portrait value (1 or 3) swaps
                    // width and height. For example, 1366x768 at ROTATE0 becomes 768x1366 for
                    // ROTATE90. Moves within the same group keep the size.
                    int iTmp = dm.dmPelsHeight;
                    switch (dm.dmDisplayOrientation)
                    {
                        case (int)NativeMethods.ScreenOrientation.ROTATE0:
                            if (iNewOrientation == (int)NativeMethods.ScreenOrientation.ROTATE90 || iNewOrientation == (int)NativeMethods.ScreenOrientation.ROTATE270)
                            {
                                dm.dmPelsHeight = dm.dmPelsWidth;
                                dm.dmPelsWidth = iTmp;
                            }
                            break;
                        case (int)NativeMethods.ScreenOrientation.ROTATE180:
                            if (iNewOrientation == (int)NativeMethods.ScreenOrientation.ROTATE90 || iNewOrientation == (int)NativeMethods.ScreenOrientation.ROTATE270)
                            {
                                dm.dmPelsHeight = dm.dmPelsWidth;
                                dm.dmPelsWidth = iTmp;
                            }
                            break;
                        case (int)NativeMethods.ScreenOrientation.ROTATE90:
                            if (iNewOrientation == (int)NativeMethods.ScreenOrientation.ROTATE0 || iNewOrientation == (int)NativeMethods.ScreenOrientation.ROTATE180)
                            {
                                dm.dmPelsHeight = dm.dmPelsWidth;
                                dm.dmPelsWidth = iTmp;
                            }
                            break;
                        case (int)NativeMethods.ScreenOrientation.ROTATE270:
                            if (iNewOrientation == (int)NativeMethods.ScreenOrientation.ROTATE0 || iNewOrientation == (int)NativeMethods.ScreenOrientation.ROTATE180)
                            {
                                dm.dmPelsHeight = dm.dmPelsWidth;
                                dm.dmPelsWidth = iTmp;
                            }
                            break;
                    }
                    // Set after the size swap, because the swap decides from the old orientation
                    // still in dm.
                    dm.dmDisplayOrientation = iNewOrientation;


                    // Flags of 0 ask Windows to change the current mode dynamically, without
                    // storing it in the registry.
                    int iResult = NativeMethods.ChangeDisplaySettings(ref dm, 0);
                
                    // The pointer mode follows only a change the display took. mouseVal was set
                    // by getOrientation, which is why the value must belong to the orientation
                    // just requested.
                    if (iResult == NativeMethods.DISP_CHANGE_SUCCESSFUL)
                        MouseWrapper.SetPointerMode(mouseVal);

                    // Only the restart code and -3 show a message; the other listed codes fall
                    // through silently. dm already holds the requested orientation, so
                    // parsePosition will not request it again until the reading changes.
                    if (iResult != NativeMethods.DISP_CHANGE_SUCCESSFUL)
                    {
                        switch (iResult)
                        {
                            case NativeMethods.DISP_CHANGE_BADDUALVIEW:
                                break;
                            case NativeMethods.DISP_CHANGE_BADFLAGS:
                                break;
                            case -5:
                                break;
                            case NativeMethods.DISP_CHANGE_RESTART:
                                MessageBox.Show("Please restart your system");
                                break;
                            case -3:
                                MessageBox.Show("Unable to write settings to the registry.");
                                break;
                        }
                    }
                    else
                    {
                        // Switching through Normal before Maximized makes a visible settings form
                        // take the new screen size and recentre its panel through Resize. Setting
                        // Maximized alone would be no change.
                        if(this.WindowState != FormWindowState.Minimized)
                        {
                            this.WindowState = FormWindowState.Normal;
                            this.WindowState = FormWindowState.Maximized;
                        }
                    }
                }
                
                readyToRotate = false;
            }
            else
            {
                parsePosition();
            }
        }

        private void closeBRIROVELScreenRotatorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.abortApplication();    
        }

        /// <summary>
        /// Marks a rotation as pending when the sensor suggests an orientation other than dm's. For
        /// example, with the display at ROTATE0 and a portrait tilt, tmpOrientation becomes
        /// ROTATE90 or ROTATE270 and readyToRotate becomes true.
        /// </summary>
        private void parsePosition()
        {
            tmpOrientation = getOrientation(); //determine if a new orientation needed 

            //rotate again only if the value has changed
            if (dm.dmDisplayOrientation != tmpOrientation)
            {
                readyToRotate = true;
            }
        }

        /// <summary>
        /// Returns the orientation the tilt calls for, or dm's current one when neither axis
        /// reaches Threshold or the matching orientation is not allowed. Example: with Threshold
        /// 500, x=-700 and y=200, |x| wins and x&lt;0, so the result is ROTATE270 when Portrait1 is
        /// allowed. A tie (|x| == |y|) goes to the y branch, and ROTATE0 is never blocked by a
        /// setting. Math.Abs on a short throws OverflowException for short.MinValue.
        /// </summary>
        private int getOrientation()
        {
            short x = BRIROVELAccel.GetX();
            short y = BRIROVELAccel.GetY();
            short abs_x = Math.Abs(x);
            short abs_y = Math.Abs(y);

            //keep current orientation
            int dmOrientation = dm.dmDisplayOrientation;

            // Both settings-driven checks read Properties.Settings.Default on every call, so
            // in-memory changes apply without a restart.
            if ((abs_x >= Properties.Settings.Default.Threshold) || (abs_y >= Properties.Settings.Default.Threshold))
            {
                if (abs_x > abs_y)
                {
                    if (x > 0)
                    {
                        if (Properties.Settings.Default.Portrait2)
                        {
                            //change screen orientation
                            dmOrientation = (int)NativeMethods.ScreenOrientation.ROTATE90;
                            mouseVal = 0x03;
                        }
                    }
                    else
                    {
                        if (Properties.Settings.Default.Portrait1)
                        {
                            //change screen orientation
                            dmOrientation = (int)NativeMethods.ScreenOrientation.ROTATE270;
                            mouseVal = 0x01;
                        }
                    }
                }
                else
                {
                    if (y > 0)
                    {
                        if (Properties.Settings.Default.UpsideDown)
                        {
                            //change screen orientation
                            dmOrientation = (int)NativeMethods.ScreenOrientation.ROTATE180;
                            mouseVal = 0x02;
                        }
                    }
                    else
                    {
                        //change screen orientation
                        dmOrientation = (int)NativeMethods.ScreenOrientation.ROTATE0;
                        mouseVal = 0x00;
                    }
                }

            }

            return dmOrientation;
        }

        /// <summary>
        /// Returns true when the argument's string form parses as a double under any number style
        /// in the invariant culture. For example, "1,000.5" gives true and "abc" gives false.
        /// </summary>
        static bool IsNumeric(System.Object Expression)
        {
            // Variable to collect the Return value of the TryParse method.
            bool isNum;

            // Define variable to collect out parameter of the TryParse method. If the method returns true, then the out parameter has the number stored in string.
            double retNum;

            // The TryParse method converts a string input to a number
            isNum = Double.TryParse(Convert.ToString(Expression), System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo, out retNum);
            return isNum;
        }

        /// <summary>
        /// Application.Exit closes the form, which raises FormClosing and so saves the settings.
        /// </summary>
        private void abortApplication()
        {
            Application.Exit();
        }

        /// <summary>
        /// Menu items map to orientations: Secondary Landscape is ROTATE180, Primary Landscape
        /// ROTATE0, Secondary Portrait ROTATE90 and Primary Portrait ROTATE270.
        /// </summary>
        private void rotateUpsideDownToolStripMenuItem_Click(object sender, EventArgs e)
        {
            manualRotate((int)NativeMethods.ScreenOrientation.ROTATE180);
        }

        private void rotateNormalLandscapeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            manualRotate((int)NativeMethods.ScreenOrientation.ROTATE0);
        }

        private void rotatePortrait2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            manualRotate((int)NativeMethods.ScreenOrientation.ROTATE90);
        }

        private void rotatePortrait1ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            manualRotate((int)NativeMethods.ScreenOrientation.ROTATE270);
        }

        /// <summary>
        /// Applies a chosen orientation with the same size swap and error handling as the timer
        /// path, but with no sensor check. The allow checkboxes do not limit it, so all four
        /// orientations can be chosen. Afterwards it always locks auto-rotation, even if it was
        /// already locked.
        /// </summary>
        private void manualRotate(int targetOrientation)
        {

            //get current resolution and orientation
            dm = NativeMethods.CreateDevmode();
            NativeMethods.EnumDisplaySettings(null, NativeMethods.ENUM_CURRENT_SETTINGS, ref dm);

            rotateNormalLandscapeToolStripMenuItem.Checked = false;
            rotateUpsideDownToolStripMenuItem.Checked = false;
            rotatePortrait2ToolStripMenuItem.Checked = false;
            rotatePortrait1ToolStripMenuItem.Checked = false;

            // Uses the same orientation to mouseVal pairing as getOrientation, so the pointer mode
            // matches whichever path rotated last.
            switch (targetOrientation)
            {
                case (int)NativeMethods.ScreenOrientation.ROTATE0:
                    mouseVal = 0x00;
                    rotateNormalLandscapeToolStripMenuItem.Checked = true;
                    break;
                case (int)NativeMethods.ScreenOrientation.ROTATE180:
                    mouseVal = 0x02;
                    rotateUpsideDownToolStripMenuItem.Checked = true;
                    break;
                case (int)NativeMethods.ScreenOrientation.ROTATE270:
                    mouseVal = 0x01;
                    rotatePortrait1ToolStripMenuItem.Checked = true;
                    break;
                case (int)NativeMethods.ScreenOrientation.ROTATE90:
                    rotatePortrait2ToolStripMenuItem.Checked = true;
                    mouseVal = 0x03;
                        break;
            }

            // Same landscape/portrait size swap as in tmrDelay_Tick, decided from the orientation
            // dm held before this call.
            int iTmp = dm.dmPelsHeight;
            switch (dm.dmDisplayOrientation)
            {
                case (int)NativeMethods.ScreenOrientation.ROTATE0:
                    if (targetOrientation == (int)NativeMethods.ScreenOrientation.ROTATE90 || targetOrientation == (int)NativeMethods.ScreenOrientation.ROTATE270)
                    {
                        dm.dmPelsHeight = dm.dmPelsWidth;
                        dm.dmPelsWidth = iTmp;
                    }
                    break;
                case (int)NativeMethods.ScreenOrientation.ROTATE180:
                    if (targetOrientation == (int)NativeMethods.ScreenOrientation.ROTATE90 || targetOrientation == (int)NativeMethods.ScreenOrientation.ROTATE270)
                    {
                        dm.dmPelsHeight = dm.dmPelsWidth;
                        dm.dmPelsWidth = iTmp;
                    }
                    break;
                case (int)NativeMethods.ScreenOrientation.ROTATE90:
                    if (targetOrientation == (int)NativeMethods.ScreenOrientation.ROTATE0 || targetOrientation == (int)NativeMethods.ScreenOrientation.ROTATE180)
                    {
                        dm.dmPelsHeight = dm.dmPelsWidth;
                        dm.dmPelsWidth = iTmp;
                    }
                    break;
                case (int)NativeMethods.ScreenOrientation.ROTATE270:
                    if (targetOrientation == (int)NativeMethods.ScreenOrientation.ROTATE0 || targetOrientation == (int)NativeMethods.ScreenOrientation.ROTATE180)
                    {
                        dm.dmPelsHeight = dm.dmPelsWidth;
                        dm.dmPelsWidth = iTmp;
                    }
                    break;
            }
            dm.dmDisplayOrientation = targetOrientation;

            int iResult = NativeMethods.ChangeDisplaySettings(ref dm, 0);

            if (iResult == NativeMethods.DISP_CHANGE_SUCCESSFUL)
                MouseWrapper.SetPointerMode(mouseVal);

            if (iResult != NativeMethods.DISP_CHANGE_SUCCESSFUL)
            {
                switch (iResult)
                {
                    case NativeMethods.DISP_CHANGE_BADDUALVIEW:
                        break;
                    case NativeMethods.DISP_CHANGE_BADFLAGS:
                        break;
                    case -5:
                        break;
                    case NativeMethods.DISP_CHANGE_RESTART:
                        MessageBox.Show("Please restart your system");
                        break;
                    case -3:
                        MessageBox.Show("Unable to write settings to the registry.");
                        break;
                }
            }
            else
            {
                if (this.WindowState != FormWindowState.Minimized)
                {
                    this.WindowState = FormWindowState.Normal;
                    this.WindowState = FormWindowState.Maximized;
                }
            }

            // Clears any half-finished sensing cycle, so the first tick after unlocking reads the
            // sensor instead of applying an old candidate.
            readyToRotate = false;

            //to avoid the rotator screen to rotate while the system is in manual rotation
            locked = true;
            // The lock takes effect at once but is written to settings only when they are saved.
            cbAutoRotate.Checked = !locked;
            tmrDelay.Stop();
            btnLock.Text = "Enable Auto-Rotation";
            mnuLockRotation.Text = "Enable Auto-Rotation";
           
            // The old icon is disposed after the new one is shown, as in btnLock_Click.
            Icon oldIcon = notifyIcon.Icon;
            notifyIcon.Icon = new Icon(this.GetType(), "rotatedis.ico");
            oldIcon.Dispose();
        }

        private void mnuRotate_Opening(object sender, CancelEventArgs e)
        {

        }

        /// <summary>
        /// Runs the Save handler. Invalid text in the boxes shows the warning and writes nothing,
        /// but the close still goes ahead because e.Cancel is never set.
        /// </summary>
        private void frmRotator_FormClosing(object sender, FormClosingEventArgs e)
        {
            //save user settings on closing
            btnSave_Click(null, null);
        }

        private void pnlRotator_Paint(object sender, PaintEventArgs e)
        {

        }


    }
}
