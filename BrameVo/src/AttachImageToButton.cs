/*
 * Keeps a button's ImageIndex in step with the mouse: normal when idle, over on hover and after
 * release, down while pressed. SetImage swaps in the gray image whenever the button is disabled,
 * so every event on a disabled button, including EnabledChanged, leaves it gray.
 */
using System;
using System.Windows.Forms;

namespace BrameVo
{
    /// <summary>
    /// ボタンの ImageList（0:gray 1:normal 2:over 3:down）を状態に合わせて切り替える
    /// </summary>
    public class AttachImageToButton
    {
        private const int IMAGE_GRAY = 0;
        private const int IMAGE_NORMAL = 1;
        private const int IMAGE_OVER = 2;
        private const int IMAGE_DOWN = 3;

        /// <summary>対象ボタン</summary>
        private Button button;

        public AttachImageToButton(Button button) : this(button, null)
        {
        }

        public AttachImageToButton(Button button, string toolTip)
        {
            this.button = button;
            if (toolTip != null)
            {
                // A new ToolTip is created for the button only when text is given.
                new ToolTip().SetToolTip(button, toolTip);
            }
            button.EnabledChanged += delegate { SetImage(IMAGE_NORMAL); };
            button.MouseEnter += delegate { SetImage(IMAGE_OVER); };
            button.MouseLeave += delegate { SetImage(IMAGE_NORMAL); };
            button.MouseDown += delegate { SetImage(IMAGE_DOWN); };
            button.MouseUp += delegate { SetImage(IMAGE_OVER); };
            // Sets the starting image, which is gray if the button starts disabled.
            SetImage(IMAGE_NORMAL);
        }

        private void SetImage(int index)
        {
            button.ImageIndex = button.Enabled ? index : IMAGE_GRAY;
        }
    }
}
