/*
 * Draws an animated row of shrinking lights that bounce back and forth across the control. Each
 * call to Progression moves the head one position between m_min and m_max, reversing at either
 * end. It also advances a counter that drives the flash colour, then invalidates so OnPaint
 * redraws. OnPaint draws m_tailSize + 1 items from the tail to the head; each is placed by
 * mirroring its trailing position off the ends and easing it across the width with a cosine curve.
 * The animation moves only when a caller calls Progression repeatedly.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Quatevia.ePMSI.UI
{
    public class Chase : UserControl
    {
        /// <summary>
        /// Inclusive range of head positions, 1..30 from the constructor; m_max is also the divisor
        /// for the base item width.
        /// </summary>
        private int m_min;
        private int m_max;

        /// <summary>
        /// Gap in positions between neighbouring tail items, and a multiplier on the base item
        /// width.
        /// </summary>
        private int m_step;

        private bool m_increasing;

        private int m_currentPosition;

        private bool m_drawSquares;

        private bool m_flashing;

        /// <summary>
        /// OnPaint draws indices 0..m_tailSize, so the default of 9 gives 10 items.
        /// </summary>
        private int m_tailSize;

        /// <summary>
        /// Counts Progression calls to pick the phase of the flash colour cycle, wrapping to 0
        /// instead of overflowing.
        /// </summary>
        private long m_intervalIndex;

        private System.ComponentModel.IContainer components = null;


        public Chase() : base()
        {
            InitializeComponent();
            m_min = 1;
            m_max = 30;
            m_step = 1;

            m_increasing = true;
            m_currentPosition = m_min;

            m_drawSquares = true;

            m_tailSize = 9;

            m_flashing = false;
        }

        #region Private Methods ...
        //setPosition ....
        private void setPosition(int position)
        {
            // Clamps into m_min..m_max (with the defaults, 40 becomes 30 and 0 becomes 1), then
            // repaints.
            if (position > m_max)
                position = m_max;
            if (position < m_min)
                position = m_min;

            m_currentPosition = position;


            Invalidate();
        }

        // Progress the position of the chasing lights one step ...
        public void Progression()
        {
            if (m_increasing)
                m_currentPosition++;
            else
                m_currentPosition--;

            // Stepping past an end reverses direction and moves one step inside it, so with 1..30
            // the sequence runs 29, 30, 29, 28 without repeating the end value.
            if (m_currentPosition > m_max)
            {
                m_increasing = false;
                m_currentPosition = m_max - 1;
            }
            if (m_currentPosition < m_min)
            {
                m_increasing = true;
                m_currentPosition = m_min + 1;
            }

            if (m_intervalIndex == long.MaxValue) { m_intervalIndex = 0; } else { m_intervalIndex++; }

            Invalidate();
        }

        //chaseItemIndexPosition ....
        private double chaseItemIndexPosition(double i)
        {
            double position = 0;
            // Items trail opposite to the direction of travel. A trailing position past an end is
            // mirrored back: head 3 going up with offset 5 gives -2, returned as 1 - (-2) = 3, and
            // 33 becomes 30 - 3 = 27.
            if (m_increasing)
                position = m_currentPosition - i;
            else
                position = m_currentPosition + i;

            if (position < m_min)
                return m_min - position;
            else if (position > m_max)
                return m_max - (position - m_max);
            else
                return position;
        }

        //tFunction ....
        private double tFunction(double t)
        {
            // Cosine ease mapping 0 to 0, 0.5 to 0.5 and 1 to 1, changing slowest near both ends,
            // so items slow as they near the edges.
            return (0.5 - Math.Cos(Math.PI * t) / 2.0);
        }

        //LerpColors ....
        private Color LerpColors(Color A, Color B, double t)
        {
            // Per-channel linear blend where t = 0 gives A and t = 1 gives B; each channel is
            // clamped to 0..255 before the byte cast so it cannot wrap.
            double alpha = A.A + ((double)B.A - A.A) * t;
            double red = A.R + ((double)B.R - A.R) * t;
            double grn = A.G + ((double)B.G - A.G) * t;
            double blu = A.B + ((double)B.B - A.B) * t;
            if (alpha < 0.0) alpha = 0.0;
            if (alpha > 255.0) alpha = 255.0;
            if (red < 0.0) red = 0.0;
            if (red > 255.0) red = 255.0;
            if (grn < 0.0) grn = 0.0;
            if (grn > 255.0) grn = 255.0;
            if (blu < 0.0) blu = 0.0;
            if (blu > 255.0) blu = 255.0;
            return Color.FromArgb((int)((byte)alpha), (int)((byte)red), (int)((byte)grn), (int)((byte)blu));
        }

        //DrawChaseItem ....
        private void DrawChaseItem(Graphics g, int i, bool drawSquares)
        {
            // Size shrinks along the tail. With width 300 the base is 1*300/30 - 2 = 8 (integer
            // division first), so the head is 8 and item 9 is 8*(9 - 6.3)/9 = 2.4, truncated to 2.
            int position = (int)chaseItemIndexPosition(i * m_step);

            // Calculate the item size ...
            int itemSize = (int)((m_step * this.Width / m_max - 2) * ((m_tailSize - i * 0.7) / m_tailSize));

            // Calculate the yPosition ...
            int y1 = (this.Height - itemSize) / 3;
            int y0 = y1;
            // The top sits a third of the spare height down and the bottom mirrors it, so the
            // shape is (Height + 2*itemSize)/3 tall.
            int y2 = this.Height - y1;

            // Calculate the xPosition using a cosine function ...
            int x0 = (int)(tFunction(((double)position - m_min) / ((double)m_max - m_min)) * (this.Width - itemSize * 1.5 + 2.0));
            // Items are 1.5*itemSize - 2 wide and x0 is scaled over Width minus that width, so the
            // item at m_max ends exactly at the right edge.
            int x1 = (int)(x0 + itemSize * (1.5) - 2.0);


            // If we're flashing then work out the flash colour too ...
            Color colorA;
            Color colorB;

            // The intervals between the start and end flashing colours (in terms of number of updates/steps)
            double intervalsInPattern = 15;

            // Work out at which interval in the patern we are (as a value between 0 and 2)
            double delta = 2.0 * (m_intervalIndex % intervalsInPattern) / (intervalsInPattern - 1.0);

            // If at a value greater than 1 then switch direction of the colour pattern to move back the other way ...
            if (delta > 1.0) { delta = 1.0 - (delta - 1.0); };

            // delta is a triangle wave over 15 calls: remainder 7 gives 1.0, remainder 10 gives
            // 20/14 = 1.43 folded to 0.57, and remainder 14 gives 2 folded to 0.
            if (m_flashing)
            {
                colorA = LerpColors(Color.DeepSkyBlue, Color.Yellow, delta);
                colorB = LerpColors(Color.DeepSkyBlue, Color.Gold, delta);
            }
            else
            {
                colorA = Color.DeepSkyBlue;
                colorB = Color.Aquamarine;
            }
            
            // Inset by 2 on every side so the pen outline stays within the x0..x1, y0..y2 span.
            Rectangle body = new Rectangle(x0 + 2, y0 + 2, x1 - x0 + 1 - 5, y2 - y0 + 1 - 5);

            // A new brush and pen are made and disposed for every item drawn.
            using (SolidBrush brush = new SolidBrush(colorA))
            using (Pen pen = new Pen(colorB))
            if (drawSquares)
            {
                g.FillRectangle(brush, body);
                g.DrawRectangle(pen, body);
            }
            else
            {
                g.FillEllipse(brush, body);
                g.DrawEllipse(pen, body);
            }
        }
        #endregion

        #region Public Methods, Events and Properties ...
        [System.ComponentModel.Browsable(true)]
        public bool DrawSquares
        {
            get { return m_drawSquares; }
            // Setting this does not invalidate; the new shape shows at the next repaint.
            set { m_drawSquares = value; }
        }

        [System.ComponentModel.Browsable(true)]
        public bool Flashing
        {
            get { return m_flashing; }
            // Like DrawSquares, takes effect only at the next repaint.
            set { m_flashing = value; }
        }
        #endregion

        #region DrawingCode ....
        
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Tail first, so the larger head item is painted last, over the items it overlaps.
            for (int i = m_tailSize; i >= 0; i--)
            {
                DrawChaseItem(e.Graphics, i, m_drawSquares);
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on explicit disposal, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Chase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Name = cjhpbQFy2hwk8rt40L.OM10487T7f9Pf4nvpg.JxnuuWO9y9(20874);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
