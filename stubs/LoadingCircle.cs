// 替身 (stand-in): CNPOPSOFT.Controls.LoadingCircle 等待动画控件。Active 时按 RotationSpeed
// 毫秒转动: 从内圆到外圆画 NumberSpoke 根辐条, 领头的一根为 Color, 后面的逐渐变淡。
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CNPOPSOFT.Controls
{
    public class LoadingCircle : Control
    {
        public enum StylePresets { MacOSX }

        private readonly Timer timer = new Timer();
        private int position;

        public Color Color { get; set; }
        public int InnerCircleRadius { get; set; }
        public int OuterCircleRadius { get; set; }
        public int NumberSpoke { get; set; }
        public int SpokeThickness { get; set; }
        /// <summary>
        /// Setting StylePreset changes nothing else in this stub, while the library's setter
        /// applies the preset's spoke count, spoke thickness and circle radii.
        /// </summary>
        public StylePresets StylePreset { get; set; }

        public LoadingCircle()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            timer.Tick += (s, e) =>
            {
                position = (position + 1) % Math.Max(NumberSpoke, 1);
                Invalidate();
            };
        }

        public int RotationSpeed
        {
            get { return timer.Interval; }
            set { timer.Interval = Math.Max(value, 1); }
        }

        public bool Active
        {
            get { return timer.Enabled; }
            set { timer.Enabled = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (NumberSpoke <= 0)
                return;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            PointF centre = new PointF(Width / 2f, Height / 2f);
            for (int i = 0; i < NumberSpoke; i++)
            {
                // i = 0 是领头的辐条, 越往后越淡
                int spoke = (position - i + NumberSpoke) % NumberSpoke;
                double angle = 2 * Math.PI * spoke / NumberSpoke;
                int alpha = Active ? 255 - 230 * i / NumberSpoke : 60;
                using (Pen pen = new Pen(Color.FromArgb(alpha * Color.A / 255, Color), SpokeThickness))
                {
                    pen.StartCap = pen.EndCap = LineCap.Round;
                    e.Graphics.DrawLine(pen,
                        (float)(centre.X + InnerCircleRadius * Math.Cos(angle)), (float)(centre.Y + InnerCircleRadius * Math.Sin(angle)),
                        (float)(centre.X + OuterCircleRadius * Math.Cos(angle)), (float)(centre.Y + OuterCircleRadius * Math.Sin(angle)));
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
