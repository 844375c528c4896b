/*
 * Opens, plays or pauses, and closes a track through ddj, keeping the opened flag and the panel
 * display in step. open closes any file already open before opening the new one, Play switches
 * between pause and play, and Close resets the display. Each one catches its own exceptions and
 * shows them in a dialog instead of throwing.
 */
using System;

namespace NorreZo {
    // open / Play / Close: the player's own operations on JalreLor.Sound.
    // mState (setLabelCurrentState): 0 playing, 1 paused, 2 opened and stopped, 3 nothing opened.
    public partial class PlayerPanel {
        private void open(string path) {
            try {
                if (this.opened) {
                    // Close clears opened, so if the Open below fails, the panel counts as having
                    // nothing open.
                    this.Close();
                }
                if (!this.ddj.Open(path)) {
                    BrameVo.BELVELIOMessageDialog.Error(BrameVo.DLG_NorreZo.ReturnMSG(BrameVo.MSG_NorreZo.OPEN_FAILED_NOT_ALLOWED));
                    return;
                }
                // opened is set only after Open succeeds; the code below reads mTrackNo, mBpm,
                // mrContent and mPlayListName, which have to describe the new track by now.
                this.opened = true;
                this.setPanelInfo();
                this.setLabelCurrentState(2);
                this.setLabelCurrentTime(0);
                this.setLabelCurrentIndex(this.mTrackNo);
                this.setLabelTrack(0);
                double bpm = 0.0;
                // mBpm is in tenths: 1285 is passed on as 128.5, and a value of 0 or less shows
                // 0.0.
                if (this.mBpm > 0) {
                    bpm = this.optimizeBpm(this.mBpm / 10.0);
                }
                this.setLabelBpmValue(bpm);
                this.acceptBpm = false;
                this.setPanelBpm(bpm);
                // Each call passes a label pair, its panel and its animation flag together; the
                // flag goes by ref so setPanelContentInfoLabel can set it.
                this.setPanelContentInfoLabel(this.mrContent.MusicName.GetString(), this.label_title_value, this.label_title_value2, this.panel_title, ref this.acceptLabelTitleAnimation);
                this.setPanelContentInfoLabel(this.mrContent.Artist.GetString(), this.label_artist_value, this.label_artist_value2, this.panel_artist, ref this.acceptLabelArtistAnimation);
                this.setPanelContentInfoLabel(this.mrContent.Album.GetString(), this.label_album_value, this.label_album_value2, this.panel_album, ref this.acceptLabelAlbumAnimation);
                this.setPanelContentInfoLabel(this.mPlayListName, this.label_playList_value, this.label_playList_value2, this.panel_playList, ref this.acceptLabelPlayListAnimation);
                // The animation timers start only after the labels are filled.
                this.timer_panelContentInfo_animation.Enabled = true;
                this.timer_labelTrack_animation.Enabled = true;
            }
            catch (Exception ex) {
                BrameVo.BELVELIOMessageDialog.Exception(ex.Message);
            }
        }

        // Pauses while playing; otherwise plays (from where it was paused).
        public void Play() {
            try {
                // Nothing happens until a file is open.
                if (!this.opened) {
                    return;
                }
                if (this.IsPlaying()) {
                    // If the pause or the play fails, the state label is left as it was.
                    if (!this.ddj.Pause()) {
                        BrameVo.BELVELIOMessageDialog.Error(BrameVo.DLG_NorreZo.ReturnMSG(BrameVo.MSG_NorreZo.PAUSE_FAILED));
                        return;
                    }
                    this.setLabelCurrentState(1);
                }
                else {
                    if (!this.ddj.Play()) {
                        BrameVo.BELVELIOMessageDialog.Error(BrameVo.DLG_NorreZo.ReturnMSG(BrameVo.MSG_NorreZo.PLAY_FAILED));
                        return;
                    }
                    // allowAutoDrawTrack is set only once play succeeds; Close clears it again.
                    this.allowAutoDrawTrack = true;
                    this.setLabelCurrentState(0);
                }
            }
            catch (Exception ex) {
                BrameVo.BELVELIOMessageDialog.Exception(ex.Message);
            }
        }

        // Stops, closes the file and puts the display back to its initial state.
        public void Close() {
            try {
                if (!this.opened) {
                    return;
                }
                // Track animation and auto drawing stop before the file is closed.
                this.timer_labelTrack_animation.Enabled = false;
                this.allowAutoDrawTrack = false;
                // opened is cleared before ddj.Close, so even when Close fails, the panel is
                // treated as closed and is still reset below.
                this.opened = false;
                if (!this.ddj.Close()) {
                    BrameVo.BELVELIOMessageDialog.Error(BrameVo.DLG_NorreZo.ReturnMSG(BrameVo.MSG_NorreZo.CLOSE_FAILED));
                }
                this.initPanelInfo();
                this.initPanelDisplay();
                this.initPanelContentInfo();
                this.initPanelBpm();
                this.setLabelTrack(0);
            }
            catch (Exception ex) {
                BrameVo.BELVELIOMessageDialog.Exception(ex.Message);
            }
        }
    }
}
