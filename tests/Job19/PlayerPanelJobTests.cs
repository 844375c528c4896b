using System;
using System.Reflection;
using System.Windows.Forms;
using JalreLor;
using NorreZo;
using Xunit;

namespace RENNORIO.Tests.Job19
{
    [Collection("Dialogs")]
    public class PlayerPanelJobTests
    {
        // With a device loaded and nothing played yet: the panel's Stop, Rewind and Forward leave it stopped (Stop saved a null track before),
        // and Play Mode > Continuous/Single Play switch the panel's mode with their checks
        [Fact]
        public void PanelButtonsWithNothingPlayingAndPlayModeMenu()
        {
            using (var h = new JobHarness("a.wav", "b.wav"))
            {
                Assert.Equal(2, h.Grid("dataGridContent").Rows.Count);
                PlayerPanel panel = h.Field<PlayerPanel>("playerPanel");
                FieldInfo mode = typeof(PlayerPanel).GetField("playMode", BindingFlags.Instance | BindingFlags.NonPublic);

                panel.button_stop.PerformClick();
                panel.button_rewind.PerformClick();
                panel.button_forward.PerformClick();
                Application.DoEvents();
                Assert.False(panel.IsPlaying());

                h.Click("ContinuousToolStripMenuItem");
                Assert.Equal(PlayModeType.PLAY_MODE_CONTINUOUS, mode.GetValue(panel));
                Assert.True(h.Field<ToolStripMenuItem>("ContinuousToolStripMenuItem").Checked);
                Assert.False(h.Field<ToolStripMenuItem>("singlePlayToolStripMenuItem").Checked);
                h.Click("singlePlayToolStripMenuItem");
                Assert.Equal(PlayModeType.PLAY_MODE_SINGLE, mode.GetValue(panel));
                Assert.False(h.Field<ToolStripMenuItem>("ContinuousToolStripMenuItem").Checked);
            }
        }
    }
}
