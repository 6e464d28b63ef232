using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace App.Dialogs
{
    /// <summary>
    /// Live plot of six streamed series over time, each scaled to its own range. While absorbing
    /// is off, new points are dropped; while paused, points are kept but the view is not redrawn.
    /// </summary>
    public class ChartControl : Control
    {
        private const int Capacity = 3600;
        private static readonly Color[] colors = { Color.Black, Color.Blue, Color.Gray, Color.Green, Color.DarkOrange, Color.Purple };
        private readonly List<double[]> points = new List<double[]>();
        private bool absorb = true;
        private bool pause;

        public ChartControl()
        {
            DoubleBuffered = true;
            BackColor = Color.White;
        }

        public void StreamAbsorb(bool value) => absorb = value;

        public void StreamPause(bool value)
        {
            pause = value;
            Invalidate();
        }

        public void StreamReset()
        {
            points.Clear();
            Invalidate();
        }

        public void StreamData(DateTime time, double a, double b, double c, double d, double e, double f)
        {
            if (!absorb) return;
            points.Add(new[] { a, b, c, d, e, f });
            if (points.Count > Capacity) points.RemoveAt(0);
            if (!pause) Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (points.Count < 2) return;
            var area = ClientRectangle;
            area.Inflate(-4, -4);
            for (int series = 0; series < colors.Length; series++)
            {
                double min = points.Min(p => p[series]), max = points.Max(p => p[series]);
                double range = max > min ? max - min : 1;
                var line = points.Select((p, i) => new PointF(
                    area.Left + i * area.Width / (float)(points.Count - 1),
                    area.Bottom - (float)((p[series] - min) / range) * area.Height)).ToArray();
                using (var pen = new Pen(colors[series]))
                    e.Graphics.DrawLines(pen, line);
            }
        }
    }
}
