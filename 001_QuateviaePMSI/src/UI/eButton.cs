/*
 * Draws a pill-shaped button filled with a vertical gradient over the standard button look. Mouse
 * events set the hover and press flags and invalidate. OnPaint then picks the gradient colours
 * from the hover flag and the text colour from the press flag.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Quatevia.ePMSI.UI
{
    /// <summary>
    /// Bouton arrondi comme RoundedButton, rempli d'un dégradé vertical ; couleurs propres au survol
    /// et texte d'une autre couleur pendant l'appui.
    /// </summary>
    public class eButton : Button
    {
        private Color gradientTopColor = Color.SteelBlue;
        private Color gradientBottomColor = Color.LightSteelBlue;
        private Color gradientTopColorMouseOver = Color.LightSteelBlue;
        private Color gradientBottomColorMouseOver = Color.SteelBlue;
        private Color buttonTextColor = Color.White;
        private Color textColorMouseDown = Color.Gray;
        private bool isHovered;
        private bool isPressed;

        public eButton()
        {
            // Double buffering avoids flicker, since every mouse event below triggers a full
            // repaint.
            DoubleBuffered = true;
            MouseEnter += (s, e) => { isHovered = true; Invalidate(); };
            MouseLeave += (s, e) => { isHovered = false; Invalidate(); };
            MouseDown += (s, e) => { isPressed = true; Invalidate(); };
            MouseUp += (s, e) => { isPressed = false; Invalidate(); };
        }

        /// <summary>
        /// Each setter invalidates, so a colour change made at run time shows at once.
        /// </summary>
        public Color GradientTopColor { get { return gradientTopColor; } set { gradientTopColor = value; Invalidate(); } }
        public Color GradientBottomColor { get { return gradientBottomColor; } set { gradientBottomColor = value; Invalidate(); } }
        public Color GradientTopColorMouseOver { get { return gradientTopColorMouseOver; } set { gradientTopColorMouseOver = value; Invalidate(); } }
        public Color GradientBottomColorMouseOver { get { return gradientBottomColorMouseOver; } set { gradientBottomColorMouseOver = value; Invalidate(); } }
        public Color ButtonTextColor { get { return buttonTextColor; } set { buttonTextColor = value; Invalidate(); } }
        public Color TextColorMouseDown { get { return textColorMouseDown; } set { textColorMouseDown = value; Invalidate(); } }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The base paint runs first, so the pill and text are drawn over the standard button;
            // the corners outside the pill still show it.
            base.OnPaint(e);
            Graphics graphics = e.Graphics;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using (GraphicsPath pill = new GraphicsPath())
            {
                // Two half-circles of diameter Height make the ends: for Width 120 and Height 30,
                // the left arc spans x 0 to 30 and the right one x 89 to 119. CloseFigure then
                // joins them with the straight top and bottom edges.
                pill.AddArc(0, 0, Height, Height - 1, 90, 180);
                pill.AddArc(Width - Height - 1, 0, Height, Height - 1, 270, 180);
                pill.CloseFigure();
                // The gradient spans the whole client area, with the top colour at the top edge.
                using (LinearGradientBrush brush = new LinearGradientBrush(ClientRectangle,
                    isHovered ? gradientTopColorMouseOver : gradientTopColor,
                    isHovered ? gradientBottomColorMouseOver : gradientBottomColor, LinearGradientMode.Vertical))
                    graphics.FillPath(brush, pill);
            }
            TextRenderer.DrawText(graphics, Text, Font, ClientRectangle, isPressed ? textColorMouseDown : buttonTextColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
