/*
 * Paints a button as a pill shape: an outer band, a smaller inner pill and centered text, each
 * drawn in one of two colors depending on whether the mouse is over it. The constructor sets
 * default colors and hooks mouse enter and leave, which set the hover flag and invalidate so the
 * next OnPaint uses the hover colors. Each color setter also invalidates, so changes show at once.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ePMSI.Pilotage
{
	internal class RoundedButton : Button
	{
		private Color outerColor;
		private Color outerHoverColor;
		private Color innerColor;
		private Color innerHoverColor;
		private Color textColor;
		private Color textHoverColor;
		private bool isHovered = false;
		/// <summary>
		/// Twice borderWidth, so the inner pill is inset by the same amount on every side: with 3
		/// and 6 it sits 3 pixels in all round.
		/// </summary>
		private int innerShrink = 6;
		private int borderWidth = 3;
		public RoundedButton()
		{
			outerColor = Color.Silver;
			outerHoverColor = Color.Gray;
			innerColor = Color.Red;
			innerHoverColor = Color.Yellow;
			textColor = Color.White;
			textHoverColor = Color.Gray;
			DoubleBuffered = true;
			MouseEnter += OnMouseEnterButton;
			MouseLeave += OnMouseLeaveButton;
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics graphics = e.Graphics;
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			Brush brush = new SolidBrush(isHovered ? outerHoverColor : outerColor);
			// The pill is two end circles of diameter Height plus a middle rectangle; with Width
			// 100 and Height 30 the circles start at x 0 and 70 and the rectangle covers x 15 to
			// 85.
			graphics.FillEllipse(brush, 0, 0, base.Height, base.Height);
			graphics.FillEllipse(brush, base.Width - base.Height, 0, base.Height, base.Height);
			graphics.FillRectangle(brush, base.Height / 2, 0, base.Width - base.Height, base.Height);
			brush.Dispose();
			brush = new SolidBrush(isHovered ? innerHoverColor : innerColor);
			// Same pill layout, offset by borderWidth and shrunk by innerShrink.
			graphics.FillEllipse(brush, borderWidth, borderWidth, base.Height - innerShrink, base.Height - innerShrink);
			graphics.FillEllipse(brush, base.Width - base.Height + borderWidth, borderWidth, base.Height - innerShrink, base.Height - innerShrink);
			graphics.FillRectangle(brush, base.Height / 2 + borderWidth, borderWidth, base.Width - base.Height - innerShrink, base.Height - innerShrink);
			brush.Dispose();
			brush = new SolidBrush(isHovered ? textHoverColor : textColor);
			SizeF sizeF = graphics.MeasureString(base.Text, Font);
			// Centers the text from its measured size.
			graphics.DrawString(base.Text, Font, brush, ((float)base.Width - sizeF.Width) / 2f, ((float)base.Height - sizeF.Height) / 2f);
			brush.Dispose();
		}
		public Color OuterColor
		{
			get
			{
				return outerColor;
			}
			set
			{
				outerColor = value;
				Invalidate();
			}
		}
		public Color OuterHoverColor
		{
			get
			{
				return outerHoverColor;
			}
			set
			{
				outerHoverColor = value;
				Invalidate();
			}
		}
		public Color InnerColor
		{
			get
			{
				return innerColor;
			}
			set
			{
				innerColor = value;
				Invalidate();
			}
		}
		public Color InnerHoverColor
		{
			get
			{
				return innerHoverColor;
			}
			set
			{
				innerHoverColor = value;
				Invalidate();
			}
		}
		public Color TextColor
		{
			get
			{
				return textColor;
			}
			set
			{
				textColor = value;
				Invalidate();
			}
		}
		public Color TextHoverColor
		{
			get
			{
				return textHoverColor;
			}
			set
			{
				textHoverColor = value;
				Invalidate();
			}
		}
		private void OnMouseEnterButton(object sender, EventArgs e)
		{
			isHovered = true;
			Invalidate();
		}
		private void OnMouseLeaveButton(object sender, EventArgs e)
		{
			isHovered = false;
			Invalidate();
		}
	}
}
