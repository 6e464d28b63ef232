using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace App.Diagnostics
{
    /// <summary>
    /// Form base class that rescales itself and every child control once, on first load, from the
    /// design DPI of 96 to the window's current DPI, using sizes captured before scaling.
    /// </summary>
    public class DpiScaleForm : Form
    {
        // Size
        Size originalSize;
        Size originalMinimumSize;
        Size originalMaximumSize;

        // Position
        Point originalLocation;

        // Get the DPI of a window
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetDpiForWindow", SetLastError = true)]
        private static extern int GetDpiForWindow(nint hwnd);

        // Get current DPI
        private float GetCurrentDpi()
        {
            // Handle is read before this check, so a form whose handle is not yet created gets it
            // created here. The 96 default applies only if that still yields zero.
            if (Handle == IntPtr.Zero)
                return 96f;
            try
            {
                // Returns the per-window DPI, e.g. 144 on a 150% monitor. If the call throws, the
                // DPI of a graphics object for this form is used instead.
                return GetDpiForWindow(Handle);
            }
            catch
            {
                using (var graphics = CreateGraphics())
                    return graphics.DpiX;
            }
        }

        // Save all sizes and positions
        private void SaveDimensions()
        {
            // Save main window dimensions
            originalSize = Size;
            originalMinimumSize = MinimumSize;
            originalMaximumSize = MaximumSize;
            originalLocation = Location;

            // Save all child control dimensions
            SaveControlDimensions(this);
        }

        // Save dimensions of a control and all children
        private void SaveControlDimensions(Control container)
        {
            // Records every descendant before any scaling runs, so each later scale starts from
            // design values and not from already scaled ones.
            foreach (Control ctrl in container.Controls)
            {
                ControlLayoutInfo dims = new ControlLayoutInfo();
                dims.SetCachedSize(ctrl.Size);
                dims.SetCachedLocation(ctrl.Location);
                dims.SetCachedMargin(ctrl.Margin);
                dims.SetCachedPadding(ctrl.Padding);
                dims.SetCachedMinimumSize(ctrl.MinimumSize);
                dims.SetCachedMaximumSize(ctrl.MaximumSize);
                // The font is always cached as null, so the font branch of ScaleControl never runs
                // and fonts, sized in points, follow the DPI by themselves.
                dims.SetCachedFont(null);

                // A control is recorded only the first time it is seen, which keeps the first
                // captured design values even if this method runs again.
                if (!originalDimensions.ContainsKey(ctrl))
                {
                    originalDimensions.Add(ctrl, dims);
                }

                if (ctrl.HasChildren)
                {
                    SaveControlDimensions(ctrl);
                }
            }
        }

        // Specialized scaling for problematic controls
        private void ScaleSpecialControl(Control control, float scaleFactor)
        {
            // Handle DataGridView specifically
            if (control is DataGridView dgv)
            {
                ScaleDataGridView(dgv, scaleFactor);
            }
            // Handle TableLayoutPanel
            else if (control is TableLayoutPanel tlp)
            {
                ScaleTableLayoutPanel(tlp, scaleFactor);
            }
            // Handle ListView
            else if (control is ListView lv)
            {
                ScaleListView(lv, scaleFactor);
            }
            // Handle TreeView
            else if (control is TreeView tv)
            {
                // These type-specific scalers multiply current values, not cached ones, so
                // ScaleChildControls runs them only once for each control.
                tv.ItemHeight = (int)(tv.ItemHeight * scaleFactor);
            }
            // Handle ToolStrip
            else if (control is ToolStrip ts)
            {
                ScaleToolStrip(ts, scaleFactor);
            }
        }

        // Scale TableLayoutPanel
        private void ScaleTableLayoutPanel(TableLayoutPanel tableLayoutPanel, float scaleFactor)
        {
            // Scale column styles
            for (int i = 0; i < tableLayoutPanel.ColumnStyles.Count; i++)
            {
                // Only absolute rows and columns hold pixels. Percent and AutoSize styles are
                // relative and stay as they are.
                if (tableLayoutPanel.ColumnStyles[i].SizeType == SizeType.Absolute)
                {
                    tableLayoutPanel.ColumnStyles[i].Width *= scaleFactor;
                }
            }

            // Scale row styles
            for (int i = 0; i < tableLayoutPanel.RowStyles.Count; i++)
            {
                if (tableLayoutPanel.RowStyles[i].SizeType == SizeType.Absolute)
                {
                    tableLayoutPanel.RowStyles[i].Height *= scaleFactor;
                }
            }
        }

        // Scale DataGridView
        private void ScaleDataGridView(DataGridView dataGridView, float scaleFactor)
        {
            dataGridView.ColumnHeadersHeight = (int)(dataGridView.ColumnHeadersHeight * scaleFactor);
            dataGridView.RowHeadersWidth = (int)(dataGridView.RowHeadersWidth * scaleFactor);

            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                // Columns of zero width are skipped, so a zero stays zero.
                if (column.Width > 0)
                {
                    column.Width = (int)(column.Width * scaleFactor);
                }
            }
        }

        // Scale ListView
        private void ScaleListView(ListView listView, float scaleFactor)
        {
            foreach (ColumnHeader column in listView.Columns)
            {
                column.Width = (int)(column.Width * scaleFactor);
            }
        }

        // Scale ToolStrip
        private void ScaleToolStrip(ToolStrip toolStrip, float scaleFactor)
        {
            toolStrip.ImageScalingSize = new Size(
                (int)(toolStrip.ImageScalingSize.Width * scaleFactor),
                (int)(toolStrip.ImageScalingSize.Height * scaleFactor)
            );
        }

        private System.ComponentModel.IContainer components = null;

        // Backing field for property
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool scalingEnabled = true;

        // Store original values
        private float designDpi = 96f;
        private float currentDpi = 96f;
        private bool initialized = false;

        // Store original control dimensions and properties
        private Dictionary<Control, ControlLayoutInfo> originalDimensions = new Dictionary<Control, ControlLayoutInfo>();

        // Controls whose type-specific values have been scaled already
        private HashSet<Control> speciallyScaled = new HashSet<Control>();

        public DpiScaleForm()
        {
            // The layout is designed at 96 DPI and OnLoad scales it itself, so Windows Forms'
            // own autoscaling stays off; with both, every size would be scaled twice.
            AutoScaleMode = AutoScaleMode.None;
            AutoScaleDimensions = new SizeF(96f, 96f);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.EnableNotifyMessage, true);
        }

        protected override void OnLoad(EventArgs e)
        {
            // The flag keeps OnLoad from capturing and scaling a second time if the form is loaded
            // again.
            if (!initialized)
            {
                // Get current DPI BEFORE saving dimensions
                currentDpi = GetCurrentDpi();
                // This must run before ApplyScaling, which returns early until initialized is true
                // and reads the cached originals.
                SaveDimensions();
                initialized = true;
                ApplyScaling();
            }
            base.OnLoad(e);
        }

        // Scale all UI elements
        private void ApplyScaling(float? scaleOverride = null)
        {
            if (!initialized) return; // Not initialized yet
            // Get the DPI scaling factor
            float dpi = scaleOverride ?? currentDpi / designDpi;

            // Rescale the form and all controls
            if (Math.Abs(dpi - 1f) < 0.01f) return; // No scaling needed

            try
            {
                // Suspend layouts to prevent recalculation
                SuspendAllLayouts(this);

                // Scale the form itself first
                ScaleForm(dpi);

                // Scale child controls
                ScaleChildControls(this, dpi);
            }
            finally
            {
                // Resume layouts
                ResumeAllLayouts(this);
                // Passing true repaints child controls as well.
                Invalidate(true);
            }
        }

        private void SuspendAllLayouts(Control container)
        {
            container.SuspendLayout();
            // Every control recorded at load is suspended, not only the direct children, so nested
            // layouts do not recalculate between individual size changes.
            originalDimensions.Keys.ToList().ForEach(ctrl => ctrl.SuspendLayout());
        }

        private void ResumeAllLayouts(Control container)
        {
            originalDimensions.Keys.ToList().ForEach(ctrl => ctrl.ResumeLayout(false));
            container.ResumeLayout(false);
        }

        private void ScaleForm(float dpi)
        {
            // When scaling is disabled, only the form's own bounds and icon are skipped. Child
            // controls are still scaled.
            if (!ScalingEnabled()) return;
            // Scale form size
            Size = new Size((int)(originalSize.Width * dpi), (int)(originalSize.Height * dpi));

            // An empty size means no limit was set, so it is left empty. Scaling it would turn "no
            // limit" into a 0x0 limit.
            if (originalMinimumSize != Size.Empty)
            {
                MinimumSize = new Size((int)(originalMinimumSize.Width * dpi), (int)(originalMinimumSize.Height * dpi));
            }

            if (originalMaximumSize != Size.Empty)
            {
                MaximumSize = new Size((int)(originalMaximumSize.Width * dpi), (int)(originalMaximumSize.Height * dpi));
            }

            // Scale icon if present
            if (Icon != null && dpi > 1.2f)
            {
                try
                {
                    var originalIconSize = Icon.Size;
                    Icon = new Icon(Icon, (int)(originalIconSize.Width * dpi), (int)(originalIconSize.Height * dpi));
                }
                catch
                {
                    // Keep the current icon
                }
            }
        }

        // Method to manually adjust scale on child controls
        public void ScaleSubtree(Control ctrl)
        {
            // Skip if not initialized
            if (!initialized) return;

            // This uses the DPI captured at load and does not read it again, so a subtree added
            // later matches the rest of the form.
            float dpi = currentDpi / designDpi;
            if (Math.Abs(dpi - 1f) < 0.01f) return;

            // Controls added after load are recorded here, before they are scaled, with the control
            // itself when it already has a parent; one without a parent keeps its own size.
            SaveControlDimensions(ctrl.Parent ?? ctrl);
            if (originalDimensions.ContainsKey(ctrl))
            {
                ScaleControl(ctrl, dpi);
            }
            ScaleChildControls(ctrl, dpi);
        }

        // Helper methods to recursively scale controls
        private void ScaleChildControls(Control container, float dpi)
        {
            foreach (Control ctrl in container.Controls)
            {
                // Only controls with cached originals are resized; ScaleSubtree records those
                // added after load before it gets here.
                if (originalDimensions.ContainsKey(ctrl))
                {
                    ScaleControl(ctrl, dpi);
                }

                // Special handling for specific control types, once per control, as it multiplies
                // current values
                if (speciallyScaled.Add(ctrl))
                {
                    ScaleSpecialControl(ctrl, dpi);
                }

                if (ctrl.HasChildren)
                {
                    ScaleChildControls(ctrl, dpi);
                }
            }
        }

        private void ScaleControl(Control ctrl, float dpi)
        {
            // Values are always computed from the cached design values, so repeating this for a
            // control gives the same result, e.g. a width of 200 at factor 1.5 is always 300.
            ControlLayoutInfo orig = originalDimensions[ctrl];

            // Apply size and position with DPI scaling
            ctrl.Size = new Size((int)(orig.GetCachedSize().Width * dpi), (int)(orig.GetCachedSize().Height * dpi));
            ctrl.Location = new Point((int)(orig.GetCachedLocation().X * dpi), (int)(orig.GetCachedLocation().Y * dpi));
            ctrl.Margin = new Padding((int)(orig.GetCachedMargin().Left * dpi),(int)(orig.GetCachedMargin().Top * dpi),(int)(orig.GetCachedMargin().Right * dpi),(int)(orig.GetCachedMargin().Bottom * dpi));
            ctrl.Padding = new Padding((int)(orig.GetCachedPadding().Left * dpi),(int)(orig.GetCachedPadding().Top * dpi),(int)(orig.GetCachedPadding().Right * dpi),(int)(orig.GetCachedPadding().Bottom * dpi));

            // Empty minimum and maximum sizes mean unset and are left alone.
            if (orig.GetCachedMinimumSize() != Size.Empty)
            {
                ctrl.MinimumSize = new Size((int)(orig.GetCachedMinimumSize().Width * dpi), (int)(orig.GetCachedMinimumSize().Height * dpi));
            }

            if (orig.GetCachedMaximumSize() != Size.Empty)
            {
                ctrl.MaximumSize = new Size((int)(orig.GetCachedMaximumSize().Width * dpi), (int)(orig.GetCachedMaximumSize().Height * dpi));
            }

            // Apply font scaling if needed
            if (orig.GetCachedFont() != null)
            {
                float fontSize = orig.GetCachedFont().Size * dpi;
                ctrl.Font?.Dispose();
                ctrl.Font = new Font(orig.GetCachedFont().FontFamily, fontSize, orig.GetCachedFont().Style);
            }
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

        public bool ScalingEnabled()
        {
            return scalingEnabled;
        }

        public void SetScalingEnabled(bool value)
        {
            scalingEnabled = value;
        }

        private class ControlLayoutInfo
        {
            private System.Drawing.Size size;

            private System.Drawing.Point location;

            private System.Windows.Forms.Padding margin;

            private System.Windows.Forms.Padding padding;

            private System.Drawing.Size minimumSize;

            private System.Drawing.Size maximumSize;

            private System.Drawing.Font font;

            public System.Drawing.Size GetCachedSize() => size;

            public void SetCachedSize(System.Drawing.Size value) => size = value;

            public System.Drawing.Point GetCachedLocation() => location;

            public void SetCachedLocation(System.Drawing.Point value) => location = value;

            public System.Windows.Forms.Padding GetCachedMargin() => margin;

            public void SetCachedMargin(System.Windows.Forms.Padding value) => margin = value;

            public System.Windows.Forms.Padding GetCachedPadding() => padding;

            public void SetCachedPadding(System.Windows.Forms.Padding value) => padding = value;

            public System.Drawing.Size GetCachedMinimumSize() => minimumSize;

            public void SetCachedMinimumSize(System.Drawing.Size value) => minimumSize = value;

            public System.Drawing.Size GetCachedMaximumSize() => maximumSize;

            public void SetCachedMaximumSize(System.Drawing.Size value) => maximumSize = value;

            public System.Drawing.Font GetCachedFont() => font;

            public void SetCachedFont(System.Drawing.Font value) => font = value;
        }
    }
}
