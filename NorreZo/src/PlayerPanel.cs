/*
 * Builds a Windows Forms player panel for one audio track and forwards playback calls to the Sound
 * object held in ddj. The constructor builds the controls, rescales fonts for the screen DPI,
 * creates the Sound through init, and then sets the starting volume. SetContent stores a track and
 * opens it only if its file exists. Three timers then poll: one moves the progress bar and handles
 * end of track, one scrolls title texts too wide for their panels, and one repaints the volume
 * bar. Labels drawn as image buttons swap images on hover and press, and on release they call Play
 * or Close or click one of the public Buttons. The opened flag and mState gate most input, and a
 * tap button measures tempo that the lock button writes into the current Content.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;

using DDJContents;
using JalreLor;

namespace NorreZo {
    public partial class PlayerPanel : Panel {
        /// <summary>
        /// Public buttons that the image-label handlers click through PerformClick, so any Click
        /// handlers attached to them from outside run when the matching label is released.
        /// </summary>
        public Button button_rewind;

        public Button button_forward;

        public Button button_addToPlayList;

        public Button button_stop;

        public Button button_lock;

        private IContainer components;

        private Panel panel_title;

        private Label label_title_value;

        private Panel panel_artist;

        private Label label_artist_value2;

        private Label label_artist_value;

        private Timer timer_panelContentInfo_animation;

        private Label label_track;

        private OpenFileDialog ofd;

        private Label label_currentTime_min;

        private Panel panel_album;

        private Label label_album_value;

        private Panel panel_playList;

        private Label label_playList_value;

        private Label label_type_mp3;

        private Label label_ch_stereo;

        private Label label_sampleRate_value;

        private Label label_bitRate_value;

        private Panel panel_info;

        private Label label_type;

        private Label label_ch;

        private Label label_type_wav;

        private Label label_ch_mono;

        private Label label_sampleRate;

        private Label label_bitRate;

        private Label label_sampleRate_khz;

        private Label label_bitRate_kbps;

        private Panel panel_contentInfo;

        private Label label_album;

        private Label label_artist;

        private Label label_title;

        private Label label_playList;

        private Label label_speaker;

        private Panel panel_time;

        private Label label_separetor;

        private Label label_inputBpm;

        private Panel panel_bpm;

        private Label label_bpm;

        private Label label_volume;

        private Label label_currentIndex_value;

        private Label label_currentState;

        private Label label_TR;

        private Label label_M;

        private Label label_F;

        private Label label_S;

        private Label label_bpm_value_int;

        private Label label_bpm2;

        private Label label_title_value2;

        private Label label_album_value2;

        private Label label_playList_value2;

        private Timer timer_labelTrack_animation;

        private Panel panel_display;

        private Panel panel_display_inside;

        private Panel panel_buttons;

        private PictureBox pictureBox_logo;

        private ImageList imageList_play;

        private ImageList imageList_stop;

        private ImageList imageList_lock;

        private ImageList imageList_tap;

        private ImageList imageList_mute;

        private ImageList imageList_rewind;

        private ImageList imageList_forward;

        private ImageList imageList_addToPlayList;

        private Label label_tap;

        private Label label_addToPlayList;

        private Label label_mute;

        private Label label_forward;

        private Label label_rewind;

        private Label label_stop;

        private Label label_play;

        private ImageList imageList_currentState;

        private Timer timer_labelVolume_redraw;

        private MaskedTextBox maskedTextBox_bpm_value;

        private Label label_currentTime_frame;

        private Label label_currentTime_sec;

        private Label label_currentTime_colon2;

        private Label label_lock_caption;

        private Label label_currentTime_colon1;

        private Label label_lock;

        /// <summary>
        /// Playback object that every query forwards to. init replaces it with a new Sound, and
        /// cleanup disposes it and sets it to null, so calls that go through it need init to have
        /// run first.
        /// </summary>
        private Sound ddj;

        /// <summary>
        /// Gates hover, press and release handling on the play, stop, rewind, forward,
        /// add-to-playlist, tap and lock labels, and decides whether the channel labels are shown.
        /// cleanup resets it to false.
        /// </summary>
        private bool opened;

        private string mRootPath;

        private string mOldRootPath;

        /// <summary>
        /// Content shown now. label_lock_MouseUp writes a locked tempo into its Bpm, stored as
        /// tenths (128.5 is stored as 1285).
        /// </summary>
        private Content mrContent;

        private Content mrOldContent;

        /// <summary>
        /// Track number shown (last two digits) in label_currentIndex_value. SetContent changes it
        /// only when a playlist name is given.
        /// </summary>
        private int mTrackNo;

        /// <summary>
        /// Decides what timer_labelTrack_animation_Tick does at the end of a track: single mode
        /// stops, continuous mode clicks button_forward, and any other mode does nothing.
        /// </summary>
        private PlayModeType playMode;

        private string mPlayListName;

        private int mBpm;

        private int mOldBpm;

        /// <summary>
        /// Counts lock releases that reached the Content. cleanup sets it back to 0.
        /// </summary>
        private int labelLockClicked;

        /// <summary>
        /// Selects the scroll style of the content texts: 2 runs a two-copy marquee, 1 swings one
        /// label back and forth, and any other value freezes them. The constructor and cleanup set
        /// it to 2.
        /// </summary>
        private int animationMode;

        /// <summary>
        /// Set by setPanelContentInfoLabel only when the text is wider than its panel. The tick
        /// handlers move a label only while its flag is true.
        /// </summary>
        private bool acceptLabelTitleAnimation;

        private bool acceptLabelArtistAnimation;

        private bool acceptLabelAlbumAnimation;

        private bool acceptLabelPlayListAnimation;

        /// <summary>
        /// True while the label in the back-and-forth mode is moving left and false while it moves
        /// right. Each flag starts false, so the first tick turns it to true.
        /// </summary>
        private bool labelTitleScrollMode;

        private bool labelArtistScrollMode;

        private bool labelAlbumScrollMode;

        private bool labelPlayListScrollMode;

        /// <summary>
        /// Width in pixels that a full progress bar spans, which is the label width minus a 2-pixel
        /// margin on each side (478 - 4 = 474 with the designer size).
        /// </summary>
        private int rectLabelTrackMaxWidth;

        /// <summary>
        /// Filled part of the progress bar, in label coordinates starting at (2,2). Only its Width
        /// changes after initLabelTrack.
        /// </summary>
        private Rectangle rectLabelTrack;

        /// <summary>
        /// Width of a full volume bar, which is the label width minus 4 (116 - 4 = 112). Pixel
        /// widths and percent volume are converted through this value.
        /// </summary>
        private int rectLabelVolumeMaxWidth;

        private Rectangle rectLabelVolume;

        /// <summary>
        /// Volume in percent, kept within 0 to 100 by SetVolume. It is kept while muted so that
        /// unmuting can apply it again.
        /// </summary>
        private int volume;

        /// <summary>
        /// False until the first tap after initPanelBpm. That first tap only records a start time,
        /// and each later tap adds an interval.
        /// </summary>
        private bool acceptBpm;

        private int buttonTapClickedTime;

        /// <summary>
        /// Holds the last four tap intervals in milliseconds. It is allocated on the first tap and
        /// then filled with the smoothed average whenever the write position wraps to 0.
        /// </summary>
        private double[] bpmBuffer;

        /// <summary>
        /// Number of intervals held, never more than the buffer length of 4. Once it reaches 4 the
        /// write position stays 0.
        /// </summary>
        private int bpmBufAddCnt;

        /// <summary>
        /// Smoothed interval from the previous tap. It decides whether a new average replaces it,
        /// is blended with it, or is ignored.
        /// </summary>
        private double oldAvg;

        private bool isMute;

        /// <summary>
        /// While false the track timer stops moving the bar and time, so that a drag on the
        /// progress bar is not overwritten. label_track_MouseUp sets it to true again if playback
        /// is running.
        /// </summary>
        private bool allowAutoDrawTrack;

        /// <summary>
        /// Last value given to setLabelCurrentState. The value 3 (set by init) makes the progress
        /// bar ignore the mouse.
        /// </summary>
        private int mState;

        /// <summary>
        /// The order matters here. InitializeComponent must create the controls before
        /// CorrectLabelSize sets their fonts. init creates ddj before initLabelVolume calls
        /// SetVolume, which forwards to it. The BringToFront calls put the time digits, unit
        /// letters and the two bars on top of overlapping controls.
        /// </summary>
        public PlayerPanel() {
            this.ddj = null;
            this.opened = false;
            this.mrContent = null;
            this.mrOldContent = null;
            this.labelLockClicked = 0;
            // Starts in the two-copy marquee mode, the same value cleanup sets.
            this.animationMode = 2;
            this.bpmBuffer = null;
            this.bpmBufAddCnt = 0;
            this.oldAvg = 0.0;
            // If any step throws, the finally block disposes the base Panel and the exception
            // still reaches the caller, because there is no catch.
            bool success = false;
            try {
                this.InitializeComponent();
                this.CorrectLabelSize();
                this.label_currentTime_colon1.BringToFront();
                this.label_currentTime_sec.BringToFront();
                this.label_currentTime_colon2.BringToFront();
                this.label_currentTime_frame.BringToFront();
                this.label_M.BringToFront();
                this.label_S.BringToFront();
                this.label_F.BringToFront();
                this.label_track.BringToFront();
                this.label_volume.BringToFront();
                // init runs mute(isMute) while volume is still 0, so initLabelVolume then sets the
                // real starting value of 50 percent.
                this.init();
                this.initLabelVolume();
                success = true;
            }
            finally {
                if (!success) {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Runs only from Dispose(true). It calls Close, then cleanup (which disposes the Sound),
        /// then the designer container that owns the timers and image lists.
        /// </summary>
        private void releaseResources() {
            this.Close();
            this.cleanup();
            if (this.components != null) {
                this.components.Dispose();
            }
        }

        /// <summary>
        /// Everything except the path check happens only if the combined file exists. A missing
        /// file leaves all state unchanged without any message, while an exception, such as a null
        /// PlayListName on CompareTo, is caught and reported.
        /// </summary>
        public void SetContent(string rootPath, Content content, int TrackNo, string PlayListName) {
            string contentPath = null;
            try {
                // The path is rootPath joined with content.pathName by Path.Combine, followed by a
                // literal "/" and the file name, for example "C:\music" with "rock" and "a.mp3"
                // gives "C:\music\rock/a.mp3".
                contentPath = Path.Combine(rootPath, content.pathName) + "/" + content.fileName;
                if (File.Exists(contentPath)) {
                    this.mRootPath = rootPath;
                    this.mrContent = content;
                    // An empty playlist name hides the index digits and leaves mTrackNo as it was.
                    // Any other name shows them and takes the new TrackNo.
                    if (PlayListName.CompareTo(string.Empty) == 0) {
                        this.label_currentIndex_value.Visible = false;
                    }
                    else {
                        this.label_currentIndex_value.Visible = true;
                        this.mTrackNo = TrackNo;
                    }
                    this.mPlayListName = PlayListName;
                    this.mBpm = content.Bpm;
                    this.open(contentPath);
                }
            }
            catch (Exception ex) {
                BrameVo.BELVELIOMessageDialog.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Before switching modes, each of the four labels is set again to its own current text.
        /// This puts it back at Left 3 and recomputes its animation flag, so the new mode starts
        /// from a known position.
        /// </summary>
        public void SetAnimationMode(int mode) {
            this.setPanelContentInfoLabel(this.label_title_value.Text, this.label_title_value, this.label_title_value2, this.panel_title, ref this.acceptLabelTitleAnimation);
            this.setPanelContentInfoLabel(this.label_artist_value.Text, this.label_artist_value, this.label_artist_value2, this.panel_artist, ref this.acceptLabelArtistAnimation);
            this.setPanelContentInfoLabel(this.label_album_value.Text, this.label_album_value, this.label_album_value2, this.panel_album, ref this.acceptLabelAlbumAnimation);
            this.setPanelContentInfoLabel(this.label_playList_value.Text, this.label_playList_value, this.label_playList_value2, this.panel_playList, ref this.acceptLabelPlayListAnimation);
            this.animationMode = mode;
        }

        /// <summary>
        /// Forwards to ddj, so it needs init to have run since the last cleanup.
        /// </summary>
        public bool IsPlaying() {
            return this.ddj.IsPlaying();
        }

        /// <summary>
        /// Leaves volume and isMute as they are, and init's mute(isMute) applies them to the new
        /// Sound. The tap-tempo state is cleared by cleanup.
        /// </summary>
        public void Reset() {
            this.Close();
            this.cleanup();
            this.init();
        }

        public void SetTrackNo(int value) {
            this.mTrackNo = value;
            this.setLabelCurrentIndex(value);
        }

        public void SetPlayMode(PlayModeType value) {
            this.playMode = value;
        }

        /// <summary>
        /// Clamps to 0 to 100 before storing, for example 150 becomes 100 and -5 becomes 0. It
        /// returns whatever the Sound reports for that value.
        /// </summary>
        public int SetVolume(int value) {
            if (value < 0) {
                this.volume = 0;
            }
            else if (value > 100) {
                this.volume = 100;
            }
            else {
                this.volume = value;
            }
            return this.ddj.SetVolume(this.volume);
        }

        public int GetVolume() {
            return this.volume;
        }

        public int GetState() {
            return this.ddj.GetState();
        }

        /// <summary>
        /// int.TryParse sets result to 0 when the text does not parse, so the method returns 0 for
        /// empty or non-numeric text.
        /// </summary>
        public int GetLabelBpmValue() {
            try {
                int result;
                int.TryParse(this.label_bpm_value_int.Text, out result);
                return result;
            }
            catch (Exception ex) {
                BrameVo.BELVELIOMessageDialog.Exception(ex.Message);
            }
            return 0;
        }

        /// <summary>
        /// Reads the masked BPM text, for example "118.4" gives 118.4. Text that does not parse
        /// returns 0.
        /// </summary>
        public double GetPanelBpm() {
            try {
                double result;
                double.TryParse(this.maskedTextBox_bpm_value.Text, out result);
                return result;
            }
            catch (Exception ex) {
                BrameVo.BELVELIOMessageDialog.Exception(ex.Message);
            }
            return 0.0;
        }

        /// <summary>
        /// Designer layout. It sets up three timers: the content scroll ticks every 50 ms and the
        /// progress bar every 40 ms, and the volume redraw is enabled from the start at the Timer
        /// default interval. Each button ImageList holds gray, normal, over and down images at
        /// indexes 0 to 3, while the mute list adds three muted-state images at 4 to 6.
        /// </summary>
        private void InitializeComponent() {
            this.components = new Container();
            ResourceManager resources = new ResourceManager("NorreZo.NorreZo", GetType().Assembly);
            this.button_addToPlayList = new Button();
            this.panel_title = new Panel();
            this.label_title_value2 = new Label();
            this.label_title_value = new Label();
            this.panel_artist = new Panel();
            this.label_artist_value2 = new Label();
            this.label_artist_value = new Label();
            this.timer_panelContentInfo_animation = new Timer(this.components);
            this.label_track = new Label();
            this.ofd = new OpenFileDialog();
            this.imageList_play = new ImageList(this.components);
            this.imageList_stop = new ImageList(this.components);
            this.label_currentTime_min = new Label();
            this.panel_album = new Panel();
            this.label_album_value2 = new Label();
            this.label_album_value = new Label();
            this.panel_playList = new Panel();
            this.label_playList_value2 = new Label();
            this.label_playList_value = new Label();
            this.label_type_mp3 = new Label();
            this.label_ch_stereo = new Label();
            this.label_sampleRate_value = new Label();
            this.label_bitRate_value = new Label();
            this.label_volume = new Label();
            this.imageList_mute = new ImageList(this.components);
            this.panel_info = new Panel();
            this.label_sampleRate_khz = new Label();
            this.label_bitRate_kbps = new Label();
            this.label_bitRate = new Label();
            this.label_sampleRate = new Label();
            this.label_ch_mono = new Label();
            this.label_ch = new Label();
            this.label_type_wav = new Label();
            this.label_type = new Label();
            this.panel_contentInfo = new Panel();
            this.label_playList = new Label();
            this.label_album = new Label();
            this.label_artist = new Label();
            this.label_title = new Label();
            this.label_speaker = new Label();
            this.panel_time = new Panel();
            this.label_currentTime_colon2 = new Label();
            this.label_bpm2 = new Label();
            this.label_bpm_value_int = new Label();
            this.label_currentTime_colon1 = new Label();
            this.label_M = new Label();
            this.label_TR = new Label();
            this.label_S = new Label();
            this.label_currentState = new Label();
            this.imageList_currentState = new ImageList(this.components);
            this.label_F = new Label();
            this.label_currentTime_frame = new Label();
            this.label_currentTime_sec = new Label();
            this.label_currentIndex_value = new Label();
            this.button_rewind = new Button();
            this.imageList_rewind = new ImageList(this.components);
            this.button_forward = new Button();
            this.imageList_forward = new ImageList(this.components);
            this.imageList_addToPlayList = new ImageList(this.components);
            this.label_separetor = new Label();
            this.label_inputBpm = new Label();
            this.imageList_tap = new ImageList(this.components);
            this.imageList_lock = new ImageList(this.components);
            this.panel_bpm = new Panel();
            this.maskedTextBox_bpm_value = new MaskedTextBox();
            this.label_bpm = new Label();
            this.timer_labelTrack_animation = new Timer(this.components);
            this.panel_display = new Panel();
            this.panel_display_inside = new Panel();
            this.panel_buttons = new Panel();
            this.label_lock_caption = new Label();
            this.label_play = new Label();
            this.label_stop = new Label();
            this.label_rewind = new Label();
            this.label_forward = new Label();
            this.label_mute = new Label();
            this.label_addToPlayList = new Label();
            this.label_lock = new Label();
            this.label_tap = new Label();
            this.pictureBox_logo = new PictureBox();
            this.timer_labelVolume_redraw = new Timer(this.components);
            this.button_stop = new Button();
            this.button_lock = new Button();
            this.panel_title.SuspendLayout();
            this.panel_artist.SuspendLayout();
            this.panel_album.SuspendLayout();
            this.panel_playList.SuspendLayout();
            this.panel_info.SuspendLayout();
            this.panel_contentInfo.SuspendLayout();
            this.panel_time.SuspendLayout();
            this.panel_bpm.SuspendLayout();
            this.panel_display.SuspendLayout();
            this.panel_display_inside.SuspendLayout();
            this.panel_buttons.SuspendLayout();
            ((ISupportInitialize)this.pictureBox_logo).BeginInit();
            base.SuspendLayout();
            this.button_addToPlayList.FlatAppearance.BorderSize = 0;
            this.button_addToPlayList.FlatStyle = FlatStyle.Flat;
            this.button_addToPlayList.Image = (Image)resources.GetObject("button_addToPlayList.Image");
            this.button_addToPlayList.Location = new Point(485, 297);
            this.button_addToPlayList.Name = "button_addToPlayList";
            this.button_addToPlayList.Size = new Size(96, 36);
            this.button_addToPlayList.TabIndex = 25;
            this.button_addToPlayList.TabStop = false;
            this.button_addToPlayList.UseVisualStyleBackColor = true;
            this.panel_title.Controls.Add(this.label_title_value2);
            this.panel_title.Controls.Add(this.label_title_value);
            this.panel_title.Location = new Point(40, 0);
            this.panel_title.Name = "panel_title";
            this.panel_title.Size = new Size(244, 19);
            this.panel_title.TabIndex = 0;
            this.label_title_value2.AutoSize = true;
            this.label_title_value2.Location = new Point(46, 3);
            this.label_title_value2.Name = "label_title_value2";
            this.label_title_value2.Size = new Size(33, 15);
            this.label_title_value2.TabIndex = 1;
            this.label_title_value2.Text = "title2";
            this.label_title_value.AutoSize = true;
            this.label_title_value.Location = new Point(3, 3);
            this.label_title_value.Name = "label_title_value";
            this.label_title_value.Size = new Size(26, 15);
            this.label_title_value.TabIndex = 0;
            this.label_title_value.Text = "title";
            this.panel_artist.Controls.Add(this.label_artist_value2);
            this.panel_artist.Controls.Add(this.label_artist_value);
            this.panel_artist.Location = new Point(40, 19);
            this.panel_artist.Name = "panel_artist";
            this.panel_artist.Size = new Size(244, 19);
            this.panel_artist.TabIndex = 1;
            this.label_artist_value2.AutoSize = true;
            this.label_artist_value2.Location = new Point(47, 3);
            this.label_artist_value2.Name = "label_artist_value2";
            this.label_artist_value2.Size = new Size(41, 15);
            this.label_artist_value2.TabIndex = 2;
            this.label_artist_value2.Text = "artist2";
            this.label_artist_value.AutoSize = true;
            this.label_artist_value.Location = new Point(3, 3);
            this.label_artist_value.Name = "label_artist_value";
            this.label_artist_value.Size = new Size(34, 15);
            this.label_artist_value.TabIndex = 1;
            this.label_artist_value.Text = "artist";
            this.timer_panelContentInfo_animation.Interval = 50;
            this.timer_panelContentInfo_animation.Tick += new EventHandler(this.timer_panelContentInfo_animation_Tick);
            this.label_track.BackColor = Color.FromArgb(28, 30, 22);
            this.label_track.Location = new Point(9, 67);
            this.label_track.Name = "label_track";
            this.label_track.Size = new Size(478, 8);
            this.label_track.TabIndex = 3;
            this.label_track.MouseDown += new MouseEventHandler(this.label_track_MouseDown);
            this.label_track.MouseMove += new MouseEventHandler(this.label_track_MouseMove);
            this.label_track.MouseUp += new MouseEventHandler(this.label_track_MouseUp);
            this.ofd.FileName = "openFileDialog1";
            this.imageList_play.ImageStream = (ImageListStreamer)resources.GetObject("imageList_play.ImageStream");
            this.imageList_play.TransparentColor = Color.Transparent;
            this.imageList_play.Images.SetKeyName(0, "PlayBtn_gray.bmp");
            this.imageList_play.Images.SetKeyName(1, "PlayBtn_normal.bmp");
            this.imageList_play.Images.SetKeyName(2, "PlayBtn_over.bmp");
            this.imageList_play.Images.SetKeyName(3, "PlayBtn_down.bmp");
            this.imageList_stop.ImageStream = (ImageListStreamer)resources.GetObject("imageList_stop.ImageStream");
            this.imageList_stop.TransparentColor = Color.Transparent;
            this.imageList_stop.Images.SetKeyName(0, "StopBtn_gray.bmp");
            this.imageList_stop.Images.SetKeyName(1, "StopBtn_normal.bmp");
            this.imageList_stop.Images.SetKeyName(2, "StopBtn_over.bmp");
            this.imageList_stop.Images.SetKeyName(3, "StopBtn_down.bmp");
            this.label_currentTime_min.BackColor = Color.Transparent;
            this.label_currentTime_min.ForeColor = Color.FromArgb(255, 159, 63);
            this.label_currentTime_min.Location = new Point(67, 3);
            this.label_currentTime_min.Name = "label_currentTime_min";
            this.label_currentTime_min.Size = new Size(55, 38);
            this.label_currentTime_min.TabIndex = 30;
            this.label_currentTime_min.Text = "00";
            this.panel_album.Controls.Add(this.label_album_value2);
            this.panel_album.Controls.Add(this.label_album_value);
            this.panel_album.Location = new Point(40, 38);
            this.panel_album.Name = "panel_album";
            this.panel_album.Size = new Size(96, 19);
            this.panel_album.TabIndex = 11;
            this.label_album_value2.AutoSize = true;
            this.label_album_value2.Location = new Point(46, 3);
            this.label_album_value2.Name = "label_album_value2";
            this.label_album_value2.Size = new Size(49, 15);
            this.label_album_value2.TabIndex = 1;
            this.label_album_value2.Text = "album2";
            this.label_album_value.AutoSize = true;
            this.label_album_value.Location = new Point(3, 3);
            this.label_album_value.Name = "label_album_value";
            this.label_album_value.Size = new Size(42, 15);
            this.label_album_value.TabIndex = 0;
            this.label_album_value.Text = "album";
            this.panel_playList.Controls.Add(this.label_playList_value2);
            this.panel_playList.Controls.Add(this.label_playList_value);
            this.panel_playList.Location = new Point(188, 38);
            this.panel_playList.Name = "panel_playList";
            this.panel_playList.Size = new Size(96, 19);
            this.panel_playList.TabIndex = 12;
            this.label_playList_value2.AutoSize = true;
            this.label_playList_value2.Location = new Point(49, 3);
            this.label_playList_value2.Name = "label_playList_value2";
            this.label_playList_value2.Size = new Size(56, 15);
            this.label_playList_value2.TabIndex = 1;
            this.label_playList_value2.Text = "playList2";
            this.label_playList_value.AutoSize = true;
            this.label_playList_value.Location = new Point(3, 3);
            this.label_playList_value.Name = "label_playList_value";
            this.label_playList_value.Size = new Size(49, 15);
            this.label_playList_value.TabIndex = 0;
            this.label_playList_value.Text = "playList";
            this.label_type_mp3.Font = new Font("Arial", 7f, FontStyle.Regular, GraphicsUnit.Point, 128);
            this.label_type_mp3.Image = (Image)resources.GetObject("label_type_mp3.Image");
            this.label_type_mp3.Location = new Point(25, 2);
            this.label_type_mp3.Name = "label_type_mp3";
            this.label_type_mp3.Size = new Size(23, 10);
            this.label_type_mp3.TabIndex = 13;
            this.label_type_mp3.TextAlign = ContentAlignment.MiddleCenter;
            this.label_ch_stereo.Font = new Font("Arial", 7f, FontStyle.Regular, GraphicsUnit.Point, 128);
            this.label_ch_stereo.Image = (Image)resources.GetObject("label_ch_stereo.Image");
            this.label_ch_stereo.Location = new Point(88, 2);
            this.label_ch_stereo.Name = "label_ch_stereo";
            this.label_ch_stereo.Size = new Size(36, 10);
            this.label_ch_stereo.TabIndex = 14;
            this.label_ch_stereo.TextAlign = ContentAlignment.MiddleCenter;
            this.label_sampleRate_value.AutoSize = true;
            this.label_sampleRate_value.Location = new Point(210, 1);
            this.label_sampleRate_value.Name = "label_sampleRate_value";
            this.label_sampleRate_value.Size = new Size(31, 15);
            this.label_sampleRate_value.TabIndex = 15;
            this.label_sampleRate_value.Text = "44.1";
            this.label_sampleRate_value.TextAlign = ContentAlignment.MiddleRight;
            this.label_bitRate_value.AutoSize = true;
            this.label_bitRate_value.Location = new Point(280, 1);
            this.label_bitRate_value.Name = "label_bitRate_value";
            this.label_bitRate_value.Size = new Size(28, 15);
            this.label_bitRate_value.TabIndex = 16;
            this.label_bitRate_value.Text = "000";
            this.label_bitRate_value.TextAlign = ContentAlignment.MiddleRight;
            this.label_volume.Location = new Point(505, 67);
            this.label_volume.Name = "label_volume";
            this.label_volume.Size = new Size(116, 8);
            this.label_volume.TabIndex = 17;
            this.label_volume.MouseDown += new MouseEventHandler(this.label_volume_MouseDown);
            this.label_volume.MouseMove += new MouseEventHandler(this.label_volume_MouseMove);
            this.label_volume.EnabledChanged += new EventHandler(this.label_volume_EnabledChanged);
            this.imageList_mute.ImageStream = (ImageListStreamer)resources.GetObject("imageList_mute.ImageStream");
            this.imageList_mute.TransparentColor = Color.Transparent;
            this.imageList_mute.Images.SetKeyName(0, "MuteBtn_gray.bmp");
            this.imageList_mute.Images.SetKeyName(1, "MuteBtn_normal.bmp");
            this.imageList_mute.Images.SetKeyName(2, "MuteBtn_over.bmp");
            this.imageList_mute.Images.SetKeyName(3, "MuteBtn_down.bmp");
            this.imageList_mute.Images.SetKeyName(4, "MuteBtn_on_normal.bmp");
            this.imageList_mute.Images.SetKeyName(5, "MuteBtn_on_over.bmp");
            this.imageList_mute.Images.SetKeyName(6, "MuteBtn_on_down.bmp");
            this.panel_info.BackColor = Color.Transparent;
            this.panel_info.Controls.Add(this.label_sampleRate_khz);
            this.panel_info.Controls.Add(this.label_bitRate_kbps);
            this.panel_info.Controls.Add(this.label_bitRate);
            this.panel_info.Controls.Add(this.label_sampleRate);
            this.panel_info.Controls.Add(this.label_ch_mono);
            this.panel_info.Controls.Add(this.label_ch);
            this.panel_info.Controls.Add(this.label_type_wav);
            this.panel_info.Controls.Add(this.label_type);
            this.panel_info.Controls.Add(this.label_type_mp3);
            this.panel_info.Controls.Add(this.label_bitRate_value);
            this.panel_info.Controls.Add(this.label_ch_stereo);
            this.panel_info.Controls.Add(this.label_sampleRate_value);
            this.panel_info.ForeColor = Color.FromArgb(255, 159, 63);
            this.panel_info.Location = new Point(7, 6);
            this.panel_info.Name = "panel_info";
            this.panel_info.Size = new Size(324, 16);
            this.panel_info.TabIndex = 19;
            this.label_sampleRate_khz.Font = new Font("Arial", 6f, FontStyle.Regular, GraphicsUnit.Point, 128);
            this.label_sampleRate_khz.Image = (Image)resources.GetObject("label_sampleRate_khz.Image");
            this.label_sampleRate_khz.Location = new Point(236, 2);
            this.label_sampleRate_khz.Name = "label_sampleRate_khz";
            this.label_sampleRate_khz.Size = new Size(11, 10);
            this.label_sampleRate_khz.TabIndex = 20;
            this.label_bitRate_kbps.Font = new Font("Arial", 6f, FontStyle.Regular, GraphicsUnit.Point, 128);
            this.label_bitRate_kbps.Image = (Image)resources.GetObject("label_bitRate_kbps.Image");
            this.label_bitRate_kbps.Location = new Point(304, 2);
            this.label_bitRate_kbps.Name = "label_bitRate_kbps";
            this.label_bitRate_kbps.Size = new Size(16, 12);
            this.label_bitRate_kbps.TabIndex = 21;
            this.label_bitRate.Font = new Font("Arial", 6f, FontStyle.Regular, GraphicsUnit.Point, 128);
            this.label_bitRate.Image = (Image)resources.GetObject("label_bitRate.Image");
            this.label_bitRate.Location = new Point(251, 2);
            this.label_bitRate.Name = "label_bitRate";
            this.label_bitRate.Size = new Size(28, 10);
            this.label_bitRate.TabIndex = 21;
            this.label_sampleRate.Font = new Font("Arial", 6f, FontStyle.Regular, GraphicsUnit.Point, 128);
            this.label_sampleRate.Image = (Image)resources.GetObject("label_sampleRate.Image");
            this.label_sampleRate.Location = new Point(166, 2);
            this.label_sampleRate.Name = "label_sampleRate";
            this.label_sampleRate.Size = new Size(44, 10);
            this.label_sampleRate.TabIndex = 20;
            this.label_ch_mono.Font = new Font("Arial", 7f, FontStyle.Regular, GraphicsUnit.Point, 128);
            this.label_ch_mono.Image = (Image)resources.GetObject("label_ch_mono.Image");
            this.label_ch_mono.Location = new Point(126, 2);
            this.label_ch_mono.Name = "label_ch_mono";
            this.label_ch_mono.Size = new Size(36, 10);
            this.label_ch_mono.TabIndex = 22;
            this.label_ch_mono.TextAlign = ContentAlignment.MiddleCenter;
            this.label_ch.Font = new Font("Arial", 7f, FontStyle.Regular, GraphicsUnit.Point, 128);
            this.label_ch.Image = (Image)resources.GetObject("label_ch.Image");
            this.label_ch.Location = new Point(77, 3);
            this.label_ch.Name = "label_ch";
            this.label_ch.Size = new Size(8, 10);
            this.label_ch.TabIndex = 20;
            this.label_type_wav.Font = new Font("Arial", 7f, FontStyle.Regular, GraphicsUnit.Point, 128);
            this.label_type_wav.ForeColor = Color.Orange;
            this.label_type_wav.Image = (Image)resources.GetObject("label_type_wav.Image");
            this.label_type_wav.Location = new Point(50, 2);
            this.label_type_wav.Name = "label_type_wav";
            this.label_type_wav.Size = new Size(23, 10);
            this.label_type_wav.TabIndex = 21;
            this.label_type_wav.TextAlign = ContentAlignment.MiddleCenter;
            this.label_type.Font = new Font("Arial", 7f, FontStyle.Regular, GraphicsUnit.Point, 128);
            this.label_type.Image = (Image)resources.GetObject("label_type.Image");
            this.label_type.Location = new Point(6, 3);
            this.label_type.Name = "label_type";
            this.label_type.Size = new Size(15, 10);
            this.label_type.TabIndex = 20;
            this.panel_contentInfo.Controls.Add(this.label_playList);
            this.panel_contentInfo.Controls.Add(this.label_album);
            this.panel_contentInfo.Controls.Add(this.label_artist);
            this.panel_contentInfo.Controls.Add(this.label_title);
            this.panel_contentInfo.Controls.Add(this.panel_title);
            this.panel_contentInfo.Controls.Add(this.panel_artist);
            this.panel_contentInfo.Controls.Add(this.panel_album);
            this.panel_contentInfo.Controls.Add(this.panel_playList);
            this.panel_contentInfo.Font = new Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.panel_contentInfo.ForeColor = Color.FromArgb(255, 159, 63);
            this.panel_contentInfo.Location = new Point(333, 6);
            this.panel_contentInfo.Name = "panel_contentInfo";
            this.panel_contentInfo.Size = new Size(288, 58);
            this.panel_contentInfo.TabIndex = 20;
            this.label_playList.AutoSize = true;
            this.label_playList.Location = new Point(139, 41);
            this.label_playList.Name = "label_playList";
            this.label_playList.Size = new Size(49, 15);
            this.label_playList.TabIndex = 21;
            this.label_playList.Text = "Playlist:";
            this.label_album.Location = new Point(0, 41);
            this.label_album.Name = "label_album";
            this.label_album.Size = new Size(45, 15);
            this.label_album.TabIndex = 21;
            this.label_album.Text = "Album:";
            this.label_artist.Location = new Point(0, 22);
            this.label_artist.Name = "label_artist";
            this.label_artist.Size = new Size(45, 15);
            this.label_artist.TabIndex = 21;
            this.label_artist.Text = "Artist:";
            this.label_title.Location = new Point(0, 3);
            this.label_title.Name = "label_title";
            this.label_title.Size = new Size(45, 15);
            this.label_title.TabIndex = 21;
            this.label_title.Text = "Title:";
            this.label_speaker.ForeColor = Color.FromArgb(255, 159, 63);
            this.label_speaker.Image = (Image)resources.GetObject("label_speaker.Image");
            this.label_speaker.Location = new Point(492, 66);
            this.label_speaker.Name = "label_speaker";
            this.label_speaker.Size = new Size(8, 10);
            this.label_speaker.TabIndex = 21;
            this.panel_time.Controls.Add(this.label_currentTime_colon2);
            this.panel_time.Controls.Add(this.label_bpm2);
            this.panel_time.Controls.Add(this.label_bpm_value_int);
            this.panel_time.Controls.Add(this.label_currentTime_colon1);
            this.panel_time.Controls.Add(this.label_M);
            this.panel_time.Controls.Add(this.label_TR);
            this.panel_time.Controls.Add(this.label_S);
            this.panel_time.Controls.Add(this.label_currentState);
            this.panel_time.Controls.Add(this.label_F);
            this.panel_time.Controls.Add(this.label_currentTime_frame);
            this.panel_time.Controls.Add(this.label_currentTime_sec);
            this.panel_time.Controls.Add(this.label_currentIndex_value);
            this.panel_time.Controls.Add(this.label_currentTime_min);
            this.panel_time.Font = new Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Point, 128);
            this.panel_time.Location = new Point(7, 23);
            this.panel_time.Name = "panel_time";
            this.panel_time.Size = new Size(324, 40);
            this.panel_time.TabIndex = 22;
            this.label_currentTime_colon2.BackColor = Color.Transparent;
            this.label_currentTime_colon2.ForeColor = Color.FromArgb(255, 159, 63);
            this.label_currentTime_colon2.Location = new Point(174, 0);
            this.label_currentTime_colon2.Name = "label_currentTime_colon2";
            this.label_currentTime_colon2.Size = new Size(18, 35);
            this.label_currentTime_colon2.TabIndex = 26;
            this.label_currentTime_colon2.Text = ":";
            this.label_currentTime_colon2.TextAlign = ContentAlignment.TopCenter;
            this.label_bpm2.AutoSize = true;
            this.label_bpm2.ForeColor = Color.FromArgb(255, 159, 63);
            this.label_bpm2.Location = new Point(288, 23);
            this.label_bpm2.Name = "label_bpm2";
            this.label_bpm2.Size = new Size(29, 12);
            this.label_bpm2.TabIndex = 34;
            this.label_bpm2.Text = "BPM";
            this.label_bpm_value_int.AutoSize = true;
            this.label_bpm_value_int.BackColor = Color.Transparent;
            this.label_bpm_value_int.ForeColor = Color.FromArgb(255, 159, 63);
            this.label_bpm_value_int.Location = new Point(240, 12);
            this.label_bpm_value_int.Margin = new Padding(0);
            this.label_bpm_value_int.Name = "label_bpm_value_int";
            this.label_bpm_value_int.Size = new Size(23, 12);
            this.label_bpm_value_int.TabIndex = 33;
            this.label_bpm_value_int.Text = "000";
            this.label_currentTime_colon1.BackColor = Color.Transparent;
            this.label_currentTime_colon1.ForeColor = Color.FromArgb(255, 159, 63);
            this.label_currentTime_colon1.Location = new Point(116, 0);
            this.label_currentTime_colon1.Name = "label_currentTime_colon1";
            this.label_currentTime_colon1.Size = new Size(18, 35);
            this.label_currentTime_colon1.TabIndex = 25;
            this.label_currentTime_colon1.Text = ":";
            this.label_currentTime_colon1.TextAlign = ContentAlignment.TopCenter;
            this.label_M.AutoSize = true;
            this.label_M.ForeColor = Color.FromArgb(255, 159, 63);
            this.label_M.Location = new Point(116, 1);
            this.label_M.Name = "label_M";
            this.label_M.Size = new Size(14, 12);
            this.label_M.TabIndex = 40;
            this.label_M.Text = "M";
            this.label_TR.Font = new Font("Arial", 12f, FontStyle.Bold, GraphicsUnit.Point, 128);
            this.label_TR.ForeColor = Color.FromArgb(255, 159, 63);
            this.label_TR.Image = (Image)resources.GetObject("label_TR.Image");
            this.label_TR.Location = new Point(6, 25);
            this.label_TR.Name = "label_TR";
            this.label_TR.Size = new Size(16, 12);
            this.label_TR.TabIndex = 13;
            this.label_S.AutoSize = true;
            this.label_S.ForeColor = Color.FromArgb(255, 159, 63);
            this.label_S.Location = new Point(175, 1);
            this.label_S.Name = "label_S";
            this.label_S.Size = new Size(12, 12);
            this.label_S.TabIndex = 15;
            this.label_S.Text = "S";
            this.label_currentState.Font = new Font("Arial", 14f, FontStyle.Bold, GraphicsUnit.Point, 128);
            this.label_currentState.ForeColor = Color.FromArgb(255, 159, 63);
            this.label_currentState.ImageIndex = 0;
            this.label_currentState.ImageList = this.imageList_currentState;
            this.label_currentState.Location = new Point(5, 6);
            this.label_currentState.Name = "label_currentState";
            this.label_currentState.Size = new Size(16, 16);
            this.label_currentState.TabIndex = 12;
            this.imageList_currentState.ImageStream = (ImageListStreamer)resources.GetObject("imageList_currentState.ImageStream");
            this.imageList_currentState.TransparentColor = Color.Transparent;
            this.imageList_currentState.Images.SetKeyName(0, "PlayMark_alpha.png");
            this.imageList_currentState.Images.SetKeyName(1, "PauseMark_alpha.png");
            this.label_F.AutoSize = true;
            this.label_F.ForeColor = Color.FromArgb(255, 159, 63);
            this.label_F.Location = new Point(232, 1);
            this.label_F.Name = "label_F";
            this.label_F.Size = new Size(12, 12);
            this.label_F.TabIndex = 16;
            this.label_F.Text = "F";
            this.label_currentTime_frame.BackColor = Color.Transparent;
            this.label_currentTime_frame.ForeColor = Color.FromArgb(255, 159, 63);
            this.label_currentTime_frame.Location = new Point(183, 3);
            this.label_currentTime_frame.Name = "label_currentTime_frame";
            this.label_currentTime_frame.Size = new Size(55, 38);
            this.label_currentTime_frame.TabIndex = 32;
            this.label_currentTime_frame.Text = "00";
            this.label_currentTime_sec.BackColor = Color.Transparent;
            this.label_currentTime_sec.ForeColor = Color.FromArgb(255, 159, 63);
            this.label_currentTime_sec.Location = new Point(125, 3);
            this.label_currentTime_sec.Name = "label_currentTime_sec";
            this.label_currentTime_sec.Size = new Size(55, 38);
            this.label_currentTime_sec.TabIndex = 31;
            this.label_currentTime_sec.Text = "00";
            this.label_currentIndex_value.ForeColor = Color.FromArgb(255, 159, 63);
            this.label_currentIndex_value.Location = new Point(24, 12);
            this.label_currentIndex_value.Name = "label_currentIndex_value";
            this.label_currentIndex_value.Size = new Size(43, 30);
            this.label_currentIndex_value.TabIndex = 11;
            this.button_rewind.FlatAppearance.BorderSize = 0;
            this.button_rewind.FlatStyle = FlatStyle.Flat;
            this.button_rewind.Image = (Image)resources.GetObject("button_rewind.Image");
            this.button_rewind.Location = new Point(401, 297);
            this.button_rewind.Name = "button_rewind";
            this.button_rewind.Size = new Size(36, 36);
            this.button_rewind.TabIndex = 23;
            this.button_rewind.TabStop = false;
            this.button_rewind.UseVisualStyleBackColor = true;
            this.imageList_rewind.ImageStream = (ImageListStreamer)resources.GetObject("imageList_rewind.ImageStream");
            this.imageList_rewind.TransparentColor = Color.Transparent;
            this.imageList_rewind.Images.SetKeyName(0, "BackBtn_gray.bmp");
            this.imageList_rewind.Images.SetKeyName(1, "BackBtn_normal.bmp");
            this.imageList_rewind.Images.SetKeyName(2, "BackBtn_over.bmp");
            this.imageList_rewind.Images.SetKeyName(3, "BackBtn_down.bmp");
            this.button_forward.FlatAppearance.BorderSize = 0;
            this.button_forward.FlatStyle = FlatStyle.Flat;
            this.button_forward.Image = (Image)resources.GetObject("button_forward.Image");
            this.button_forward.Location = new Point(443, 297);
            this.button_forward.Name = "button_forward";
            this.button_forward.Size = new Size(36, 36);
            this.button_forward.TabIndex = 24;
            this.button_forward.TabStop = false;
            this.button_forward.UseVisualStyleBackColor = true;
            this.imageList_forward.ImageStream = (ImageListStreamer)resources.GetObject("imageList_forward.ImageStream");
            this.imageList_forward.TransparentColor = Color.Transparent;
            this.imageList_forward.Images.SetKeyName(0, "NextBtn_gray.bmp");
            this.imageList_forward.Images.SetKeyName(1, "NextBtn_normal.bmp");
            this.imageList_forward.Images.SetKeyName(2, "NextBtn_over.bmp");
            this.imageList_forward.Images.SetKeyName(3, "NextBtn_down.bmp");
            this.imageList_addToPlayList.ImageStream = (ImageListStreamer)resources.GetObject("imageList_addToPlayList.ImageStream");
            this.imageList_addToPlayList.TransparentColor = Color.Transparent;
            this.imageList_addToPlayList.Images.SetKeyName(0, "AddPlayList_gray.bmp");
            this.imageList_addToPlayList.Images.SetKeyName(1, "AddPlayList_normal.bmp");
            this.imageList_addToPlayList.Images.SetKeyName(2, "AddPlayList_over.bmp");
            this.imageList_addToPlayList.Images.SetKeyName(3, "AddPlayList_down.bmp");
            this.label_separetor.BackColor = Color.Black;
            this.label_separetor.Image = (Image)resources.GetObject("label_separetor.Image");
            this.label_separetor.Location = new Point(349, 5);
            this.label_separetor.Name = "label_separetor";
            this.label_separetor.Size = new Size(2, 36);
            this.label_separetor.TabIndex = 26;
            this.label_inputBpm.Font = new Font("Arial", 6f, FontStyle.Regular, GraphicsUnit.Point, 128);
            this.label_inputBpm.ForeColor = Color.FromArgb(255, 159, 63);
            this.label_inputBpm.Image = (Image)resources.GetObject("label_inputBpm.Image");
            this.label_inputBpm.Location = new Point(359, 20);
            this.label_inputBpm.Name = "label_inputBpm";
            this.label_inputBpm.Size = new Size(36, 8);
            this.label_inputBpm.TabIndex = 27;
            this.imageList_tap.ImageStream = (ImageListStreamer)resources.GetObject("imageList_tap.ImageStream");
            this.imageList_tap.TransparentColor = Color.Transparent;
            this.imageList_tap.Images.SetKeyName(0, "TabBtn_gray.bmp");
            this.imageList_tap.Images.SetKeyName(1, "TabBtn_normal.bmp");
            this.imageList_tap.Images.SetKeyName(2, "TabBtn_over.bmp");
            this.imageList_tap.Images.SetKeyName(3, "TabBtn_down.bmp");
            this.imageList_lock.ImageStream = (ImageListStreamer)resources.GetObject("imageList_lock.ImageStream");
            this.imageList_lock.TransparentColor = Color.Transparent;
            this.imageList_lock.Images.SetKeyName(0, "LockBtn_gray.bmp");
            this.imageList_lock.Images.SetKeyName(1, "LockBtn_normal.bmp");
            this.imageList_lock.Images.SetKeyName(2, "LockBtn_over.bmp");
            this.imageList_lock.Images.SetKeyName(3, "LockBtn_down.bmp");
            this.panel_bpm.BackgroundImage = (Image)resources.GetObject("panel_bpm.BackgroundImage");
            this.panel_bpm.Controls.Add(this.maskedTextBox_bpm_value);
            this.panel_bpm.Controls.Add(this.label_bpm);
            this.panel_bpm.Font = new Font("Arial", 9f);
            this.panel_bpm.Location = new Point(534, 11);
            this.panel_bpm.Name = "panel_bpm";
            this.panel_bpm.Size = new Size(106, 28);
            this.panel_bpm.TabIndex = 32;
            this.maskedTextBox_bpm_value.BackColor = Color.FromArgb(13, 13, 13);
            this.maskedTextBox_bpm_value.BorderStyle = BorderStyle.None;
            this.maskedTextBox_bpm_value.ForeColor = Color.FromArgb(255, 159, 63);
            this.maskedTextBox_bpm_value.ImeMode = ImeMode.Disable;
            this.maskedTextBox_bpm_value.Location = new Point(20, 6);
            this.maskedTextBox_bpm_value.Mask = "999.9";
            this.maskedTextBox_bpm_value.Name = "maskedTextBox_bpm_value";
            this.maskedTextBox_bpm_value.Size = new Size(35, 14);
            this.maskedTextBox_bpm_value.TabIndex = 38;
            this.maskedTextBox_bpm_value.TextAlign = HorizontalAlignment.Right;
            this.label_bpm.AutoSize = true;
            this.label_bpm.BackColor = Color.Transparent;
            this.label_bpm.ForeColor = Color.FromArgb(255, 159, 63);
            this.label_bpm.Location = new Point(54, 6);
            this.label_bpm.Name = "label_bpm";
            this.label_bpm.Size = new Size(32, 15);
            this.label_bpm.TabIndex = 33;
            this.label_bpm.Text = "BPM";
            this.timer_labelTrack_animation.Interval = 40;
            this.timer_labelTrack_animation.Tick += new EventHandler(this.timer_labelTrack_animation_Tick);
            this.panel_display.BackColor = Color.Transparent;
            this.panel_display.BackgroundImage = (Image)resources.GetObject("panel_display.BackgroundImage");
            this.panel_display.Controls.Add(this.panel_display_inside);
            this.panel_display.Font = new Font("Arial", 9f);
            this.panel_display.Location = new Point(0, 40);
            this.panel_display.Name = "panel_display";
            this.panel_display.Size = new Size(640, 92);
            this.panel_display.TabIndex = 35;
            this.panel_display_inside.Controls.Add(this.panel_contentInfo);
            this.panel_display_inside.Controls.Add(this.label_track);
            this.panel_display_inside.Controls.Add(this.label_volume);
            this.panel_display_inside.Controls.Add(this.panel_info);
            this.panel_display_inside.Controls.Add(this.label_speaker);
            this.panel_display_inside.Controls.Add(this.panel_time);
            this.panel_display_inside.ForeColor = Color.FromArgb(255, 159, 63);
            this.panel_display_inside.Location = new Point(5, 5);
            this.panel_display_inside.Name = "panel_display_inside";
            this.panel_display_inside.Size = new Size(630, 82);
            this.panel_display_inside.TabIndex = 0;
            this.panel_buttons.Controls.Add(this.label_lock_caption);
            this.panel_buttons.Controls.Add(this.label_play);
            this.panel_buttons.Controls.Add(this.label_stop);
            this.panel_buttons.Controls.Add(this.label_rewind);
            this.panel_buttons.Controls.Add(this.label_forward);
            this.panel_buttons.Controls.Add(this.label_mute);
            this.panel_buttons.Controls.Add(this.label_addToPlayList);
            this.panel_buttons.Controls.Add(this.label_lock);
            this.panel_buttons.Controls.Add(this.label_tap);
            this.panel_buttons.Controls.Add(this.label_inputBpm);
            this.panel_buttons.Controls.Add(this.panel_bpm);
            this.panel_buttons.Controls.Add(this.label_separetor);
            this.panel_buttons.Location = new Point(0, 132);
            this.panel_buttons.Name = "panel_buttons";
            this.panel_buttons.Size = new Size(640, 48);
            this.panel_buttons.TabIndex = 36;
            this.label_lock_caption.Image = (Image)resources.GetObject("label_lock_caption.Image");
            this.label_lock_caption.Location = new Point(498, 38);
            this.label_lock_caption.Name = "label_lock_caption";
            this.label_lock_caption.Size = new Size(32, 6);
            this.label_lock_caption.TabIndex = 38;
            this.label_play.ImageIndex = 1;
            this.label_play.ImageList = this.imageList_play;
            this.label_play.Location = new Point(11, 5);
            this.label_play.Name = "label_play";
            this.label_play.Size = new Size(64, 36);
            this.label_play.TabIndex = 0;
            this.label_play.MouseLeave += new EventHandler(this.label_play_MouseLeave);
            this.label_play.MouseDown += new MouseEventHandler(this.label_play_MouseDown);
            this.label_play.MouseEnter += new EventHandler(this.label_play_MouseEnter);
            this.label_play.Paint += new PaintEventHandler(this.label_play_Paint);
            this.label_play.MouseUp += new MouseEventHandler(this.label_play_MouseUp);
            this.label_play.EnabledChanged += new EventHandler(this.label_play_EnabledChanged);
            this.label_stop.ImageIndex = 1;
            this.label_stop.ImageList = this.imageList_stop;
            this.label_stop.Location = new Point(78, 5);
            this.label_stop.Name = "label_stop";
            this.label_stop.Size = new Size(36, 36);
            this.label_stop.TabIndex = 1;
            this.label_stop.MouseLeave += new EventHandler(this.label_stop_MouseLeave);
            this.label_stop.MouseDown += new MouseEventHandler(this.label_stop_MouseDown);
            this.label_stop.MouseEnter += new EventHandler(this.label_stop_MouseEnter);
            this.label_stop.Paint += new PaintEventHandler(this.label_stop_Paint);
            this.label_stop.MouseUp += new MouseEventHandler(this.label_stop_MouseUp);
            this.label_stop.EnabledChanged += new EventHandler(this.label_stop_EnabledChanged);
            this.label_rewind.ImageIndex = 1;
            this.label_rewind.ImageList = this.imageList_rewind;
            this.label_rewind.Location = new Point(117, 5);
            this.label_rewind.Name = "label_rewind";
            this.label_rewind.Size = new Size(36, 36);
            this.label_rewind.TabIndex = 2;
            this.label_rewind.MouseLeave += new EventHandler(this.label_rewind_MouseLeave);
            this.label_rewind.MouseDown += new MouseEventHandler(this.label_rewind_MouseDown);
            this.label_rewind.MouseEnter += new EventHandler(this.label_rewind_MouseEnter);
            this.label_rewind.Paint += new PaintEventHandler(this.label_rewind_Paint);
            this.label_rewind.MouseUp += new MouseEventHandler(this.label_rewind_MouseUp);
            this.label_rewind.EnabledChanged += new EventHandler(this.label_rewind_EnabledChanged);
            this.label_forward.ImageIndex = 1;
            this.label_forward.ImageList = this.imageList_forward;
            this.label_forward.Location = new Point(156, 5);
            this.label_forward.Name = "label_forward";
            this.label_forward.Size = new Size(36, 36);
            this.label_forward.TabIndex = 3;
            this.label_forward.MouseLeave += new EventHandler(this.label_forward_MouseLeave);
            this.label_forward.MouseDown += new MouseEventHandler(this.label_forward_MouseDown);
            this.label_forward.MouseEnter += new EventHandler(this.label_forward_MouseEnter);
            this.label_forward.Paint += new PaintEventHandler(this.label_forward_Paint);
            this.label_forward.MouseUp += new MouseEventHandler(this.label_forward_MouseUp);
            this.label_forward.EnabledChanged += new EventHandler(this.label_forward_EnabledChanged);
            this.label_mute.ImageIndex = 1;
            this.label_mute.ImageList = this.imageList_mute;
            this.label_mute.Location = new Point(206, 5);
            this.label_mute.Name = "label_mute";
            this.label_mute.Size = new Size(36, 36);
            this.label_mute.TabIndex = 4;
            this.label_mute.MouseLeave += new EventHandler(this.label_mute_MouseLeave);
            this.label_mute.MouseDown += new MouseEventHandler(this.label_mute_MouseDown);
            this.label_mute.MouseEnter += new EventHandler(this.label_mute_MouseEnter);
            this.label_mute.Paint += new PaintEventHandler(this.label_mute_Paint);
            this.label_mute.MouseUp += new MouseEventHandler(this.label_mute_MouseUp);
            this.label_mute.EnabledChanged += new EventHandler(this.label_mute_EnabledChanged);
            this.label_addToPlayList.ImageIndex = 1;
            this.label_addToPlayList.ImageList = this.imageList_addToPlayList;
            this.label_addToPlayList.Location = new Point(245, 5);
            this.label_addToPlayList.Name = "label_addToPlayList";
            this.label_addToPlayList.Size = new Size(94, 36);
            this.label_addToPlayList.TabIndex = 5;
            this.label_addToPlayList.MouseLeave += new EventHandler(this.label_addToPlayList_MouseLeave);
            this.label_addToPlayList.MouseDown += new MouseEventHandler(this.label_addToPlayList_MouseDown);
            this.label_addToPlayList.MouseEnter += new EventHandler(this.label_addToPlayList_MouseEnter);
            this.label_addToPlayList.Paint += new PaintEventHandler(this.label_addToPlayList_Paint);
            this.label_addToPlayList.MouseUp += new MouseEventHandler(this.label_addToPlayList_MouseUp);
            this.label_addToPlayList.EnabledChanged += new EventHandler(this.label_addToPlayList_EnabledChanged);
            this.label_lock.ImageIndex = 1;
            this.label_lock.ImageList = this.imageList_lock;
            this.label_lock.Location = new Point(498, 4);
            this.label_lock.Name = "label_lock";
            this.label_lock.Size = new Size(32, 34);
            this.label_lock.TabIndex = 7;
            this.label_lock.MouseLeave += new EventHandler(this.label_lock_MouseLeave);
            this.label_lock.MouseDown += new MouseEventHandler(this.label_lock_MouseDown);
            this.label_lock.MouseEnter += new EventHandler(this.label_lock_MouseEnter);
            this.label_lock.Paint += new PaintEventHandler(this.label_lock_Paint);
            this.label_lock.MouseUp += new MouseEventHandler(this.label_lock_MouseUp);
            this.label_lock.EnabledChanged += new EventHandler(this.label_lock_EnabledChanged);
            this.label_tap.ImageIndex = 1;
            this.label_tap.ImageList = this.imageList_tap;
            this.label_tap.Location = new Point(399, 4);
            this.label_tap.Name = "label_tap";
            this.label_tap.Size = new Size(94, 40);
            this.label_tap.TabIndex = 6;
            this.label_tap.MouseLeave += new EventHandler(this.label_tap_MouseLeave);
            this.label_tap.MouseDown += new MouseEventHandler(this.label_tap_MouseDown);
            this.label_tap.MouseEnter += new EventHandler(this.label_tap_MouseEnter);
            this.label_tap.Paint += new PaintEventHandler(this.label_tap_Paint);
            this.label_tap.MouseUp += new MouseEventHandler(this.label_tap_MouseUp);
            this.label_tap.EnabledChanged += new EventHandler(this.label_tap_EnabledChanged);
            this.pictureBox_logo.BackgroundImage = (Image)resources.GetObject("pictureBox_logo.BackgroundImage");
            this.pictureBox_logo.Location = new Point(0, 0);
            this.pictureBox_logo.Name = "pictureBox_logo";
            this.pictureBox_logo.Size = new Size(640, 40);
            this.pictureBox_logo.TabIndex = 37;
            this.pictureBox_logo.TabStop = false;
            this.timer_labelVolume_redraw.Enabled = true;
            this.timer_labelVolume_redraw.Tick += new EventHandler(this.timer_labelVolume_redraw_Tick);
            this.button_stop.FlatAppearance.BorderSize = 0;
            this.button_stop.FlatStyle = FlatStyle.Flat;
            this.button_stop.Image = (Image)resources.GetObject("button_stop.Image");
            this.button_stop.Location = new Point(359, 297);
            this.button_stop.Name = "button_stop";
            this.button_stop.Size = new Size(36, 36);
            this.button_stop.TabIndex = 38;
            this.button_stop.TabStop = false;
            this.button_stop.UseVisualStyleBackColor = true;
            this.button_lock.FlatAppearance.BorderSize = 0;
            this.button_lock.FlatStyle = FlatStyle.Flat;
            this.button_lock.Image = (Image)resources.GetObject("button_lock.Image");
            this.button_lock.Location = new Point(587, 297);
            this.button_lock.Name = "button_lock";
            this.button_lock.Size = new Size(36, 36);
            this.button_lock.TabIndex = 39;
            this.button_lock.TabStop = false;
            this.button_lock.UseVisualStyleBackColor = true;
            base.Controls.Add(this.button_lock);
            base.Controls.Add(this.button_stop);
            base.Controls.Add(this.pictureBox_logo);
            base.Controls.Add(this.panel_buttons);
            base.Controls.Add(this.panel_display);
            base.Controls.Add(this.button_addToPlayList);
            base.Controls.Add(this.button_rewind);
            base.Controls.Add(this.button_forward);
            base.Paint += new PaintEventHandler(this.PlayerPanel_Paint);
            this.panel_title.ResumeLayout(false);
            this.panel_title.PerformLayout();
            this.panel_artist.ResumeLayout(false);
            this.panel_artist.PerformLayout();
            this.panel_album.ResumeLayout(false);
            this.panel_album.PerformLayout();
            this.panel_playList.ResumeLayout(false);
            this.panel_playList.PerformLayout();
            this.panel_info.ResumeLayout(false);
            this.panel_info.PerformLayout();
            this.panel_contentInfo.ResumeLayout(false);
            this.panel_contentInfo.PerformLayout();
            this.panel_time.ResumeLayout(false);
            this.panel_time.PerformLayout();
            this.panel_bpm.ResumeLayout(false);
            this.panel_bpm.PerformLayout();
            this.panel_display.ResumeLayout(false);
            this.panel_display_inside.ResumeLayout(false);
            this.panel_buttons.ResumeLayout(false);
            ((ISupportInitialize)this.pictureBox_logo).EndInit();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Sets each font size to a constant divided by the screen DPI. A point is 1/72 inch, so
        /// each font keeps the same pixel height at any DPI. For example 792 / 96 = 8.25 points at
        /// 96 DPI and 6.6 points at 120 DPI, which both render 11 pixels high (792 / 72).
        /// </summary>
        private void CorrectLabelSize() {
            Graphics graphics = base.CreateGraphics();
            float dpi = graphics.DpiX;
            graphics.Dispose();
            float infoSize = (float)(792.0 / dpi);
            this.label_sampleRate_value.Font = new Font("Arial", infoSize, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label_bitRate_value.Font = new Font("Arial", infoSize, FontStyle.Regular, GraphicsUnit.Point, 0);
            float largeSize = (float)(1800.0 / dpi);
            this.label_currentIndex_value.Font = new Font("Arial", largeSize, FontStyle.Regular, GraphicsUnit.Point, 0);
            float unitSize = (float)(648.0 / dpi);
            this.label_M.Font = new Font("Arial", unitSize, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label_S.Font = new Font("Arial", unitSize, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label_F.Font = new Font("Arial", unitSize, FontStyle.Regular, GraphicsUnit.Point, 0);
            float timeSize = (float)(2520.0 / dpi);
            this.label_currentTime_min.Font = new Font("Arial", timeSize, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label_currentTime_colon1.Font = new Font("Arial", timeSize, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label_currentTime_sec.Font = new Font("Arial", timeSize, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label_currentTime_colon2.Font = new Font("Arial", timeSize, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label_currentTime_frame.Font = new Font("Arial", timeSize, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label_bpm_value_int.Font = new Font("Arial", largeSize, FontStyle.Regular, GraphicsUnit.Point, 0);
            float textSize = (float)(864.0 / dpi);
            this.label_bpm2.Font = new Font("Arial", textSize, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label_title.Font = new Font("Arial", textSize, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label_title_value.Font = new Font("Arial", textSize, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label_title_value2.Font = new Font("Arial", textSize, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label_artist.Font = new Font("Arial", textSize, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label_artist_value.Font = new Font("Arial", textSize, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label_artist_value2.Font = new Font("Arial", textSize, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label_album.Font = new Font("Arial", textSize, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label_album_value.Font = new Font("Arial", textSize, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label_album_value2.Font = new Font("Arial", textSize, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label_playList.Font = new Font("Arial", textSize, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label_playList_value.Font = new Font("Arial", textSize, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label_playList_value2.Font = new Font("Arial", textSize, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.maskedTextBox_bpm_value.Font = new Font("Arial", textSize, FontStyle.Regular, GraphicsUnit.Point, 0);
            // Puts a starting value into the "999.9" mask before any tempo has been set.
            this.maskedTextBox_bpm_value.Text = "0000";
            this.label_bpm.Font = new Font("Arial", textSize, FontStyle.Regular, GraphicsUnit.Point, 0);
        }

        /// <summary>
        /// Slot in bpmBuffer for the next interval, for example 0, 1, 2, 3 for counts 0 to 3. Since
        /// the count stops at 4, it then stays 0.
        /// </summary>
        private int getBpmBufCurPos() {
            return this.bpmBufAddCnt % 4;
        }

        /// <summary>
        /// Returns the unfilled part of a bar to the right of the filled rectangle. For example,
        /// (2,2,100,4) with a width of 474 gives (102,2,374,4).
        /// </summary>
        private Rectangle getLeftoverRectangle(Rectangle smallRect, int largeRectWidth) {
            try {
                return new Rectangle(smallRect.X + smallRect.Width, smallRect.Y, largeRectWidth - smallRect.Width, smallRect.Height);
            }
            catch (Exception ex) {
                BrameVo.BELVELIOMessageDialog.Exception(ex.Message);
            }
            return Rectangle.Empty;
        }

        /// <summary>
        /// A value that does not parse becomes 0. With shape true it is then clamped by the double
        /// overload, so 0 becomes 60.
        /// </summary>
        private double optimizeBpm(string text, bool shape) {
            try {
                double result;
                double.TryParse(text, out result);
                if (shape) {
                    return this.optimizeBpm(result);
                }
                return result;
            }
            catch (Exception ex) {
                BrameVo.BELVELIOMessageDialog.Exception(ex.Message);
            }
            return 0.0;
        }

        /// <summary>
        /// Clamps a tempo to 60.0 to 599.9, for example 45 becomes 60 and 700 becomes 599.9.
        /// Infinity, which comes from a zero average interval, becomes 599.9.
        /// </summary>
        private double optimizeBpm(double value) {
            try {
                double result;
                if (value > 599.9) {
                    result = 599.9;
                }
                else {
                    result = value;
                }
                if (result < 60.0) {
                    result = 60.0;
                }
                return result;
            }
            catch (Exception ex) {
                BrameVo.BELVELIOMessageDialog.Exception(ex.Message);
            }
            return 0.0;
        }

        /// <summary>
        /// Shared by the plain image buttons: a disabled label shows image 0 (gray) and an enabled
        /// one shows image 1 (normal). Invalidate makes the new image paint at once.
        /// </summary>
        private void labelButtonEnabledChanged(object sender, EventArgs e) {
            Label label = (Label)sender;
            int imageIndex;
            if (!label.Enabled) {
                imageIndex = 0;
            }
            else {
                imageIndex = 1;
            }
            label.ImageIndex = imageIndex;
            label.Invalidate();
        }

        /// <summary>
        /// Draws the image picked by ImageIndex, stretched to the label's size, so the label looks
        /// like a bitmap button.
        /// </summary>
        private void labelButtonPaint(object sender, PaintEventArgs e) {
            Label label = (Label)sender;
            e.Graphics.DrawImage(label.Image, 0, 0, label.Size.Width, label.Size.Height);
        }

        /// <summary>
        /// Two-copy marquee: both labels move 1 pixel left each tick, about 20 pixels per second at
        /// 50 ms. When the trailing copy reaches the left edge, the pair is moved back to 0 and to
        /// width plus 10, the same 10-pixel gap that setPanelContentInfoLabel uses, so the loop
        /// shows no jump.
        /// </summary>
        private void animationPanelContentInfo(ref bool acceptAnimation, Label label, Label label2) {
            try {
                if (acceptAnimation) {
                    if (label2.Left <= 0) {
                        label.Left = 0;
                        label2.Left = label.Width + 10;
                    }
                    label.Left--;
                    label2.Left--;
                }
            }
            catch (Exception ex) {
                BrameVo.BELVELIOMessageDialog.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Back-and-forth scroll: the label moves left until its right edge fits inside the panel,
        /// then moves right until its left edge reaches 0, then turns again. Because the label is
        /// at Left 3 when this starts, the first tick turns scrollMode on and moves it left.
        /// </summary>
        private void animationPanelContentInfo(ref bool acceptAnimation, Label label, Panel panel, ref bool scrollMode) {
            try {
                if (acceptAnimation) {
                    if (label.Right <= panel.Width && scrollMode) {
                        scrollMode = false;
                        label.Left++;
                    }
                    else if (label.Left >= 0) {
                        if (!scrollMode) {
                            scrollMode = true;
                        }
                        label.Left--;
                    }
                    else if (!scrollMode) {
                        label.Left++;
                    }
                    else {
                        label.Left--;
                    }
                }
            }
            catch (Exception ex) {
                BrameVo.BELVELIOMessageDialog.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Paints directly with CreateGraphics, so the drawing is not kept. PlayerPanel_Paint and
        /// setLabelTrack redraw it. The dark remainder is filled before the orange filled part.
        /// </summary>
        private void drawLabelTrack() {
            try {
                Graphics graphics = this.label_track.CreateGraphics();
                if (graphics != null) {
                    Brush brush = new SolidBrush(Color.FromArgb(30, 28, 22));
                    if (brush != null) {
                        Rectangle leftoverRectangle = this.getLeftoverRectangle(this.rectLabelTrack, this.rectLabelTrackMaxWidth);
                        graphics.FillRectangle(brush, leftoverRectangle);
                        brush.Dispose();
                    }
                    brush = new SolidBrush(Color.FromArgb(255, 159, 63));
                    if (brush != null) {
                        graphics.FillRectangle(brush, this.rectLabelTrack);
                        brush.Dispose();
                    }
                    graphics.Dispose();
                }
            }
            catch (Exception ex) {
                BrameVo.BELVELIOMessageDialog.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Takes a width in pixels, clamps it to 0 up to rectLabelVolumeMaxWidth, stores it in
        /// rectLabelVolume, and then paints the dark remainder and the orange filled part.
        /// </summary>
        private void drawLabelVolume(int _value) {
            try {
                Graphics graphics = this.label_volume.CreateGraphics();
                if (graphics != null) {
                    Brush brush = new SolidBrush(Color.FromArgb(30, 28, 22));
                    if (_value < 0) {
                        this.rectLabelVolume.Width = 0;
                    }
                    else {
                        if (_value < this.rectLabelVolumeMaxWidth) {
                            this.rectLabelVolume.Width = _value;
                        }
                        else {
                            this.rectLabelVolume.Width = this.rectLabelVolumeMaxWidth;
                        }
                    }
                    if (brush != null) {
                        Rectangle leftoverRectangle = this.getLeftoverRectangle(this.rectLabelVolume, this.rectLabelVolumeMaxWidth);
                        graphics.FillRectangle(brush, leftoverRectangle);
                        brush.Dispose();
                    }
                    if (!this.isMute) {
                        brush = new SolidBrush(Color.FromArgb(255, 159, 63));
                    }
                    else {
                        brush = new SolidBrush(Color.FromArgb(255, 159, 63));
                    }
                    if (brush != null) {
                        graphics.FillRectangle(brush, this.rectLabelVolume);
                        brush.Dispose();
                    }
                    graphics.Dispose();
                }
            }
            catch (Exception ex) {
                BrameVo.BELVELIOMessageDialog.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Converts percent to pixels, for example volume 75 with a width of 112 gives 75 * 112 /
        /// 100 = 84. The volume timer calls it to repaint the bar.
        /// </summary>
        private void drawLabelVolume() {
            this.drawLabelVolume(this.volume * this.rectLabelVolumeMaxWidth / 100);
        }

        private void initPanelInfo() {
            this.setPanelInfo();
        }

        private void initLabelCurrentState() {
            // State 3 hides the play/pause mark, and because mState becomes 3 the progress bar
            // ignores the mouse.
            this.setLabelCurrentState(3);
        }

        private void initLabelCurrentIndex() {
            this.label_currentIndex_value.Text = string.Empty;
        }

        private void initLabelCurrentTime() {
            this.setLabelCurrentTime(0);
        }

        private void initLabelBpmValue() {
            this.setLabelBpmValue(0.0);
        }

        private void initPanelDisplay() {
            this.initLabelCurrentState();
            this.initLabelCurrentIndex();
            this.initLabelCurrentTime();
            this.initLabelBpmValue();
        }

        /// <summary>
        /// Stops the scroll timer and puts "None" in title, artist and album, and an empty playlist
        /// text, which clears each animation flag whenever the text fits its panel.
        /// </summary>
        private void initPanelContentInfo() {
            try {
                this.timer_panelContentInfo_animation.Enabled = false;
                this.setPanelContentInfoLabel("None", this.label_title_value, this.label_title_value2, this.panel_title, ref this.acceptLabelTitleAnimation);
                this.setPanelContentInfoLabel("None", this.label_artist_value, this.label_artist_value2, this.panel_artist, ref this.acceptLabelArtistAnimation);
                this.setPanelContentInfoLabel("None", this.label_album_value, this.label_album_value2, this.panel_album, ref this.acceptLabelAlbumAnimation);
                this.setPanelContentInfoLabel(string.Empty, this.label_playList_value, this.label_playList_value2, this.panel_playList, ref this.acceptLabelPlayListAnimation);
            }
            catch (Exception ex) {
                BrameVo.BELVELIOMessageDialog.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Leaves a 2-pixel margin on every side, so the bar starts at (2,2) with width 0 and is 4
        /// pixels shorter than the label in both directions.
        /// </summary>
        private void initLabelTrack() {
            try {
                this.rectLabelTrackMaxWidth = this.label_track.Width - 4;
                this.rectLabelTrack = new Rectangle(2, 2, 0, this.label_track.Height - 4);
            }
            catch (Exception ex) {
                BrameVo.BELVELIOMessageDialog.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Sets a half-full bar and 50 percent volume, and clears mute. It relies on ddj existing,
        /// because SetVolume forwards to it.
        /// </summary>
        private void initLabelVolume() {
            try {
                this.rectLabelVolumeMaxWidth = this.label_volume.Width - 4;
                this.rectLabelVolume = new Rectangle(2, 2, this.rectLabelVolumeMaxWidth * 50 / 100, this.label_volume.Height - 4);
                this.isMute = false;
                this.SetVolume(50);
            }
            catch (Exception ex) {
                BrameVo.BELVELIOMessageDialog.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Makes the next tap start a fresh measurement and shows "000.0".
        /// </summary>
        private void initPanelBpm() {
            this.acceptBpm = false;
            this.setPanelBpm(0.0);
        }

        /// <summary>
        /// A frequency of 0 or below leaves the value empty and hides the kHz mark. Otherwise it
        /// divides by 1000, so 44100 is shown as "44.1".
        /// </summary>
        private void setSampleRate() {
            try {
                if (this.GetInfo().frequency <= 0) {
                    this.label_sampleRate_value.Text = string.Empty;
                    this.label_sampleRate_khz.Visible = false;
                }
                else {
                    double kiloHertz = this.GetInfo().frequency / 1000.0;
                    this.label_sampleRate_value.Text = kiloHertz.ToString();
                    this.label_sampleRate_khz.Visible = true;
                }
            }
            catch (Exception ex) {
                BrameVo.BELVELIOMessageDialog.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Only MP3 files show a bit rate. VBR files show the text "VBR" without kbps, and others
        /// show a three-digit number, for example 128 as "128" and 64 as "064". WAV PCM and any
        /// other type show nothing.
        /// </summary>
        private void setBitRate() {
            try {
                MusicHeaderInfo info = this.GetInfo();
                int fileType = info.filetype;
                if (fileType != (int)FileType.FILETYPE_WAV_PCM) {
                    if (fileType != (int)FileType.FILETYPE_MP3) {
                        this.label_bitRate_value.Text = string.Empty;
                        this.label_bitRate_kbps.Visible = false;
                    }
                    else if (info.isVBR) {
                        this.label_bitRate_value.Text = "VBR";
                        this.label_bitRate_kbps.Visible = false;
                    }
                    else {
                        this.label_bitRate_value.Text = info.bitrate.ToString("000");
                        this.label_bitRate_kbps.Visible = true;
                    }
                }
                else {
                    this.label_bitRate_value.Text = string.Empty;
                    this.label_bitRate_kbps.Visible = false;
                }
            }
            catch (Exception ex) {
                BrameVo.BELVELIOMessageDialog.Exception(ex.Message);
            }
        }

        /// <summary>
        /// The type mark follows filetype: the MP3 mark, the WAV mark, or neither. The channel mark
        /// is shown only while opened. The sample rate and bit rate labels are then set from the
        /// same header info.
        /// </summary>
        private void setPanelInfo() {
            try {
                MusicHeaderInfo info = this.GetInfo();
                int fileType = info.filetype;
                if (fileType != (int)FileType.FILETYPE_WAV_PCM) {
                    if (fileType != (int)FileType.FILETYPE_MP3) {
                        this.label_type_mp3.Visible = false;
                        this.label_type_wav.Visible = false;
                    }
                    else {
                        this.label_type_mp3.Visible = true;
                        this.label_type_wav.Visible = false;
                    }
                }
                else {
                    this.label_type_mp3.Visible = false;
                    this.label_type_wav.Visible = true;
                }
                if (this.opened) {
                    if (info.isMono) {
                        this.label_ch_stereo.Visible = false;
                        this.label_ch_mono.Visible = true;
                    }
                    else {
                        this.label_ch_stereo.Visible = true;
                        this.label_ch_mono.Visible = false;
                    }
                }
                else {
                    this.label_ch_stereo.Visible = false;
                    this.label_ch_mono.Visible = false;
                }
                this.setSampleRate();
                this.setBitRate();
            }
            catch (Exception ex) {
                BrameVo.BELVELIOMessageDialog.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Stores the value in mState. 0 shows image 0 and 1 shows image 1 of the state list. Any
        /// other value, including 2 and 3, hides the mark.
        /// </summary>
        private void setLabelCurrentState(int value) {
            try {
                this.mState = value;
                if (value != 0) {
                    if (value != 1) {
                        if (value != 2) {
                            this.label_currentState.Visible = false;
                        }
                        else {
                            this.label_currentState.Visible = false;
                        }
                    }
                    else {
                        this.label_currentState.ImageIndex = 1;
                        this.label_currentState.Visible = true;
                    }
                }
                else {
                    this.label_currentState.ImageIndex = 0;
                    this.label_currentState.Visible = true;
                }
            }
            catch (Exception ex) {
                BrameVo.BELVELIOMessageDialog.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Keeps the last two decimal digits, for example 123 gives "23" and 7 gives "07".
        /// </summary>
        private void setLabelCurrentIndex(int value) {
            int index = value - value / 100 * 100;
            this.label_currentIndex_value.Text = index.ToString("00");
        }

        /// <summary>
        /// value is in milliseconds. For example 125500 gives 9412 frame units at 75 per second,
        /// 125 seconds and 2 minutes, and it shows 02:05:37: 125 - 2*60 = 5 seconds and 9412 -
        /// 125*75 = 37 frames. Minutes wrap at 100. value * 75 is worked out in int, so it is exact
        /// only below about 28.6 million ms.
        /// </summary>
        private void setLabelCurrentTime(int value) {
            try {
                int totalFrames = value * 75 / 1000;
                int totalSeconds = value / 1000;
                int totalMinutes = totalSeconds / 60;
                int minutes = totalMinutes - totalMinutes / 100 * 100;
                this.label_currentTime_min.Text = minutes.ToString("00");
                int seconds = totalSeconds - totalMinutes * 60;
                this.label_currentTime_sec.Text = seconds.ToString("00");
                int frames = totalFrames - totalFrames / 75 * 75;
                this.label_currentTime_frame.Text = frames.ToString("00");
            }
            catch (Exception ex) {
                BrameVo.BELVELIOMessageDialog.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Truncates toward zero and pads to three digits, for example 128.9 shows "128".
        /// </summary>
        private void setLabelBpmValue(double value) {
            int bpm = (int)value;
            this.label_bpm_value_int.Text = bpm.ToString("000");
        }

        /// <summary>
        /// The labels size themselves to their text, so Width reflects the new text once Text is
        /// set. The second copy always sits 10 pixels after the first but has text only when the
        /// first is wider than the panel, which is also the only case that turns animation on.
        /// </summary>
        private void setPanelContentInfoLabel(string text, Label label, Label label2, Panel panel, ref bool acceptAnimation) {
            try {
                label.Left = 3;
                label.Text = "";
                label.Invalidate();
                label.Text = text;
                if (label.Width > panel.Width) {
                    label2.Text = label.Text;
                    label2.Left = label.Right + 10;
                    acceptAnimation = true;
                }
                else {
                    label2.Text = string.Empty;
                    label2.Left = label.Right + 10;
                    acceptAnimation = false;
                }
            }
            catch (Exception ex) {
                BrameVo.BELVELIOMessageDialog.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Clamps the width to 0 up to rectLabelTrackMaxWidth and then redraws. The mouse handlers
        /// pass raw X positions, so a drag past either end stops at empty or full.
        /// </summary>
        private void setLabelTrack(int value) {
            try {
                if (value < 0) {
                    this.rectLabelTrack.Width = 0;
                }
                else {
                    if (value < this.rectLabelTrackMaxWidth) {
                        this.rectLabelTrack.Width = value;
                    }
                    else {
                        this.rectLabelTrack.Width = this.rectLabelTrackMaxWidth;
                    }
                }
                this.drawLabelTrack();
            }
            catch (Exception ex) {
                BrameVo.BELVELIOMessageDialog.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Turns a pixel width into percent, for example 84 of 112 gives 75, and stores it in
        /// volume. While muted the value is kept but not sent to the Sound.
        /// </summary>
        private void setLabelVolume(int value) {
            try {
                this.drawLabelVolume(value);
                int percent = value * 100 / this.rectLabelVolumeMaxWidth;
                this.volume = percent;
                if (!this.isMute) {
                    this.SetVolume(percent);
                }
            }
            catch (Exception ex) {
                BrameVo.BELVELIOMessageDialog.Exception(ex.Message);
            }
        }

        private void setPanelBpm(double value) {
            this.maskedTextBox_bpm_value.Text = value.ToString("000.0");
        }

        /// <summary>
        /// Any earlier Sound is disposed first when it implements IDisposable. The new Sound must
        /// exist before initPanelInfo, because that reads its header info through GetInfo.
        /// mute(isMute) then applies the kept mute state and volume to it.
        /// </summary>
        private void init() {
            try {
                if (this.ddj != null) {
                    IDisposable disposable = this.ddj as IDisposable;
                    if (disposable != null) {
                        disposable.Dispose();
                    }
                    this.ddj = null;
                }
                this.ddj = new Sound();
                this.mBpm = 0;
                this.mOldBpm = 0;
                this.initPanelInfo();
                this.initPanelDisplay();
                this.initPanelContentInfo();
                this.initLabelTrack();
                this.mute(this.isMute);
                this.initPanelBpm();
            }
            catch (Exception ex) {
                BrameVo.BELVELIOMessageDialog.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Clears tap-tempo state, content references, the opened flag and the BPM fields, resets
        /// the scroll mode, and disposes the Sound. Until init runs again, ddj is null, so
        /// IsPlaying, GetState and SetVolume have no Sound to call.
        /// </summary>
        private void cleanup() {
            try {
                this.oldAvg = 0.0;
                this.bpmBufAddCnt = 0;
                if (this.bpmBuffer != null) {
                    this.bpmBuffer = null;
                }
                this.animationMode = 2;
                this.labelLockClicked = 0;
                this.mrOldContent = null;
                this.mrContent = null;
                this.opened = false;
                this.mOldBpm = 0;
                this.mBpm = 0;
                if (this.ddj != null) {
                    IDisposable disposable = this.ddj as IDisposable;
                    if (disposable != null) {
                        disposable.Dispose();
                    }
                    this.ddj = null;
                }
            }
            catch (Exception ex) {
                BrameVo.BELVELIOMessageDialog.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Passes the flag to the Sound. Unmuting sends the kept volume again, so a volume set
        /// while muted takes effect now.
        /// </summary>
        private void mute(bool value) {
            try {
                this.isMute = value;
                this.ddj.Mute(value);
                if (!this.isMute) {
                    this.SetVolume(this.volume);
                }
            }
            catch (Exception ex) {
                BrameVo.BELVELIOMessageDialog.Exception(ex.Message);
            }
        }

        private MusicHeaderInfo GetInfo() {
            return this.ddj.GetInfo();
        }

        private int GetPosition() {
            return this.ddj.GetPosition();
        }

        private bool Seek(int _time) {
            return this.ddj.Seek(_time);
        }

        private int GetLength() {
            try {
                return this.ddj.GetLength();
            }
            catch (Exception ex) {
                BrameVo.BELVELIOMessageDialog.Exception(ex.Message);
            }
            return 0;
        }

        private void PlayerPanel_Paint(object sender, PaintEventArgs e) {
            this.drawLabelTrack();
            this.drawLabelVolume();
        }

        /// <summary>
        /// Mode 2 runs the two-copy marquee and mode 1 the back-and-forth scroll on all four
        /// labels. Any other mode leaves them where they are.
        /// </summary>
        private void timer_panelContentInfo_animation_Tick(object sender, EventArgs e) {
            if (this.animationMode != 1) {
                if (this.animationMode == 2) {
                    this.animationPanelContentInfo(ref this.acceptLabelTitleAnimation, this.label_title_value, this.label_title_value2);
                    this.animationPanelContentInfo(ref this.acceptLabelArtistAnimation, this.label_artist_value, this.label_artist_value2);
                    this.animationPanelContentInfo(ref this.acceptLabelAlbumAnimation, this.label_album_value, this.label_album_value2);
                    this.animationPanelContentInfo(ref this.acceptLabelPlayListAnimation, this.label_playList_value, this.label_playList_value2);
                }
            }
            else {
                this.animationPanelContentInfo(ref this.acceptLabelTitleAnimation, this.label_title_value, this.panel_title, ref this.labelTitleScrollMode);
                this.animationPanelContentInfo(ref this.acceptLabelArtistAnimation, this.label_artist_value, this.panel_artist, ref this.labelArtistScrollMode);
                this.animationPanelContentInfo(ref this.acceptLabelAlbumAnimation, this.label_album_value, this.panel_album, ref this.labelAlbumScrollMode);
                this.animationPanelContentInfo(ref this.acceptLabelPlayListAnimation, this.label_playList_value, this.panel_playList, ref this.labelPlayListScrollMode);
            }
        }

        /// <summary>
        /// While playing, with the bar not full and the position before the end, it updates the
        /// time and a bar width of position / length * maxWidth, for example 60000 / 240000 * 474 =
        /// 118 pixels. This happens only if allowAutoDrawTrack is set. The end-of-track branch runs
        /// only when that whole condition is false.
        /// </summary>
        private void timer_labelTrack_animation_Tick(object sender, EventArgs e) {
            if (this.IsPlaying() && this.rectLabelTrack.Width < this.rectLabelTrackMaxWidth && this.GetPosition() < this.GetLength()) {
                if (this.allowAutoDrawTrack) {
                    this.setLabelCurrentTime(this.GetPosition());
                    int value;
                    if (this.GetLength() != 0) {
                        value = (int)((double)this.GetPosition() / this.GetLength() * this.rectLabelTrackMaxWidth);
                    }
                    else {
                        value = 0;
                    }
                    this.setLabelTrack(value);
                    return;
                }
            }
            else {
                // It acts only when the Sound still reports playing, the position has reached the
                // length, and the state is STATE_ENDED. Single mode calls Close and clicks
                // button_stop, continuous mode clicks button_forward, and other modes do nothing.
                if (this.IsPlaying() && this.GetPosition() >= this.GetLength() && this.GetState() == (int)State.STATE_ENDED) {
                    if (this.playMode != PlayModeType.PLAY_MODE_SINGLE) {
                        if (this.playMode != PlayModeType.PLAY_MODE_CONTINUOUS) {
                            return;
                        }
                        this.button_forward.PerformClick();
                        return;
                    }
                    else {
                        this.Close();
                        this.button_stop.PerformClick();
                    }
                }
            }
        }

        /// <summary>
        /// Ignored while mState is 3. A left press moves the bar to the pointer and shows the
        /// matching time, length / maxWidth * width. No seek happens until the button is released.
        /// </summary>
        private void label_track_MouseDown(object sender, MouseEventArgs e) {
            if (this.mState != 3 && e.Button == MouseButtons.Left) {
                if (this.IsPlaying()) {
                    this.allowAutoDrawTrack = false;
                }
                this.setLabelTrack(e.Location.X);
                this.setLabelCurrentTime((int)((double)this.GetLength() / this.rectLabelTrackMaxWidth * this.rectLabelTrack.Width));
            }
        }

        /// <summary>
        /// Reads Control.MouseButtons rather than the event's button, so it follows a drag that
        /// started with the left button held. Like MouseDown, it only previews the time.
        /// </summary>
        private void label_track_MouseMove(object sender, MouseEventArgs e) {
            if (this.mState != 3) {
                if (Control.MouseButtons == MouseButtons.Left) {
                    if (this.IsPlaying()) {
                        this.allowAutoDrawTrack = false;
                    }
                    this.setLabelTrack(e.Location.X);
                    this.setLabelCurrentTime((int)((double)this.GetLength() / this.rectLabelTrackMaxWidth * this.rectLabelTrack.Width));
                }
            }
        }

        /// <summary>
        /// Seeks to length / maxWidth * x with negative x raised to 0, for example x 237 on a
        /// 474-pixel bar of a 237000 ms track gives 118500 ms. It then lets the timer drive the bar
        /// again if playback is running.
        /// </summary>
        private void label_track_MouseUp(object sender, MouseEventArgs e) {
            if (this.mState != 3 && e.Button == MouseButtons.Left) {
                int x;
                if ((x = e.Location.X) < 0) {
                    x = 0;
                }
                this.Seek((int)((double)this.GetLength() / this.rectLabelTrackMaxWidth * x));
                if (this.IsPlaying()) {
                    this.allowAutoDrawTrack = true;
                }
            }
        }

        /// <summary>
        /// Clicking or dragging on the volume bar sets the volume and always unmutes, showing the
        /// normal mute image.
        /// </summary>
        private void label_volume_MouseDown(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left) {
                this.setLabelVolume(e.Location.X);
                if (this.isMute) {
                    this.label_mute.ImageIndex = (int)MuteButtonImageIndex.NORMAL;
                    this.mute(false);
                }
            }
        }

        private void label_volume_MouseMove(object sender, MouseEventArgs e) {
            if (Control.MouseButtons == MouseButtons.Left) {
                this.setLabelVolume(e.Location.X);
                if (this.isMute) {
                    this.label_mute.ImageIndex = (int)MuteButtonImageIndex.NORMAL;
                    this.mute(false);
                }
            }
        }

        private void label_volume_EnabledChanged(object sender, EventArgs e) {
            this.drawLabelVolume();
        }

        private void button_close_Click(object sender, EventArgs e) {
            if (this.opened) {
                this.Close();
            }
        }

        /// <summary>
        /// The first tap only records the time. Each later tap stores the interval since the
        /// previous tap, averages the stored intervals, and shows 60000 / average clamped to 60 to
        /// 599.9. For example, intervals 500 and 510 average 505, which is within 5 of 500, so 500
        /// is kept and 120.0 is shown.
        /// </summary>
        public void label_tap_MouseDown(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left && this.opened) {
                this.label_tap.ImageIndex = 3;
                if (!this.acceptBpm) {
                    this.buttonTapClickedTime = Environment.TickCount;
                    this.bpmBuffer = new double[4];
                    this.bpmBufAddCnt = 0;
                    this.oldAvg = 0.0;
                    this.acceptBpm = true;
                    return;
                }
                int tickCount = Environment.TickCount;
                this.bpmBuffer[this.getBpmBufCurPos()] = tickCount - this.buttonTapClickedTime;
                int addCount = this.bpmBufAddCnt;
                if (addCount < this.bpmBuffer.Length) {
                    this.bpmBufAddCnt = addCount + 1;
                }
                double average = 0.0;
                int count = this.bpmBufAddCnt;
                for (int i = 0; i < count; i++) {
                    average += this.bpmBuffer[i];
                }
                average /= count;
                // Smoothing from the second interval on: a change of 5 ms or less keeps the old
                // average, and up to 15 ms averages old and new, for example 500 and 513.3 give
                // 506.7, so "118.4" is shown. Larger changes take the new value.
                if (count > 1) {
                    double difference = Math.Abs(average - this.oldAvg);
                    if (difference <= 5.0) {
                        average = this.oldAvg;
                    }
                    else if (difference <= 15.0) {
                        average = (this.oldAvg + average) * 0.5;
                    }
                }
                this.oldAvg = average;
                // When the write position is back at 0, which is every tap after the fourth
                // interval, the whole buffer is overwritten with the smoothed average. The next
                // interval then replaces only slot 0.
                if (this.getBpmBufCurPos() == 0) {
                    for (int j = 0; j < this.bpmBuffer.Length; j++) {
                        this.bpmBuffer[j] = average;
                    }
                }
                double value = this.optimizeBpm(60000.0 / average);
                this.setPanelBpm(value);
                this.buttonTapClickedTime = tickCount;
            }
        }

        private void label_play_MouseEnter(object sender, EventArgs e) {
            if (this.opened) {
                this.label_play.ImageIndex = 2;
            }
        }

        private void label_play_MouseLeave(object sender, EventArgs e) {
            if (this.opened) {
                this.label_play.ImageIndex = 1;
            }
        }

        private void label_play_MouseDown(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left && this.opened) {
                this.label_play.ImageIndex = 3;
            }
        }

        /// <summary>
        /// Fires only if the press began on this label (image 3) and the release is inside it.
        /// Leaving the label resets the image to 1 and re-entering sets 2, so a press that leaves
        /// the label is cancelled.
        /// </summary>
        private void label_play_MouseUp(object sender, MouseEventArgs e) {
            Label label = (Label)sender;
            if (label.ImageIndex == 3 && e.Button == MouseButtons.Left && e.Location.X >= 0 && e.Location.Y >= 0 && e.Location.X <= label.Width && e.Location.Y <= label.Height && this.opened) {
                label.ImageIndex = 2;
                this.Play();
            }
        }

        private void label_stop_MouseDown(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left && this.opened) {
                this.label_stop.ImageIndex = 3;
            }
        }

        private void label_stop_MouseEnter(object sender, EventArgs e) {
            if (this.opened) {
                this.label_stop.ImageIndex = 2;
            }
        }

        private void label_stop_MouseLeave(object sender, EventArgs e) {
            if (this.opened) {
                this.label_stop.ImageIndex = 1;
            }
        }

        /// <summary>
        /// Same release check as play. It calls Close and then clicks button_stop, in that order.
        /// </summary>
        private void label_stop_MouseUp(object sender, MouseEventArgs e) {
            Label label = (Label)sender;
            if (label.ImageIndex == 3 && e.Button == MouseButtons.Left && e.Location.X >= 0 && e.Location.Y >= 0 && e.Location.X <= label.Width && e.Location.Y <= label.Height && this.opened) {
                label.ImageIndex = 2;
                this.Close();
                this.button_stop.PerformClick();
            }
        }

        private void label_rewind_MouseDown(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left && this.opened) {
                this.label_rewind.ImageIndex = 3;
            }
        }

        private void label_rewind_MouseEnter(object sender, EventArgs e) {
            if (this.opened) {
                this.label_rewind.ImageIndex = 2;
            }
        }

        private void label_rewind_MouseLeave(object sender, EventArgs e) {
            if (this.opened) {
                this.label_rewind.ImageIndex = 1;
            }
        }

        private void label_rewind_MouseUp(object sender, MouseEventArgs e) {
            Label label = (Label)sender;
            if (label.ImageIndex == 3 && e.Button == MouseButtons.Left && e.Location.X >= 0 && e.Location.Y >= 0 && e.Location.X <= label.Width && e.Location.Y <= label.Height && this.opened) {
                label.ImageIndex = 2;
                this.button_rewind.PerformClick();
            }
        }

        private void label_forward_MouseDown(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left && this.opened) {
                this.label_forward.ImageIndex = 3;
            }
        }

        private void label_forward_MouseEnter(object sender, EventArgs e) {
            if (this.opened) {
                this.label_forward.ImageIndex = 2;
            }
        }

        private void label_forward_MouseLeave(object sender, EventArgs e) {
            if (this.opened) {
                this.label_forward.ImageIndex = 1;
            }
        }

        private void label_forward_MouseUp(object sender, MouseEventArgs e) {
            Label label = (Label)sender;
            if (label.ImageIndex == 3 && e.Button == MouseButtons.Left && e.Location.X >= 0 && e.Location.Y >= 0 && e.Location.X <= label.Width && e.Location.Y <= label.Height && this.opened) {
                label.ImageIndex = 2;
                this.button_forward.PerformClick();
            }
        }

        /// <summary>
        /// Mute ignores opened. The pressed image depends on the current state: DOWN when unmuted,
        /// MUTE_ON_DOWN when muted.
        /// </summary>
        private void label_mute_MouseDown(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left) {
                if (!this.isMute) {
                    this.label_mute.ImageIndex = (int)MuteButtonImageIndex.DOWN;
                    return;
                }
                this.label_mute.ImageIndex = (int)MuteButtonImageIndex.MUTE_ON_DOWN;
            }
        }

        private void label_mute_MouseEnter(object sender, EventArgs e) {
            if (!this.isMute) {
                this.label_mute.ImageIndex = (int)MuteButtonImageIndex.OVER;
                return;
            }
            this.label_mute.ImageIndex = (int)MuteButtonImageIndex.MUTE_ON_OVER;
        }

        private void label_mute_MouseLeave(object sender, EventArgs e) {
            if (!this.isMute) {
                this.label_mute.ImageIndex = (int)MuteButtonImageIndex.NORMAL;
                return;
            }
            this.label_mute.ImageIndex = (int)MuteButtonImageIndex.MUTE_ON_NORMAL;
        }

        /// <summary>
        /// Toggles mute on a release inside the label that followed a press on it. The image shown
        /// is the hover image of the state being switched to.
        /// </summary>
        private void label_mute_MouseUp(object sender, MouseEventArgs e) {
            Label label = (Label)sender;
            if ((label.ImageIndex == (int)MuteButtonImageIndex.DOWN || label.ImageIndex == (int)MuteButtonImageIndex.MUTE_ON_DOWN) && e.Button == MouseButtons.Left && e.Location.X >= 0 && e.Location.Y >= 0 && e.Location.X <= label.Width && e.Location.Y <= label.Height) {
                if (!this.isMute) {
                    label.ImageIndex = (int)MuteButtonImageIndex.MUTE_ON_OVER;
                }
                else {
                    label.ImageIndex = (int)MuteButtonImageIndex.OVER;
                }
                this.mute(!this.isMute);
            }
        }

        private void label_addToPlayList_MouseDown(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left && this.opened) {
                this.label_addToPlayList.ImageIndex = 3;
            }
        }

        private void label_addToPlayList_MouseEnter(object sender, EventArgs e) {
            if (this.opened) {
                this.label_addToPlayList.ImageIndex = 2;
            }
        }

        private void label_addToPlayList_MouseLeave(object sender, EventArgs e) {
            if (this.opened) {
                this.label_addToPlayList.ImageIndex = 1;
            }
        }

        private void label_addToPlayList_MouseUp(object sender, MouseEventArgs e) {
            Label label = (Label)sender;
            if (label.ImageIndex == 3 && e.Button == MouseButtons.Left && e.Location.X >= 0 && e.Location.Y >= 0 && e.Location.X <= label.Width && e.Location.Y <= label.Height && this.opened) {
                label.ImageIndex = 2;
                this.button_addToPlayList.PerformClick();
            }
        }

        private void label_tap_MouseEnter(object sender, EventArgs e) {
            if (this.opened) {
                this.label_tap.ImageIndex = 2;
            }
        }

        private void label_tap_MouseLeave(object sender, EventArgs e) {
            if (this.opened) {
                this.label_tap.ImageIndex = 1;
            }
        }

        /// <summary>
        /// Uses Cursor.Position rather than the event location. Inside the label and opened, it
        /// shows the hover image. Outside, it shows normal whatever opened is. Inside but not
        /// opened, it leaves the image alone.
        /// </summary>
        public void label_tap_MouseUp(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left) {
                Point point = this.label_tap.PointToClient(Cursor.Position);
                if (point.X >= 0 && point.Y >= 0 && point.X <= this.label_tap.Width && point.Y <= this.label_tap.Height) {
                    if (this.opened) {
                        this.label_tap.ImageIndex = 2;
                        return;
                    }
                }
                else {
                    this.label_tap.ImageIndex = 1;
                }
            }
        }

        private void label_lock_MouseDown(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left && this.opened) {
                this.label_lock.ImageIndex = 3;
            }
        }

        private void label_lock_MouseEnter(object sender, EventArgs e) {
            if (this.opened) {
                this.label_lock.ImageIndex = 2;
            }
        }

        private void label_lock_MouseLeave(object sender, EventArgs e) {
            if (this.opened) {
                this.label_lock.ImageIndex = 1;
            }
        }

        /// <summary>
        /// Shows the BPM text clamped to 60 to 599.9 but stores the unclamped value in tenths, so
        /// "010.0" displays 060.0 while Bpm becomes 100. The "999.9" mask keeps tenths at 9999 or
        /// below, which fits a short. The int digits then show the clamped Bpm / 10, and
        /// button_lock is clicked even when there is no content.
        /// </summary>
        private void label_lock_MouseUp(object sender, MouseEventArgs e) {
            Label label = (Label)sender;
            if (label.ImageIndex == 3 && e.Button == MouseButtons.Left && e.Location.X >= 0 && e.Location.Y >= 0 && e.Location.X <= label.Width && e.Location.Y <= label.Height && this.opened) {
                label.ImageIndex = 2;
                if (this.mrContent != null) {
                    this.setPanelBpm(this.optimizeBpm(this.maskedTextBox_bpm_value.Text, true));
                    this.mrContent.Bpm = (short)(int)(this.optimizeBpm(this.maskedTextBox_bpm_value.Text, false) * 10.0);
                    this.labelLockClicked++;
                    this.setLabelBpmValue(this.optimizeBpm(this.mrContent.Bpm / 10.0));
                }
                this.button_lock.PerformClick();
            }
        }

        private void timer_labelVolume_redraw_Tick(object sender, EventArgs e) {
            this.drawLabelVolume();
        }

        /// <summary>
        /// Mute has its own handler because it has seven images: disabled shows GRAY, and enabled
        /// shows NORMAL or MUTE_ON_NORMAL depending on isMute.
        /// </summary>
        private void label_mute_EnabledChanged(object sender, EventArgs e) {
            Label label = (Label)sender;
            if (!this.label_mute.Enabled) {
                this.label_mute.ImageIndex = (int)MuteButtonImageIndex.GRAY;
            }
            else {
                if (!this.isMute) {
                    this.label_mute.ImageIndex = (int)MuteButtonImageIndex.NORMAL;
                }
                else {
                    this.label_mute.ImageIndex = (int)MuteButtonImageIndex.MUTE_ON_NORMAL;
                }
            }
            label.Invalidate();
        }

        private void label_play_EnabledChanged(object sender, EventArgs e) {
            this.labelButtonEnabledChanged(sender, e);
        }

        private void label_stop_EnabledChanged(object sender, EventArgs e) {
            this.labelButtonEnabledChanged(sender, e);
        }

        private void label_rewind_EnabledChanged(object sender, EventArgs e) {
            this.labelButtonEnabledChanged(sender, e);
        }

        private void label_forward_EnabledChanged(object sender, EventArgs e) {
            this.labelButtonEnabledChanged(sender, e);
        }

        private void label_addToPlayList_EnabledChanged(object sender, EventArgs e) {
            this.labelButtonEnabledChanged(sender, e);
        }

        private void label_tap_EnabledChanged(object sender, EventArgs e) {
            this.labelButtonEnabledChanged(sender, e);
        }

        private void label_lock_EnabledChanged(object sender, EventArgs e) {
            this.labelButtonEnabledChanged(sender, e);
        }

        private void label_mute_Paint(object sender, PaintEventArgs e) {
            this.labelButtonPaint(sender, e);
        }

        private void label_stop_Paint(object sender, PaintEventArgs e) {
            this.labelButtonPaint(sender, e);
        }

        private void label_rewind_Paint(object sender, PaintEventArgs e) {
            this.labelButtonPaint(sender, e);
        }

        private void label_forward_Paint(object sender, PaintEventArgs e) {
            this.labelButtonPaint(sender, e);
        }

        private void label_play_Paint(object sender, PaintEventArgs e) {
            this.labelButtonPaint(sender, e);
        }

        private void label_addToPlayList_Paint(object sender, PaintEventArgs e) {
            this.labelButtonPaint(sender, e);
        }

        private void label_tap_Paint(object sender, PaintEventArgs e) {
            this.labelButtonPaint(sender, e);
        }

        private void label_lock_Paint(object sender, PaintEventArgs e) {
            this.labelButtonPaint(sender, e);
        }

        /// <summary>
        /// With disposing true, the finally block still calls base.Dispose(true) after
        /// releaseResources returns or throws. The finalizer path only calls base.Dispose(false).
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                try {
                    this.releaseResources();
                    return;
                }
                finally {
                    base.Dispose(true);
                }
            }
            base.Dispose(false);
        }
    }
}
