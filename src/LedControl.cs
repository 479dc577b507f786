using System.Drawing;
using System.Windows.Forms;

namespace CrimpControlSoftware
{
    /// <summary>
    /// Round indicator of one check: green when it passed, red when it failed, grey with no
    /// result.
    /// </summary>
    public class LedControl : UserControl
    {
        private Color color = Color.LightGray;

        public LedControl()
        {
            this.Size = new Size(20, 20);
            this.DoubleBuffered = true;
        }

        /// <summary>
        /// Shows the result of the check and makes the LED visible again.
        /// </summary>
        public void Set(bool pass)
        {
            color = pass ? Color.LimeGreen : Color.Red;
            this.Visible = true;
            this.Invalidate();
        }

        /// <summary>
        /// false clears the result.
        /// </summary>
        public void Enable(bool enable)
        {
            if (!enable)
            {
                color = Color.LightGray;
                this.Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            int d = System.Math.Min(this.Width, this.Height) - 2;
            using (Brush brush = new SolidBrush(color))
                e.Graphics.FillEllipse(brush, 1, 1, d, d);
            e.Graphics.DrawEllipse(Pens.DimGray, 1, 1, d, d);
        }
    }
}
