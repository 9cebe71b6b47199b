// Stand-in for the Bunifu UI library's image button (the library is not served by NuGet):
// a PictureBox that, while the mouse is over it, shows ImageActive when one is set and grows by Zoom pixels.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Bunifu.Framework.UI
{
    public class BunifuImageButton : PictureBox
    {
        private Image normalImage;

        public Image ImageActive { get; set; }

        public int Zoom { get; set; }

        protected override void OnMouseEnter(EventArgs e)
        {
            this.normalImage = this.Image;
            if (this.ImageActive != null)
                this.Image = this.ImageActive;
            this.SetBounds(this.Left - this.Zoom / 2, this.Top - this.Zoom / 2, this.Width + this.Zoom, this.Height + this.Zoom);
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            this.Image = this.normalImage;
            this.SetBounds(this.Left + this.Zoom / 2, this.Top + this.Zoom / 2, this.Width - this.Zoom, this.Height - this.Zoom);
            base.OnMouseLeave(e);
        }
    }
}
