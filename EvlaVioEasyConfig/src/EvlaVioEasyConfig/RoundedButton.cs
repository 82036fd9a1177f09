/*
 * A button whose visible and clickable area is reset to an ellipse on every paint.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace EvlaVioEasyConfig {
    class RoundedButton : Button {
        protected override void OnPaint(PaintEventArgs e) {
            GraphicsPath grPath = new GraphicsPath();
            // The full-size ellipse is shifted 5 pixels, so its right and bottom edges are cut
            // off.
            grPath.AddEllipse(5, 5, this.ClientSize.Width, this.ClientSize.Height);
            this.Region = new Region(grPath);
            base.OnPaint(e);
        }
    }
}
