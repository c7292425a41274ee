// Plain stand-in for the video host of the libmpv wrapper library, which is not to be had
// here: a WPF element hosting a Windows Forms panel, where the real engine would draw. It
// forwards the panel's mouse events and holds the player it is given.
using System;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using libmpv.Host.Types;
using libmpv.Player;

namespace libmpv.Host.Types
{
    public enum MouseInput
    {
        MouseLeft,
        MouseRight
    }

    public class MouseStateEventArgs : EventArgs
    {
        public MouseStateEventArgs(MouseInput button, int clickCount, System.Windows.Point location)
        {
            Button = button;
            ClickCount = clickCount;
            Location = location;
        }

        public MouseInput Button { get; }

        public int ClickCount { get; }

        public System.Windows.Point Location { get; }
    }
}

namespace libmpv.Host
{
    public class VideoView : WindowsFormsHost
    {
        public VideoView()
        {
            VideoPanel = new Panel { BackColor = System.Drawing.Color.Black };
            VideoPanel.MouseDown += (sender, e) => VideoMouseDown?.Invoke(this, ToState(e));
            VideoPanel.MouseUp += (sender, e) => VideoMouseUp?.Invoke(this, ToState(e));
            VideoPanel.MouseMove += (sender, e) => VideoMouseMove?.Invoke(this, ToState(e));
            VideoPanel.MouseLeave += (sender, e) => VideoMouseLeave?.Invoke(this, EventArgs.Empty);
            Child = VideoPanel;
        }

        public event EventHandler<MouseStateEventArgs> VideoMouseDown;

        public event EventHandler<MouseStateEventArgs> VideoMouseUp;

        public event EventHandler<MouseStateEventArgs> VideoMouseMove;

        public event EventHandler VideoMouseLeave;

        public Panel VideoPanel { get; }

        public MpvPlayerBase Player { private get; set; }

        private static MouseStateEventArgs ToState(MouseEventArgs e)
        {
            var button = e.Button == MouseButtons.Right ? MouseInput.MouseRight : MouseInput.MouseLeft;
            return new MouseStateEventArgs(button, e.Clicks, new System.Windows.Point(e.X, e.Y));
        }
    }
}
