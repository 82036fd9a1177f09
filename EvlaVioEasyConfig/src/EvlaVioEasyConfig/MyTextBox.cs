/*
 * A text box that paints a solid one-color frame over its whole bounds after the normal painting.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace EvlaVioKeyboardSettings {
    class MyTextBox : TextBox {
        private int borderSize = 1;

        // İsteğe bağlı özellikler
        [Browsable(true)]
        public Color borderColor = Color.Red;

        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);

            // All four sides get the same color, width and style, framing the full control size
            // from the top-left corner.
            ControlPaint.DrawBorder(e.Graphics,
                new Rectangle(0, 0, this.Width, this.Height),
                borderColor, borderSize, ButtonBorderStyle.Solid,
                borderColor, borderSize, ButtonBorderStyle.Solid,
                borderColor, borderSize, ButtonBorderStyle.Solid,
                borderColor, borderSize, ButtonBorderStyle.Solid);

        }

    }
}
