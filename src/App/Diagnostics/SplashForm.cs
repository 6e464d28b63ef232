/*
 * Shows a borderless, top-most 500x300 picture window that closes itself after a set number of
 * seconds, or earlier through CloseSplash. The constructor stores the new form in a static field
 * that CloseSplash reads, so only the most recently created splash can be closed that way. A
 * Windows Forms timer, disposed together with the form, calls Close when its interval elapses. On
 * load the window centres itself over AppBranding.GetMainWindow().
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.Shared;

namespace App.Diagnostics
{
    public class SplashForm : Form
    {
        // Last created splash window
        private static SplashForm instance;

        // Display time in seconds
        private readonly int timeout;

        PictureBox splashPicture;
        private IContainer components = null;

        public SplashForm(int timeoutInSeconds)
        {
            InitializeComponent();

            Instance(this);
            timeout = timeoutInSeconds;
            Timer timer = new Timer();
            // Seconds become milliseconds, so the default of 2 gives 2000. A timeout of 0 or less
            // gives an interval below 1, which the timer rejects with an exception.
            timer.Interval = GetDelaySeconds() * 1000;
            // Tick runs on the UI thread. Close on this modeless form disposes it, and that in
            // turn disposes the timer.
            timer.Tick += this.OnSplashTimeout;
            timer.Enabled = true;
            // The timer goes with the form, however the form is closed.
            Disposed += delegate { timer.Dispose(); };
        }

        private static SplashForm Instance() => instance;

        private static void Instance(SplashForm value) => instance = value;

        public int GetDelaySeconds() => timeout;

        // Show a splash image during initialization
        public static void ShowSplash(int splashTimeout = 2)
        {
            SplashForm splash = new SplashForm(splashTimeout);
            splash.Show();
        }

        // Close the splash screen
        public static void CloseSplash()
        {
            SplashForm splash = Instance();
            // Does nothing when no splash has been created yet.
            splash?.Close();
        }

        // Center the splash screen on the main window
        protected override void OnLoad(EventArgs EventArgs)
        {
            base.OnLoad(EventArgs);

            // Center splash screen in parent window
            Point ParentLocation = AppBranding.GetMainWindow().Location;
            Size ParentWindowSize = AppBranding.GetMainWindow().Size;
            // For example, a parent at (100, 50) sized 1200x800 has its centre at (700, 450);
            // subtracting half of 500x300 places the splash at (450, 300).
            var CenterOfParentX = ParentLocation.X + ParentWindowSize.Width / 2;
            var CenterOFParentY = ParentLocation.Y + ParentWindowSize.Height / 2;
            var WindowSplashX = CenterOfParentX - (Size.Width / 2);
            var WindowSplashY = CenterOFParentY - (Size.Height / 2);
            Location = new Point(WindowSplashX, WindowSplashY);

            // Make sure the splash window gets fully painted
            Application.DoEvents();
        }

        // Cleanup
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            splashPicture = new PictureBox();
            ((ISupportInitialize)splashPicture).BeginInit();
            SuspendLayout();
            // 
            // splashPicture
            // 
            splashPicture.Dock = DockStyle.Fill;
            splashPicture.Image = (Image)ResourceLoader.SplashImage();
            splashPicture.Location = new Point(0, 0);
            splashPicture.Margin = new Padding(0);
            splashPicture.Name = StringTable.nba();
            splashPicture.Size = new Size(500, 300);
            splashPicture.TabIndex = 0;
            splashPicture.TabStop = false;
            // 
            // SplashForm
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            ClientSize = new Size(500, 300);
            Controls.Add(splashPicture);
            FormBorderStyle = FormBorderStyle.None;
            MaximumSize = new Size(500, 300);
            MinimumSize = new Size(500, 300);
            Name = StringTable.naz();
            StartPosition = FormStartPosition.CenterScreen;
            Text = StringTable.naz();
            TopMost = true;
            ((ISupportInitialize)splashPicture).EndInit();
            ResumeLayout(false);
        }

        private void OnSplashTimeout(object sender, EventArgs EventArgs)
        {
            Close();
        }
    }
}
