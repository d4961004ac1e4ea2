/*
 * Paints a label with a two-colour linear gradient band behind its text and, when hover is
 * enabled, swaps to a second colour pair while the mouse is over it. OnPaint draws only the two
 * active colour fields. The colour setters update both the stored and the active pair,
 * OnMouseEnter loads the hover pair into the active fields (ends swapped when GradientHoverInverse
 * is set), and OnMouseLeave restores the stored pair. Each setter calls Invalidate on valid input,
 * so the next paint shows the change. The band starts at GradientOffset and is GradientHeight
 * pixels tall.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace garrino
{
    [DesignTimeVisible(true)]
    [ToolboxBitmap(typeof(GradientLabel))]
    public class GradientLabel : System.Windows.Forms.Label
    {
        private Color _gradientfrom = new Color();
        private Color _gradientto = new Color();
        private bool _gradienthover;
        private Color _gradienthoverfrom = new Color();
        private Color _gradienthoverto = new Color();
        /// <summary>
        /// The active pair is what gets painted. Keeping it apart from the stored pair lets hover
        /// change the drawing without losing the configured colours.
        /// </summary>
        private Color _activegradientfrom = new Color();
        private Color _activegradientto = new Color();
        private int _gradientheight;
        private int _gradientoffset;
        private LinearGradientMode _gradientmode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
        private bool _gradienthoverinverse;

        public GradientLabel() : base()
        {
            // Taken once from the height at construction. Nothing in this class updates it when
            // the control is resized later.
            _gradientheight = this.Height;
            _gradientoffset = 1;
            _gradientfrom = Color.AliceBlue;
            _gradientto = Color.MediumBlue;
            _activegradientfrom = _gradientfrom;
            _activegradientto = _gradientto;
        }

        /// <summary>
        /// Raises the System.Windows.Forms.Control.OnPaint event.
        /// </summary>
        [Description("Raises the System.Windows.Forms.Control.OnPaint event.")]
        protected override void OnPaint(PaintEventArgs e)
        {
            // The area outside the band shows the active To colour: the one-pixel margins left and
            // right, and everything above the offset or below offset plus height.
            this.BackColor = _activegradientto;
            // The brush rectangle matches the filled rectangle, so the ramp runs exactly across
            // the band. With Width 100, offset 1 and height 23, columns 1 to 98 and rows 1 to 23
            // are filled. LinearGradientBrush rejects a zero-width rectangle, so the control must
            // be wider than 2 pixels.
            Rectangle rf = new Rectangle(1, _gradientoffset, this.Width - 2, _gradientheight);
            LinearGradientBrush br = new LinearGradientBrush(rf, _activegradientfrom, _activegradientto, _gradientmode);
            e.Graphics.FillRectangle(br, 1, _gradientoffset, this.Width - 2, _gradientheight);
            br.Dispose();
            // Called after the fill so the label text is drawn on top of the gradient.
            base.OnPaint(e);
        }

        /// <summary>
        /// Raises the System.Windows.Forms.Control.OnMouseEnter event.
        /// </summary>
        [Description("Raises the System.Windows.Forms.Control.OnMouseEnter event.")]
        protected override void OnMouseEnter(EventArgs e)
        {
            // With hover off, the active colours are left as they are, but the control still
            // repaints.
            if (_gradienthover)
            {
                if (_gradienthoverinverse)
                {
                    // Inverse mode puts the hover To colour at the start and the hover From colour
                    // at the end.
                    _activegradientfrom = _gradienthoverto;
                    _activegradientto = _gradienthoverfrom;
                }
                else
                {
                    _activegradientfrom = _gradienthoverfrom;
                    _activegradientto = _gradienthoverto;
                }
            }
            Invalidate();
            base.OnMouseEnter(e);
        }

        /// <summary>
        /// Raises the System.Windows.Forms.Control.OnMouseLeave event.
        /// </summary>
        [Description("Raises the System.Windows.Forms.Control.OnMouseLeave event.")]
        protected override void OnMouseLeave(EventArgs e)
        {
            // Restores the stored pair whether or not hover was enabled.
            _activegradientfrom = _gradientfrom;
            _activegradientto = _gradientto;
            Invalidate();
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
                // While the pointer is over the control, this replaces the hover start colour
                // until the next enter or leave.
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
                // Only the stored hover colour changes. If the pointer is already over the
                // control, the new colour shows on its next entry.
                _gradienthoverfrom = value; 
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
                // Zero and negative values throw a plain Exception. There is no upper bound, and a
                // band taller than the control is clipped.
                if (value > 0)
                {
                    _gradientheight = value;
                    Invalidate(); 
                }
                else
                {
                    throw new System.Exception("Gradient height must be > 0");
                }
            } 
        }

        /// <summary>
        /// The number of pixels to offset the start of the gradient.
        /// </summary>
        [Description("The number of pixels to offset the start of the gradient.")]
        [DefaultValue(1)]
        public int GradientOffset 
        { 
            get { return _gradientoffset; } 
            set 
            { 
                // Must be at least 1, so the band never starts at row 0. With the default of 1,
                // the top row shows BackColor.
                if (value > 0)
                {
                    _gradientoffset = value;
                    Invalidate();
                }
                else
                {
                    throw new System.Exception("Gradient offset must be > 0");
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
                // Read only in OnMouseEnter, so a change takes effect on the next entry.
                _gradienthoverinverse = value; 
                Invalidate(); 
            } 
        }
    }
}
