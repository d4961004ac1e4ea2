using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace garrino
{
    /// <summary>
    /// Label that paints a three-colour gradient (from, mid, to) in two bands. The Gloss effect
    /// darkens the mid colour where the two halves meet, giving a glassy edge.
    /// </summary>
    [DesignTimeVisible(true)]
    [ToolboxBitmap(typeof(GradientLabel))]
    public class GlassLabel : System.Windows.Forms.Label
    {
        private Color _gradientfrom = new Color();
        private Color _gradientto = new Color();
        private Color _gradientmid = new Color();
        private bool _gradienthover;
        private Color _gradienthoverfrom = new Color();
        private Color _gradienthovermid = new Color();
        private Color _gradienthoverto = new Color();
        private Color _activegradientfrom = new Color();
        private Color _activegradientmid = new Color();
        private Color _activegradientto = new Color();
        private int _gradientheight;
        private LinearGradientMode _gradientmode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
        private bool _gradienthoverinverse = false;

        /// <summary>
        /// Selects the paint path: Dull splits the control at GradientHeight, Gloss splits it at
        /// half the height.
        /// </summary>
        public enum GradientEffect : int
        {
            Dull = 1,
            Gloss = 2
        };

        private GradientEffect _gradienteffect;
        /// <summary>
        /// Divisor applied to the mid colour's RGB channels for the lower half in Gloss mode.
        /// </summary>
        private double _glassdepth;

        public GlassLabel()
            : base()
        {
            _gradientheight = this.Height;
            _gradientfrom = Color.AliceBlue;
            _gradientto = Color.MediumBlue;
            _activegradientfrom = _gradientfrom;
            _activegradientmid = _gradientmid;
            _activegradientto = _gradientto;
            _gradienteffect = GradientEffect.Dull;
            _glassdepth = 1.2;
        }

        /// <summary>
        /// Raises the System.Windows.Forms.Control.OnPaint event.
        /// </summary>
        [Description("Raises the System.Windows.Forms.Control.OnPaint event.")]
        protected override void OnPaint(PaintEventArgs e)
        {
            this.BackColor = _activegradientto;

            // Dull: the upper band goes from the start colour to the mid colour, and the lower
            // band from the mid colour to the end colour.
            if (GradientGloss == GlassLabel.GradientEffect.Dull)
            {
                // The upper band covers y = 1 to _gradientheight. With Height 40 and a gradient
                // height of 15, that is rows 1 to 15.
                Rectangle rf = new Rectangle(1, 1, Width - 2, _gradientheight);
                LinearGradientBrush brf = new LinearGradientBrush(rf, _activegradientfrom, _activegradientmid, _gradientmode);
                e.Graphics.FillRectangle(brf, 1, 1, Width - 2, _gradientheight);
                brf.Dispose();

                // The lower band fills from _gradientheight + 1 down to Height - 2. In the example
                // above that is rows 16 to 37, 22 rows. The brush rectangle starts one row higher,
                // so the colour ramp is shifted by one pixel. The brush rectangle keeps a height of at
                // least 1, so a _gradientheight of Height - 1 or more leaves the lower band empty.
                Rectangle rt = new Rectangle(1, _gradientheight, Width - 2, Math.Max(1, Height - _gradientheight - 1));
                LinearGradientBrush brt = new LinearGradientBrush(rt, _activegradientmid, _activegradientto, _gradientmode);
                e.Graphics.FillRectangle(brt, 1, _gradientheight + 1, Width - 2, Height - _gradientheight - 2);

                brt.Dispose();
            }
            else
            {
                // Gloss: the top half goes from the start colour to the mid colour. With Height
                // 41, Height / 2 is 20 under integer division.
                Rectangle fr = new Rectangle(1, 1, Width - 2, Height / 2);
                LinearGradientBrush fb = new LinearGradientBrush(fr, _activegradientfrom, _activegradientmid, _gradientmode);
                e.Graphics.FillRectangle(fb, 1, 1, Width - 2, Height / 2);
                fb.Dispose();

                // Divides each channel by the depth and truncates. With mid (200, 100, 50) and
                // depth 1.2, the result is (166, 83, 41). A depth below 1 brightens instead, and a
                // channel is held at 255: 200 / 0.5 = 400 gives 255.
                int R = Math.Min(255, (int)(_activegradientmid.R / _glassdepth));
                int G = Math.Min(255, (int)(_activegradientmid.G / _glassdepth));
                int B = Math.Min(255, (int)(_activegradientmid.B / _glassdepth));
                // Alpha is kept unchanged, so only brightness shifts, not transparency.
                int A = _activegradientmid.A;
                Color cl = Color.FromArgb(A, R, G, B);

                // The lower half starts at Height / 2 with the darkened mid colour, so there is a
                // hard step at the midline rather than a smooth blend; that step is the gloss
                // edge. Its fill stops one row short, at Height - 2.
                Rectangle tr = new Rectangle(1, Height / 2, Width - 2, Height / 2);
                LinearGradientBrush tb = new LinearGradientBrush(tr, cl, _activegradientto, _gradientmode);
                e.Graphics.FillRectangle(tb, 1, Height / 2, Width - 2, Height / 2 - 1);

                tb.Dispose();
            }

            // Base painting runs after the fills so the text draws over them.
            base.OnPaint(e);
        }

        /// <summary>
        /// Raises the System.Windows.Forms.Control.OnMouseEnter event.
        /// </summary>
        [Description("Raises the System.Windows.Forms.Control.OnMouseEnter event.")]
        protected override void OnMouseEnter(EventArgs e)
        {
            if (_gradienthover)
            {
                // Inverse swaps only the ends; the mid colour stays in the middle in both
                // directions.
                if (_gradienthoverinverse)
                {
                    _activegradientfrom = _gradienthoverto;
                    _activegradientmid = _gradienthovermid;
                    _activegradientto = _gradienthoverfrom;
                }
                else
                {
                    _activegradientfrom = _gradienthoverfrom;
                    _activegradientmid = _gradienthovermid;
                    _activegradientto = _gradienthoverto;
                }
            }
            this.Invalidate();
            base.OnMouseEnter(e);
        }

        /// <summary>
        /// Raises the System.Windows.Forms.Control.OnMouseLeave event.
        /// </summary>
        [Description("Raises the System.Windows.Forms.Control.OnMouseLeave event.")]
        protected override void OnMouseLeave(EventArgs e)
        {
            // Leaving always restores all three normal colours, whether or not hover was enabled.
            _activegradientfrom = _gradientfrom;
            _activegradientmid = _gradientmid;
            _activegradientto = _gradientto;
            this.Invalidate();
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// The starting color of the gradient.
        /// </summary>
        [Description("The starting color of the gradient.")]
        public Color GradientColorFrom 
        { 
            get { return _gradientfrom; } 
            set 
            { 
                _gradientfrom = value; 
                // Updates the painted colour immediately, even while hovered.
                _activegradientfrom = value;
                Invalidate(); 
            } 
        }

        /// <summary>
        /// The final color of the gradient. This also sets the control back color.
        /// </summary>
        [Description("The final color of the gradient. This also sets the control back color.")]
        public Color GradientColorTo 
        { 
            get { return _gradientto; } 
            set 
            { 
                _gradientto = value; 
                _activegradientto = value;
                Invalidate(); 
            } 
        }

        /// <summary>
        /// The middle portion of the gradient. The gradient fills from the From color to this color and finally to the To color
        /// </summary>
        [Description("The middle portion of the gradient. The gradient fills from the From color to this color and finally to the To color")]
        public Color GradientColorMid 
        { 
            get { return _gradientmid; } 
            set 
            { 
                // Also applied at once to the painted mid colour, which both paint modes use.
                _gradientmid = value; 
                _activegradientmid = value;
                Invalidate(); 
            } 
        }

        /// <summary>
        /// Sets the direction of the gradient.
        /// </summary>
        [Description("Sets the direction of the gradient.")]
        [DefaultValue(LinearGradientMode.Vertical)]
        public LinearGradientMode GradientMode 
        { 
            get { return _gradientmode; } 
            set 
            { 
                _gradientmode = value; 
                Invalidate(); 
            } 
        }

        /// <summary>
        /// True if the gradient should change color as a result of mouse hover.
        /// </summary>
        [Description("True if the gradient should change color as a result of mouse hover.")]
        public bool GradientHover 
        { 
            get { return _gradienthover; } 
            set 
            { 
                _gradienthover = value; 
                Invalidate(); 
            } 
        }

        /// <summary>
        /// The starting color of the gradient when mouse hover is in effect.
        /// </summary>
        [Description("The starting color of the gradient when mouse hover is in effect.")]
        public Color GradientHoverColorFrom 
        { 
            get { return _gradienthoverfrom; } 
            set 
            { 
                _gradienthoverfrom = value; 
                Invalidate(); 
            } 
        }

        [Description("The mid tone of the hover gradient.")]
        public Color GradientHoverColorMid 
        { 
            get { return _gradienthovermid; } 
            set 
            { 
                // Stored only; it becomes visible on the next mouse enter when hover is on.
                _gradienthovermid = value; 
                Invalidate(); 
            } 
        }

        /// <summary>
        /// The final color of the gradient when mouse hover is in effect.
        /// </summary>
        [Description("The final color of the gradient when mouse hover is in effect.")]
        public Color GradientHoverColorTo 
        { 
            get { return _gradienthoverto; } 
            set 
            { 
                _gradienthoverto = value; 
                Invalidate(); 
            } 
        }

        /// <summary>
        /// The height of the gradient.
        /// </summary>
        [Description("The height of the gradient.")]
        [DefaultValue(1)]
        public int GradientHeight 
        { 
            get { return _gradientheight; } 
            set 
            { 
                // Zero or negative heights are rejected. Values near or above the control height
                // leave the lower band of the Dull branch empty.
                if (value > 0)
                {
                    _gradientheight = value;
                    Invalidate();
                }
                else
                {
                    throw new Exception("Gradient height must be > 0");
                }
            } 
        }

        /// <summary>
        /// True if the gradient direction should be reversed when mouse hover is in effect.
        /// </summary>
        [Description("True if the gradient direction should be reversed when mouse hover is in effect.")]
        [DefaultValue(false)]
        public bool GradientHoverInverse 
        { 
            get { return _gradienthoverinverse; } 
            set 
            { 
                _gradienthoverinverse = value; 
                Invalidate(); 
            } 
        }

        /// <summary>
        /// Sets the glossiness of the gradient control.
        /// </summary>
        [Description("Sets the glossiness of the gradient control.")]
        [DefaultValue(GradientEffect.Dull)]
        public GradientEffect GradientGloss 
        { 
            get { return _gradienteffect; } 
            set 
            { 
                // Switches between the Dull layout, split at GradientHeight, and the Gloss layout,
                // split at half the height. GradientHeight is ignored in Gloss mode.
                _gradienteffect = value; 
                Invalidate(); 
            } 
        }

        /// <summary>
        /// The depth of the glass effect.
        /// </summary>
        [Description("The depth of the glass effect.")]
        [DefaultValue(1.2)]
        public double GlassDepth 
        { 
            get { return _glassdepth; } 
            set 
            { 
                // Zero would divide the channels by zero, and negative values would give negative
                // channels. Values between 0 and 1 brighten the mid colour, and OnPaint holds each
                // channel at 255.
                if (value <= 0 || value > 10)
                {
                    throw new Exception("Valid values are >0 to 10");
                }
                _glassdepth = value;
                Invalidate();
            }
        }
    }
}
