/*
 * Runs the foosball game's immediate-mode GUI and its flow between screens. Awake loads a skin and
 * textures from Resources at 100 or 200 percent scale, scales the layout rects to match and reads
 * settings from PlayerPrefs. OnGUI draws the main, settings/pause, game-over and popup panels,
 * then the HUD and a full-screen fader. Panels move by coroutines that animate shared fields:
 * matPos, guiOpacity, the bar positions, the fader and background opacity, and Time.timeScale.
 * Update watches device orientation and starts RotateScreenTo, which turns matrixAngle; OnGUI and
 * the cameras both read that angle. Popup buttons call back into this class by method name through
 * SendMessage.
 */
using System;
using UnityEngine;

[Serializable]
public class FoosballGUI : MonoBehaviour
{

	public string levelName = "Foosball";

	/// <summary>
	/// Assigned only by Main, which searches the scene for a FoosballGUI component.
	/// </summary>
	public static FoosballGUI instance;

	public bool isIPad;

	public bool GameCenter;

	/// <summary>
	/// Set by the popup just before a quit method is sent. While true, the game-over controls and
	/// the pause button are drawn disabled, and QuitToMainMenu3 does nothing. The quit methods
	/// clear it.
	/// </summary>
	private bool isQuitting;

	/// <summary>
	/// Set by the popup just before ResetGame is sent. Like isQuitting, it disables the game-over
	/// controls and the pause button while true.
	/// </summary>
	private bool isResetting;

	public bool serverRunning;

	public float currentTime;

	/// <summary>
	/// Sent as the gid query parameter of the news request.
	/// </summary>
	private int gameID;

	/// <summary>
	/// Compared in Awake with the "version" key in PlayerPrefs and also sent as the v parameter of
	/// the news request.
	/// </summary>
	public string version = "101";

	/// <summary>
	/// Stored under "LaunchCount" and sent as the l parameter of the news request.
	/// </summary>
	private int launchCount;

	public GameObject ballClone;

	/// <summary>
	/// Filled by a lookup on the "Player_L" tag after the table is spawned. The quit methods and
	/// OnApplicationQuit destroy every entry.
	/// </summary>
	public GameObject[] RodListL;

	public GameObject[] RodListR;

	public GUISkin mySkin;

	/// <summary>
	/// ScoredLeft and ScoredRight end the match when either score reaches this value.
	/// </summary>
	public int PlayTo = 10;

	/// <summary>
	/// Set when the start button is pressed. It decides whether AI_Player is initialized and
	/// whether it receives counter toggles.
	/// </summary>
	private bool singlePlayer;

	public GameObject AIControl;

	public bool testRetinaDisplay;

	/// <summary>
	/// Base folder under Resources for the scale-1 skin and textures. LoadResourcesAndScaleRects
	/// appends "FoosballGUI/" plus an image name to it.
	/// </summary>
	private string resourcePath100Percent = "GUI/100percent/";

	private string resourcePath200Percent = "GUI/200percent/";

	public bool allowOrientationLandscapeLeft = true;

	public bool allowOrientationLandscapeRight = true;

	public bool allowOrientationPortrait = true;

	public bool allowOrientationPortraitUpsideDown = true;

	public bool autoRotateKeyboard;

	public bool rotateCamerasWithMatrixAngle = true;

	public bool moveCameras = true;

	/// <summary>
	/// Target z position for the special cameras when the device is in LandscapeLeft. Awake narrows
	/// this value and camRight on 1024-pixel-wide screens.
	/// </summary>
	public float camLeft = -0.25f;

	public float camRight = 0.25f;

	public bool alignCoordinateSystemToScreenOrientation;

	/// <summary>
	/// Cameras whose z rotation Update sets to matrixAngle. If none are assigned, SetupCameras
	/// substitutes Camera.main.
	/// </summary>
	public Camera[] cams;

	public Camera[] specialCams;

	public bool adjustCameraFOV = true;

	/// <summary>
	/// Base field-of-view values, one per entry in cams. They are captured once at setup and used
	/// as targets when rotating.
	/// </summary>
	private float[] camFOV;

	private float[] specialCamFOV;

	public Ball_Sound[] AudioList1;

	public CollisionEffects[] AudioList2;

	/// <summary>
	/// Degrees between each device orientation and the current screen orientation.
	/// SetupDeviceOrientationAngles rewrites all four so that the current screen orientation reads
	/// 0.
	/// </summary>
	private float LandscapeLeftAngleOffset;

	private float PortraitUpsideDownAngleOffset = 270;

	private float LandscapeRightAngleOffset = 180;

	private float PortraitAngleOffset = 90;

	/// <summary>
	/// The orientation the GUI is currently drawn for. Update starts a rotation whenever
	/// Input.deviceOrientation differs from it.
	/// </summary>
	public DeviceOrientation currentDeviceOrientation;

	public Texture2D faderImg;

	public Color faderColor = Color.black;

	/// <summary>
	/// Starts at 1, so the first frames are fully covered by the fader until Start fades it out.
	/// </summary>
	public float currentFaderOpacity = 1;

	public Texture2D backgroundImg;

	public Color backgroundColor = new Color(0.15f, 0.15f, 0.15f);

	public float backgroundSizeFactor = 0.18f;

	public float backgroundMaxOpacity = 1;

	/// <summary>
	/// Opacity of the menu backdrop. The in-game HUD uses 1 minus this value as its alpha and is
	/// skipped entirely once it reaches 1.
	/// </summary>
	public float currentBGOpacity;

	/// <summary>
	/// When false, the FreezeTime coroutine returns at once and Time.timeScale is left alone.
	/// </summary>
	public bool freezeTime = true;

	public float freezeTimeTransitionDuration = 1;

	/// <summary>
	/// Makes FreezeTime calls run one at a time: a later call waits until the earlier one has set
	/// timeScale.
	/// </summary>
	private bool freezeTimeBusy;

	/// <summary>
	/// Set by shortPause 3.5 real-time seconds after the game-over panel first draws. Only then
	/// does Fire1 open the Play popup.
	/// </summary>
	public bool goFlag;

	private Texture2D mainMenuTitleImg;

	public string mainMenuTitleImgName = "Title_Main";

	public string newsURL = string.Empty;

	public string newsText = "Welcome!";

	public string newsTextIfOffline = "News disabled! If enabled, news are downloaded once per session.\nA unique ID is used to allow for personalized messages.";

	/// <summary>
	/// Link taken from the second '|' part of the news reply. A non-empty value makes the news
	/// button open the Open popup, whose Yes calls OpenLink.
	/// </summary>
	private string newsTextTargetURL = string.Empty;

	public string playerPrefsOnlineToggleName = "Toggle1";

	private Texture2D gameSelectTitleImg;

	public string gameSelectTitleImgName = "Title_Select";

	/// <summary>
	/// With 0 the player controls the "Player_L" rods and the AI the "Player_R" rods. Any other
	/// value swaps the two sides.
	/// </summary>
	public int handedness;

	/// <summary>
	/// Index 0 to 3 into the four toolbar images. The start button stores it plus one under
	/// "Difficulty".
	/// </summary>
	public int difficulty = 1;

	private Texture2D settingsTitleImg;

	public string settingsTitleImgName = "Title_Settings";

	/// <summary>
	/// Lower and upper bounds of the move and spin sliders in the settings panel.
	/// </summary>
	public float startMoveSpeed = 0.1f;

	public float stopMoveSpeed = 1;

	public float startSpinSpeed = 0.1f;

	public float stopSpinSpeed = 1;

	public float moveSpeed = 0.5f;

	public float spinSpeed = 0.5f;

	/// <summary>
	/// Last values written to PlayerPrefs. SaveSettings writes a setting only when the live value
	/// differs from its saved copy.
	/// </summary>
	private float savedMoveSpeed;

	private float savedSpinSpeed;

	public float soundLevel = 0.8f;

	private float savedSoundLevel;

	public string settingsToggle1Label = "News";

	public bool toggle1;

	public string toggle1TargetFunctionName = "DownloadNews";

	public GameObject toggle1Target;

	private bool savedToggle1;

	/// <summary>
	/// Float form of toggle1, fed to the on/off switch. Values above 0.5 count as on.
	/// </summary>
	private float toggle1Val;

	public string settingsToggle2Label = "Online";

	public bool toggle2 = true;

	public string toggle2TargetFunctionName = "EnableCounter";

	public GameObject toggle2Target;

	private bool savedToggle2;

	private float toggle2Val;

	/// <summary>
	/// While the settings panel is visible, SaveSettings runs at most once per this many real-time
	/// seconds.
	/// </summary>
	private float checkSettingsAtThisInterval = 0.3f;

	private float lastTimeSettingsWereChecked;

	private Texture2D spinLabelImg;

	private string spinLabelName = "label_spin";

	private Texture2D moveLabelImg;

	private string moveLabelName = "label_move";

	private Texture2D soundLabelImg;

	private string soundLabelName = "label_sound";

	private Texture2D leftLabelImg;

	private string leftLabelName = "label_left";

	private Texture2D rightLabelImg;

	private string rightLabelName = "label_right";

	private Texture2D musicTitleImg;

	private string musicTitleImgName = "Title_Music";

	private float savedMusicLevel;

	private Texture2D musicLabelImg;

	private string musicLabelImgName = "label_volume";

	/// <summary>
	/// One texture per score value, indexed directly by scoreLeft and scoreRight. The name list
	/// covers zero to ten.
	/// </summary>
	private Texture2D[] ScoreImg;

	private string[] scoreImgName = new string[] { "label_zero", "label_one", "label_two", "label_three", "label_four", "label_five", "label_six", "label_seven", "label_eight", "label_nine", "label_ten" };

	/// <summary>
	/// True for 1.5 real-time seconds after a left goal that does not end the match; OnGUI draws
	/// the away-scored banner meanwhile.
	/// </summary>
	public bool ShowScoreLeft;

	public bool ShowScoreRight;

	public bool ShowLost;

	public int scoreLeft;

	public int scoreRight;

	private Texture2D ScoreLeftImg;

	private Texture2D ScoreRightImg;

	public bool skipLevelSelection;

	public bool loadLevelsAdditively = true;

	/// <summary>
	/// Root of the level loaded additively. LoadLevelInBackground destroys it before looking up the
	/// next root by the "Level" tag.
	/// </summary>
	public GameObject currentlyLoadedLevelRoot;

	private Texture2D[] toolbarImg;

	/// <summary>
	/// Four images for the difficulty toolbar, one per difficulty index.
	/// </summary>
	private string[] toolbarImgName = new string[] { "label_easy", "label_medium", "label_hard", "label_pro" };

	public bool showInGamePauseButton = true;

	private Texture2D pauseButtonImg;

	private string pauseButtonImgName = "button_pause_normal";

	/// <summary>
	/// Screen size the pause, time and score rects were last scaled for. CalculatePauseRect scales
	/// them by the ratio of the new size to this one, then stores the new size.
	/// </summary>
	private float pauseRectHeight = 320;

	private float pauseRectWidth = 480;

	private Texture2D pauseTitleImg;

	private string pauseTitleImgName = "Title_Paused";

	private float levelTime;

	private float levelStartTime;

	private string timeText = "00:00";

	private Texture2D ServerImg;

	private string ServerImgName = "Server_Background";

	private Texture2D serverLabelImg;

	private string serverLabelImgName = "label_waiting";

	private Texture2D serverLabelImg2;

	private string serverLabelImg2Name = "label_connected";

	private Texture2D serverButtonImg;

	private string serverButtonImgName = "button_start_grayed";

	private Texture2D ClientImg;

	private string ClientImgName = "Client_Background";

	private Texture2D ServerTitleImg;

	private string ServerTitleImgName = "Popup_Server";

	private Texture2D clientLabelImg;

	private string clientLabelImgName = "label_games";

	private Texture2D clientLabelImg2;

	private string clientLabelImgName2 = "label_searching";

	private Texture2D ClientTitleImg;

	private string ClientTitleImgName = "Popup_Client";

	private Texture2D popupQuitTitleImg;

	private string popupQuitTitleImgName = "Popup_Quit";

	private Texture2D popupPlayTitleImg;

	private string popupPlayTitleImgName = "Popup_Play";

	private Texture2D popupOpenTitleImg;

	private string popupOpenTitleImgName = "Popup_Open";

	private Texture2D HomeScoredImg;

	private string HomeScoredImgName = "Goal_Home";

	private Texture2D AwayScoredImg;

	private string AwayScoredImgName = "Goal_Away";

	private Texture2D WinHomeTitleImg;

	private string WinHomeTitleImgName = "Home_Win";

	private Texture2D WinAwayTitleImg;

	private string WinAwayTitleImgName = "Away_Win";

	private Texture2D ConnLostImg;

	private string ConnLostImgName = "Lost_Title";

	private Transform[] go;

	/// <summary>
	/// Rotation in degrees applied to the menu matrix, the HUD matrix and the cameras.
	/// RotateScreenTo animates it, and it can move outside 0 to 360.
	/// </summary>
	public float matrixAngle;

	/// <summary>
	/// Copy of matrixAngle wrapped into 0 to 360 by Update, used for the camera z rotation and the
	/// landscape test.
	/// </summary>
	private float matrixAngleClamped;

	/// <summary>
	/// Extra rotation added only to the menu base matrix, not to the HUD.
	/// </summary>
	public float offsetAngle;

	/// <summary>
	/// Offset of the menu origin from the screen centre, as a fraction of screen width and height.
	/// </summary>
	public Vector3 globalPos;

	public Vector3 globalScale = Vector3.one;

	/// <summary>
	/// 1 or 2 as chosen in Awake. Menu rects are stored already multiplied by it, and bar positions
	/// are multiplied by it when drawn.
	/// </summary>
	public float scaleFactor = 1;

	/// <summary>
	/// Scale the rects were last scaled to. Update reloads resources whenever scaleFactor differs
	/// from it.
	/// </summary>
	private float prevScaleFactor = 1;

	/// <summary>
	/// Base matrix of the current OnGUI pass; each panel's matrix is multiplied onto it.
	/// </summary>
	public Matrix4x4 guiMatrix = Matrix4x4.identity;

	/// <summary>
	/// Per-panel arrays indexed by menu ID. OnGUI draws ID 0 (main), 2 (game over) and 3
	/// (settings/pause); IDs 1, 4 and 5 are only animated.
	/// </summary>
	public Vector3[] matAngle = new Vector3[6];

	private Vector3 matpos;

	private Quaternion quat = Quaternion.identity;

	/// <summary>
	/// Panel offsets in screen-size units from the centre. At x 1.5 or -1.5 a panel lies outside
	/// the rect (-1,-1,2,2) and OnGUI skips it.
	/// </summary>
	public Vector3[] matPos = new Vector3[] { new Vector3(-1.5f, 0, 0), new Vector3(1.5f, 0, 0), new Vector3(1.5f, 0, 0), new Vector3(1.5f, 0, 0), new Vector3(1.5f, 0, 0), new Vector3(1.5f, 0, 0) };

	public Vector3[] matScale = new Vector3[] { Vector3.one, Vector3.one, Vector3.one, Vector3.one, Vector3.one, Vector3.one };

	/// <summary>
	/// Only the main menu panel starts visible.
	/// </summary>
	public float[] guiOpacity = new float[] { 1.0f, 0f, 0f, 0f, 0f, 0f };

	/// <summary>
	/// Recomputed each Update. It picks the on/off switches over plain toggles in the settings
	/// panel.
	/// </summary>
	private bool orientationIsLandscape = true;

	/// <summary>
	/// Width and height in the GUI's rotated frame. They are swapped against Screen when the device
	/// orientation and the screen orientation differ.
	/// </summary>
	public int screenWidth;

	public int screenHeight;

	/// <summary>
	/// Edges of the two boxes that form the menu bars, in 100-percent units. OnGUI multiplies them
	/// by scaleFactor.
	/// </summary>
	private float topBarPos;

	private float bottomBarPos;

	private int savedScreenWidth;

	private int savedScreenHeight;

	private float aspectRatio;

	private bool mainMenuOn;

	private bool pauseMenuOn;

	private bool gameover;

	private bool winleft;

	private bool winright;

	/// <summary>
	/// Set while AnimateBars runs; a later call waits until it clears, so bar animations queue
	/// instead of overlapping.
	/// </summary>
	private bool barsBusy;

	private bool menuBusy;

	private bool rotationBusy;

	/// <summary>
	/// Set for one real-time second by ShowPauseMenu, which blocks repeated pause presses.
	/// </summary>
	private bool pauseButtonBusy;

	/// <summary>
	/// While any popup flag is true, controls drawn behind it are disabled.
	/// </summary>
	private bool showPopupWindow;

	private bool showServerPopupWindow;

	private bool showClientPopupWindow;

	/// <summary>
	/// popupString picks the popup title: "Quit", "Play" or "Open". popupMessageYes and
	/// popupMessageNo name the methods sent through SendMessage when the matching button is
	/// pressed.
	/// </summary>
	private string popupString = string.Empty;

	private string popupMessageNo = string.Empty;

	private string popupMessageYes = string.Empty;

	/// <summary>
	/// Menu rects in 100-percent pixels relative to the screen centre. LoadResourcesAndScaleRects
	/// rescales them in place whenever the scale factor changes.
	/// </summary>
	private Rect mainMenuTitleRect = new Rect(-228, -160, 490, 95);

	private Rect mainMenuB1Rect = new Rect(-151, -70, 256, 50);

	private Rect mainMenuB2Rect = new Rect(-113, -19.5f, 256, 50);

	private Rect mainMenuB3Rect = new Rect(-151, 33, 256, 50);

	private Rect difficultyRadioRect = new Rect(-232, 39.4f, 512, 32);

	private Rect mainMenuNewsRect = new Rect(-230, 78, 460, 47);

	private Rect backButtonRect = new Rect(-236, 68, 128, 50);

	private Rect quitButtonRect = new Rect(-236, 68, 128, 50);

	private Rect resumeButtonRect = new Rect(93, 68, 128, 50);

	private Rect settingsTitleRect = new Rect(-245, -181, 490, 95);

	private Rect settingsSlider1Rect = new Rect(-95, -99, 325, 32);

	private Rect settingsSlider2Rect = new Rect(-95, -61, 325, 32);

	private Rect settingsSlider3Rect = new Rect(-95, -24, 325, 32);

	private Rect Toggle1TitleRect = new Rect(-235, 16, 128, 39);

	private Rect Toggle2TitleRect = new Rect(0, 16, 128, 39);

	private Rect settingsToggle1Rect = new Rect(-235, 15, 215, 41);

	private Rect settingsToggle2Rect = new Rect(15, 15, 215, 41);

	private Rect spinLabelRect = new Rect(-230, -108, 115, 32);

	private Rect moveLabelRect = new Rect(-233, -72, 128, 32);

	private Rect soundLabelRect = new Rect(-233, -33, 128, 32);

	private Rect popupRect = new Rect(-160, -73, 320, 156);

	private Rect popupTitle = new Rect(-140, -63, 288, 64);

	private Rect popupNoRect = new Rect(-140, 13, 120, 52);

	private Rect popupYesRect = new Rect(10, 13, 120, 52);

	/// <summary>
	/// HUD rects in pixels for a 480x320 screen. CalculatePauseRect scales them by the screen-size
	/// ratio rather than by scaleFactor.
	/// </summary>
	public Rect pauseButtonRect = new Rect(-255, -190, 512, 64);

	public Rect timeRect = new Rect(-31, -159, 65, 25);

	public Rect scoreLeftRect = new Rect(99, -160, 25, 25);

	public Rect scoreRightRect = new Rect(-122, -160, 25, 25);

	/// <summary>
	/// Large variants of the HUD rects, used when isIPad is true.
	/// </summary>
	public Rect pauseButtonRectLarge = new Rect(-255, -190, 512, 64);

	public Rect timeRectLarge = new Rect(-31, -159, 65, 25);

	public Rect scoreLeftRectLarge = new Rect(99, -155, 30, 30);

	public Rect scoreRightRectLarge = new Rect(-122, -155, 30, 30);

	private Rect HomeScoredRect = new Rect(-200, -64, 400, 128);

	private Rect AwayScoredRect = new Rect(-200, -64, 400, 128);

	private Rect WinHomeTitleRect = new Rect(-175, -100, 364, 262);

	private Rect WinAwayTitleRect = new Rect(-182, -100, 364, 262);

	/// <summary>
	/// True when render textures are supported. LoadLevelInBackground then loads levels
	/// asynchronously.
	/// </summary>
	private bool isUnityPro;

	private string gameName = "GarbeTecFoosball";

	private string serverPortString = string.Empty;

	private int serverPort = 25002;

	private float timeoutHostList;

	private float lastHostListRequest = -1000;

	private float hostListRefreshTimeout = 10;

	private ConnectionTesterStatus natCapable = ConnectionTesterStatus.Undetermined;

	private bool filterNATHosts = true;

	private bool probingPublicIP;

	private bool doneTesting;

	private float timer;

	private bool hideTest;

	private String testMessage = "Undetermined NAT capabilities";

	private int lastLevelPrefix;

	/// <summary>
	/// Spawn point for the ball instance created when a match starts.
	/// </summary>
	public Transform Spawn;

	/// <summary>
	/// table_full is spawned on 1024-pixel-wide screens, table_95 on others; both use table_full's
	/// position and rotation.
	/// </summary>
	public Transform table_full;

	public Transform table_95;

	public Transform Ball;

	/// <summary>
	/// Rod prefabs spawned at their own transforms. The _L variants replace them on 1024-pixel-wide
	/// screens.
	/// </summary>
	public Transform L1;

	public Transform L2;

	public Transform L3;

	public Transform L4;

	public Transform R1;

	public Transform R2;

	public Transform R3;

	public Transform R4;

	public Transform L1_L;

	public Transform L2_L;

	public Transform L3_L;

	public Transform L4_L;

	public Transform R1_L;

	public Transform R2_L;

	public Transform R3_L;

	public Transform R4_L;

	/// <summary>
	/// Multiplies a rect by the current scaleFactor.
	/// </summary>
	public virtual Rect ScaleRect(Rect myRect)
	{
		return ScaleRect(myRect, scaleFactor);
	}

	/// <summary>
	/// Rect is a struct, so the caller's value is not changed. Example: (-228,-160,490,95) at
	/// factor 2 gives (-456,-320,980,190).
	/// </summary>
	public virtual Rect ScaleRect(Rect myRect, float factor)
	{
		myRect.x = myRect.x * factor;
		myRect.y = myRect.y * factor;
		myRect.width = myRect.width * factor;
		myRect.height = myRect.height * factor;
		return myRect;
	}

	/// <summary>
	/// Anchors a scaled rect to the top-left corner of the centre-origin GUI space. Example:
	/// screenWidth 960, x 10, scaleFactor 2 gives x = -480 + 20 = -460.
	/// </summary>
	public virtual Rect ScaleRectTopLeft(Rect myRect)
	{
		myRect.x = -screenWidth * 0.5f + myRect.x * scaleFactor;
		myRect.y = -screenHeight * 0.5f + myRect.y * scaleFactor;
		myRect.width = myRect.width * scaleFactor;
		myRect.height = myRect.height * scaleFactor;
		return myRect;
	}

	/// <summary>
	/// Same as ScaleRectTopLeft but anchored at the right edge, so x is measured from
	/// +screenWidth/2.
	/// </summary>
	public virtual Rect ScaleRectTopRight(Rect myRect)
	{
		myRect.x = screenWidth * 0.5f + myRect.x * scaleFactor;
		myRect.y = -screenHeight * 0.5f + myRect.y * scaleFactor;
		myRect.width = myRect.width * scaleFactor;
		myRect.height = myRect.height * scaleFactor;
		return myRect;
	}

	/// <summary>
	/// Anchors to the bottom-left corner; y is measured from +screenHeight/2.
	/// </summary>
	public virtual Rect ScaleRectBottomLeft(Rect myRect)
	{
		myRect.x = -screenWidth * 0.5f + myRect.x * scaleFactor;
		myRect.y = screenHeight * 0.5f + myRect.y * scaleFactor;
		myRect.width = myRect.width * scaleFactor;
		myRect.height = myRect.height * scaleFactor;
		return myRect;
	}

	/// <summary>
	/// Anchors to the bottom-right corner, measuring both x and y from positive half-sizes.
	/// </summary>
	public virtual Rect ScaleRectBottomRight(Rect myRect)
	{
		myRect.x = screenWidth * 0.5f + myRect.x * scaleFactor;
		myRect.y = screenHeight * 0.5f + myRect.y * scaleFactor;
		myRect.width = myRect.width * scaleFactor;
		myRect.height = myRect.height * scaleFactor;
		return myRect;
	}

	/// <summary>
	/// Same corner offsets as the ScaleRect variants but without scaling, for rects already in
	/// pixels. The next three methods do the same for the other corners.
	/// </summary>
	public virtual Rect PositionRectTopLeft(Rect myRect)
	{
		myRect.x = -screenWidth * 0.5f + myRect.x;
		myRect.y = -screenHeight * 0.5f + myRect.y;
		return myRect;
	}

	public virtual Rect PositionRectTopRight(Rect myRect)
	{
		myRect.x = screenWidth * 0.5f + myRect.x;
		myRect.y = -screenHeight * 0.5f + myRect.y;
		return myRect;
	}

	public virtual Rect PositionRectBottomLeft(Rect myRect)
	{
		myRect.x = -screenWidth * 0.5f + myRect.x;
		myRect.y = screenHeight * 0.5f + myRect.y;
		return myRect;
	}

	public virtual Rect PositionRectBottomRight(Rect myRect)
	{
		myRect.x = screenWidth * 0.5f + myRect.x;
		myRect.y = screenHeight * 0.5f + myRect.y;
		return myRect;
	}

	public virtual void OnFailedToConnectToMasterServer(NetworkConnectionError info)
	{
		Debug.Log(info);
	}

	public virtual void OnFailedToConnect(NetworkConnectionError info)
	{
		Debug.Log(info);
	}

	/// <summary>
	/// Prepares everything OnGUI and Start need, in order: editor-only checks, fallback textures,
	/// orientation angles, screen size, cameras, keyboard rotation, settings, resource scale,
	/// version handling and launch counting.
	/// </summary>
	public virtual void Awake()
	{
		print("Awake");
		// These checks run only in the editor; on a device none of the warnings appear and
		// adjustCameraFOV is never switched off here.
		if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
		{
			if (alignCoordinateSystemToScreenOrientation)
			{
				Debug.LogWarning("alignCoordinateSystemToScreenOrientation will work on the device, but might look like it's stuck in rotation in the Editor! (UnityRemote sends new Orientation, but the Editor can't actually set it and so it tries to rotate again and again and again...)", gameObject);
			}
			if (alignCoordinateSystemToScreenOrientation && !rotateCamerasWithMatrixAngle)
			{
				Debug.LogWarning("You might want to enable rotateCamerasWithMatrixAngle since you have alignCoordinateSystemToScreenOrientation enabled!", gameObject);
			}
			if (showInGamePauseButton && string.IsNullOrEmpty(pauseButtonImgName))
			{
				Debug.LogWarning("You're trying to show the ingame pause button, but haven't assigned an image for it! (pauseButtonImg)", gameObject);
			}
			if (!string.IsNullOrEmpty(pauseButtonImgName) && !showInGamePauseButton)
			{
				Debug.LogWarning("You have an image for the pause Button, but you're not using it! = waste of memory. You might want to either enable showInGamePauseButton, or remove the image from pauseButtonImg...", gameObject);
			}
			// Switches off FOV adjustment when only both landscape or only both portrait
			// orientations are allowed, since the aspect can then never change.
			if (adjustCameraFOV && (allowOrientationLandscapeLeft && allowOrientationLandscapeRight && !allowOrientationPortrait && !allowOrientationPortraitUpsideDown || !allowOrientationLandscapeLeft && !allowOrientationLandscapeRight && allowOrientationPortrait && allowOrientationPortraitUpsideDown))
			{
				adjustCameraFOV = false;
				Debug.LogWarning("adjustCameraFOV was disabled because you only allow portrait or landscape orientations!", gameObject);
			}
		}
		if (SystemInfo.supportsRenderTextures)
		{
			isUnityPro = true;
		}
		else
		{
			isUnityPro = false;
		}
		// Without an assigned image, builds a 1x1 texture of faderColor; OnGUI stretches it over
		// the whole screen.
		if (!faderImg)
		{
			faderImg = new Texture2D(1, 1);
			var pixels = faderImg.GetPixels();
			for (var x = 0; x < pixels.Length; x++)
			{
				pixels[x] = faderColor;
			}
			faderImg.SetPixels(pixels);
			faderImg.Apply();
		}
		if (!backgroundImg)
		{
			backgroundImg = new Texture2D(1, 1);
			var pixels = backgroundImg.GetPixels();
			for (var x = 0; x < pixels.Length; x++)
			{
				pixels[x] = backgroundColor;
			}
			backgroundImg.SetPixels(pixels);
			backgroundImg.Apply();
		}
		// SetupDeviceOrientationAngles must run first, because it sets currentDeviceOrientation,
		// which DetermineScreenDimensions passes to the screen-size coroutine.
		SetupDeviceOrientationAngles();
		DetermineScreenDimensions();
		SetupCameras();
		// The on-screen keyboard may rotate only to the allowed orientations, and to none when
		// autoRotateKeyboard is off.
		if (autoRotateKeyboard)
		{
			if (allowOrientationPortrait)
			{
				iPhoneKeyboard.autorotateToPortrait = true;
			}
			else
			{
				iPhoneKeyboard.autorotateToPortrait = false;
			}
			if (allowOrientationPortraitUpsideDown)
			{
				iPhoneKeyboard.autorotateToPortraitUpsideDown = true;
			}
			else
			{
				iPhoneKeyboard.autorotateToPortraitUpsideDown = false;
			}
			if (allowOrientationLandscapeLeft)
			{
				iPhoneKeyboard.autorotateToLandscapeLeft = true;
			}
			else
			{
				iPhoneKeyboard.autorotateToLandscapeLeft = false;
			}
			if (allowOrientationLandscapeRight)
			{
				iPhoneKeyboard.autorotateToLandscapeRight = true;
			}
			else
			{
				iPhoneKeyboard.autorotateToLandscapeRight = false;
			}
		}
		else
		{
			iPhoneKeyboard.autorotateToPortrait = false;
			iPhoneKeyboard.autorotateToPortraitUpsideDown = false;
			iPhoneKeyboard.autorotateToLandscapeLeft = false;
			iPhoneKeyboard.autorotateToLandscapeRight = false;
		}
		// The presence of "MusicLevel" decides between seeding PlayerPrefs from the inspector
		// defaults and loading stored values. Toggles are stored by key presence: a key set to 1
		// means on.
		if (!PlayerPrefs.HasKey("MusicLevel"))
		{
			// In this branch the saved copies keep their defaults of 0, so the next SaveSettings
			// call writes any setting whose live value is non-zero.
			PlayerPrefs.SetFloat("Difficulty", difficulty);
			PlayerPrefs.SetFloat("MoveSpeed", moveSpeed);
			PlayerPrefs.SetFloat("SpinSpeed", spinSpeed);
			PlayerPrefs.SetFloat("SoundLevel", soundLevel);
			if (toggle1)
			{
				PlayerPrefs.SetInt("Toggle1", 1);
				toggle1Val = 1;
			}
			else
			{
				toggle1Val = 0;
			}
			if (toggle2)
			{
				PlayerPrefs.SetInt("Toggle2", 1);
				toggle2Val = 1;
			}
			else
			{
				toggle2Val = 0;
			}
		}
		else
		{
			// The chained assignment keeps the saved copies equal to the loaded values, so
			// SaveSettings writes nothing until the player changes a setting.
			moveSpeed = savedMoveSpeed = PlayerPrefs.GetFloat("MoveSpeed");
			spinSpeed = savedSpinSpeed = PlayerPrefs.GetFloat("SpinSpeed");
			soundLevel = savedSoundLevel = PlayerPrefs.GetFloat("SoundLevel");

			if (PlayerPrefs.HasKey("Toggle1"))
			{
				toggle1 = true;
				toggle1Val = 1;
				savedToggle1 = true;
			}
			else
			{
				toggle1 = false;
				toggle1Val = 0;
				savedToggle1 = false;
			}
			if (PlayerPrefs.HasKey("Toggle2"))
			{
				toggle2 = true;
				toggle2Val = 1;
				savedToggle2 = true;
			}
			else
			{
				toggle2 = false;
				toggle2Val = 0;
				savedToggle2 = false;
			}

		}
		// An unassigned target falls back to this GameObject, so SaveSettings can reach this
		// component's methods by name, such as EnableCounter.
		if (!toggle1Target)
		{
			toggle1Target = gameObject;
		}
		if (!toggle2Target)
		{
			toggle2Target = gameObject;
		}
		bool retinasize = false;
		// Any listed condition selects the 200-percent resources. The widths are compared exactly,
		// apart from the "greater than 1000" test.
		if (iPhoneSettings.generation == iPhoneGeneration.iPhone4 || Screen.width == 960 || Screen.width == 1024 || Screen.width > 1000 || Screen.width == 640 || Screen.width == 768)
		{
			retinasize = true;
		}
		if (retinasize || testRetinaDisplay)
		{
			// prevScaleFactor starts at 1, so the correction factor here is 2 and every menu rect
			// doubles.
			LoadResourcesAndScaleRects(resourcePath200Percent, 2);
		}
		else
		{
			LoadResourcesAndScaleRects(resourcePath100Percent, 1);
		}
		// On 1024-pixel-wide screens the main camera gets a fixed orthographic size, the
		// special-camera targets move closer together, and isIPad selects the large HUD rects.
		if (Screen.width == 1024)
		{
			Camera.main.orthographicSize = 1.9f;
			camLeft = -0.12f;
			camRight = 0.12f;
			isIPad = true;
		}
		// A missing stored version counts as "000". Any mismatch stores the current version, but
		// only "110" resets both speeds to 0.6.
		string prefs_version = "000";
		if (PlayerPrefs.HasKey("version"))
		{
			prefs_version = PlayerPrefs.GetString("version");
		}
		if (prefs_version != version)
		{
			PlayerPrefs.SetString("version", version);
			if (version == "110")
			{
				print("Deleting Prefs: MoveSpeed, SpinSpeed");
				PlayerPrefs.DeleteKey("MoveSpeed");
				PlayerPrefs.DeleteKey("SpinSpeed");
				PlayerPrefs.SetFloat("MoveSpeed", 0.6f);
				PlayerPrefs.SetFloat("SpinSpeed", 0.6f);
			}
		}

		launchCount = PlayerPrefs.GetInt("LaunchCount");
		// Counts a launch only when Awake runs within 15 real-time seconds of startup.
		if (Time.realtimeSinceStartup < 15)
		{
			launchCount = launchCount + 1;
			PlayerPrefs.SetInt("LaunchCount", launchCount);
		}
	}

	/// <summary>
	/// Starts the news download and the menu slide-in, then after half a real-time second fades the
	/// fader from opaque to clear over one second.
	/// </summary>
	public virtual System.Collections.IEnumerator Start()
	{
		print("Start");
		DownloadNews();
		ShowMenu();
		yield return StartCoroutine(Wait.WaitForSecRealtime(0.5f));
		StartCoroutine_Auto(FadeOut());
	}

	/// <summary>
	/// Scale factors up to 1.5 inclusive map to the 100-percent folder.
	/// </summary>
	public virtual string GetCurrentResourcePath()
	{
		if (scaleFactor <= 1.5f)
		{
			return resourcePath100Percent;
		}
		else
		{
			return resourcePath200Percent;
		}
	}

	/// <summary>
	/// Public so a loaded level can register its own cameras. When the screen starts in portrait,
	/// the stored FOV is scaled by 1.25 (60 becomes 75); RotateScreenTo scales it by 0.8 for
	/// portrait, giving 60 again.
	/// </summary>
	public virtual void SetupCameras(Camera[] camArr)
	{
		cams = camArr;
		camFOV = new float[cams.Length];
		for (var cam = 0; cam < cams.Length; cam++)
		{
			camFOV[cam] = cams[cam].fieldOfView;
			if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
			{
				camFOV[cam] = camFOV[cam] * 1.25f;
			}
		}
		print("New Cameras set up for this scene!");
	}

	/// <summary>
	/// Falls back to Camera.main when no cameras are assigned, so cams always has at least one
	/// entry afterwards.
	/// </summary>
	public virtual void SetupCameras()
	{
		Camera[] camArr = cams;
		if (cams.Length < 1)
		{
			camArr = new Camera[1];
			camArr[0] = Camera.main;
		}
		SetupCameras(camArr);
	}

	/// <summary>
	/// Registers the cameras that Update moves toward camLeft or camRight. Their FOVs are captured
	/// the same way as in SetupCameras.
	/// </summary>
	public virtual void SetupMoveCameras(Camera[] camArr)
	{
		specialCams = camArr;
		specialCamFOV = new float[specialCams.Length];
		for (var cam = 0; cam < specialCams.Length; cam++)
		{
			specialCamFOV[cam] = specialCams[cam].fieldOfView;
			if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
			{
				specialCamFOV[cam] = specialCamFOV[cam] * 1.25f;
			}
		}
		print("New Special Cameras set up for this scene!");
	}

	public virtual void SetupAudioSources(Ball_Sound[] audioList)
	{
		AudioList1 = audioList;
	}

	public virtual void SetupCollisionAudio(CollisionEffects[] collisionAudio)
	{
		AudioList2 = collisionAudio;
	}

	/// <summary>
	/// Pushes soundLevel into every registered ball-sound and collision-effect component. Both
	/// arrays must be set first through the two setup methods.
	/// </summary>
	public virtual void updateAudioList()
	{
		for (var x = 0; x < AudioList1.Length; x++)
		{
			AudioList1[x].SetBaseVolume(soundLevel);
		}
		for (var x = 0; x < AudioList2.Length; x++)
		{
			AudioList2[x].SetBaseVolume(soundLevel);
		}
	}

	/// <summary>
	/// Loads the skin and every texture from basePath, then rescales the rects by the ratio of the
	/// new scale to the old. Example: going from 1 to 2 doubles every rect, and going back
	/// multiplies by 0.5, so the rects never compound. The skin is looked up by the current skin's
	/// name, so mySkin must be assigned before the first call.
	/// </summary>
	public virtual void LoadResourcesAndScaleRects(string basePath, float newScaleFactor)
	{
		var scaleFactorCorrectionFactor = newScaleFactor / prevScaleFactor;
		print("Scale GUI by factor " + scaleFactorCorrectionFactor);
		scaleFactor = newScaleFactor;
		prevScaleFactor = newScaleFactor;
		print("Looking for GUISkin " + basePath + mySkin.name);
		mySkin = (GUISkin)Resources.Load(basePath + mySkin.name, typeof(GUISkin));
		mainMenuTitleImg = (Texture2D)Resources.Load(basePath + "FoosballGUI/" + mainMenuTitleImgName, typeof(Texture2D));
		gameSelectTitleImg = (Texture2D)Resources.Load(basePath + "FoosballGUI/" + gameSelectTitleImgName, typeof(Texture2D));
		settingsTitleImg = (Texture2D)Resources.Load(basePath + "FoosballGUI/" + settingsTitleImgName, typeof(Texture2D));
		musicTitleImg = (Texture2D)Resources.Load(basePath + "FoosballGUI/" + musicTitleImgName, typeof(Texture2D));
		spinLabelImg = (Texture2D)Resources.Load(basePath + "FoosballGUI/" + spinLabelName, typeof(Texture2D));
		moveLabelImg = (Texture2D)Resources.Load(basePath + "FoosballGUI/" + moveLabelName, typeof(Texture2D));
		soundLabelImg = (Texture2D)Resources.Load(basePath + "FoosballGUI/" + soundLabelName, typeof(Texture2D));
		musicLabelImg = (Texture2D)Resources.Load(basePath + "FoosballGUI/" + musicLabelImgName, typeof(Texture2D));
		pauseButtonImg = (Texture2D)Resources.Load(basePath + "FoosballGUI/" + pauseButtonImgName, typeof(Texture2D));
		pauseTitleImg = (Texture2D)Resources.Load(basePath + "FoosballGUI/" + pauseTitleImgName, typeof(Texture2D));
		serverLabelImg = (Texture2D)Resources.Load(basePath + "FoosballGUI/" + serverLabelImgName, typeof(Texture2D));
		serverLabelImg2 = (Texture2D)Resources.Load(basePath + "FoosballGUI/" + serverLabelImg2Name, typeof(Texture2D));
		serverButtonImg = (Texture2D)Resources.Load(basePath + "FoosballGUI/" + serverButtonImgName, typeof(Texture2D));
		ServerImg = (Texture2D)Resources.Load(basePath + "FoosballGUI/" + ServerImgName, typeof(Texture2D));
		ClientImg = (Texture2D)Resources.Load(basePath + "FoosballGUI/" + ClientImgName, typeof(Texture2D));
		ServerTitleImg = (Texture2D)Resources.Load(basePath + "FoosballGUI/" + ServerTitleImgName, typeof(Texture2D));
		ClientTitleImg = (Texture2D)Resources.Load(basePath + "FoosballGUI/" + ClientTitleImgName, typeof(Texture2D));

		clientLabelImg = (Texture2D)Resources.Load(basePath + "FoosballGUI/" + clientLabelImgName, typeof(Texture2D));
		clientLabelImg2 = (Texture2D)Resources.Load(basePath + "FoosballGUI/" + clientLabelImgName2, typeof(Texture2D));

		popupQuitTitleImg = (Texture2D)Resources.Load(basePath + "FoosballGUI/" + popupQuitTitleImgName, typeof(Texture2D));
		popupPlayTitleImg = (Texture2D)Resources.Load(basePath + "FoosballGUI/" + popupPlayTitleImgName, typeof(Texture2D));
		popupOpenTitleImg = (Texture2D)Resources.Load(basePath + "FoosballGUI/" + popupOpenTitleImgName, typeof(Texture2D));
		HomeScoredImg = (Texture2D)Resources.Load(basePath + "FoosballGUI/" + HomeScoredImgName, typeof(Texture2D));
		AwayScoredImg = (Texture2D)Resources.Load(basePath + "FoosballGUI/" + AwayScoredImgName, typeof(Texture2D));

		WinHomeTitleImg = (Texture2D)Resources.Load(basePath + "FoosballGUI/" + WinHomeTitleImgName, typeof(Texture2D));
		WinAwayTitleImg = (Texture2D)Resources.Load(basePath + "FoosballGUI/" + WinAwayTitleImgName, typeof(Texture2D));
		ConnLostImg = (Texture2D)Resources.Load(basePath + "FoosballGUI/" + ConnLostImgName, typeof(Texture2D));

		leftLabelImg = (Texture2D)Resources.Load(basePath + "FoosballGUI/" + leftLabelName, typeof(Texture2D));
		rightLabelImg = (Texture2D)Resources.Load(basePath + "FoosballGUI/" + rightLabelName, typeof(Texture2D));
		toolbarImg = new Texture2D[toolbarImgName.Length];
		for (var x = 0; x < toolbarImg.Length; x++)
		{
			toolbarImg[x] = (Texture2D)Resources.Load(basePath + "FoosballGUI/" + toolbarImgName[x], typeof(Texture2D));
		}
		ScoreImg = new Texture2D[scoreImgName.Length];
		for (var x = 0; x < ScoreImg.Length; x++)
		{
			ScoreImg[x] = (Texture2D)Resources.Load(basePath + "FoosballGUI/" + scoreImgName[x], typeof(Texture2D));
		}
		// The score images follow the current scores, so a reload during a match keeps the shown
		// digits.
		ScoreLeftImg = ScoreImg[scoreLeft];
		ScoreRightImg = ScoreImg[scoreRight];
		mainMenuTitleRect = ScaleRect(mainMenuTitleRect, scaleFactorCorrectionFactor);
		mainMenuB1Rect = ScaleRect(mainMenuB1Rect, scaleFactorCorrectionFactor);
		mainMenuB2Rect = ScaleRect(mainMenuB2Rect, scaleFactorCorrectionFactor);
		mainMenuB3Rect = ScaleRect(mainMenuB3Rect, scaleFactorCorrectionFactor);
		mainMenuNewsRect = ScaleRect(mainMenuNewsRect, scaleFactorCorrectionFactor);
		backButtonRect = ScaleRect(backButtonRect, scaleFactorCorrectionFactor);
		quitButtonRect = ScaleRect(quitButtonRect, scaleFactorCorrectionFactor);
		resumeButtonRect = ScaleRect(resumeButtonRect, scaleFactorCorrectionFactor);
		difficultyRadioRect = ScaleRect(difficultyRadioRect, scaleFactorCorrectionFactor);
		settingsTitleRect = ScaleRect(settingsTitleRect, scaleFactorCorrectionFactor);
		settingsSlider1Rect = ScaleRect(settingsSlider1Rect, scaleFactorCorrectionFactor);
		settingsSlider2Rect = ScaleRect(settingsSlider2Rect, scaleFactorCorrectionFactor);
		settingsSlider3Rect = ScaleRect(settingsSlider3Rect, scaleFactorCorrectionFactor);
		Toggle1TitleRect = ScaleRect(Toggle1TitleRect, scaleFactorCorrectionFactor);
		Toggle2TitleRect = ScaleRect(Toggle2TitleRect, scaleFactorCorrectionFactor);
		settingsToggle1Rect = ScaleRect(settingsToggle1Rect, scaleFactorCorrectionFactor);
		settingsToggle2Rect = ScaleRect(settingsToggle2Rect, scaleFactorCorrectionFactor);
		spinLabelRect = ScaleRect(spinLabelRect, scaleFactorCorrectionFactor);
		moveLabelRect = ScaleRect(moveLabelRect, scaleFactorCorrectionFactor);
		soundLabelRect = ScaleRect(soundLabelRect, scaleFactorCorrectionFactor);
		popupRect = ScaleRect(popupRect, scaleFactorCorrectionFactor);
		popupTitle = ScaleRect(popupTitle, scaleFactorCorrectionFactor);
		popupNoRect = ScaleRect(popupNoRect, scaleFactorCorrectionFactor);
		popupYesRect = ScaleRect(popupYesRect, scaleFactorCorrectionFactor);
		HomeScoredRect = ScaleRect(HomeScoredRect, scaleFactorCorrectionFactor);
		AwayScoredRect = ScaleRect(AwayScoredRect, scaleFactorCorrectionFactor);
		WinHomeTitleRect = ScaleRect(WinHomeTitleRect, scaleFactorCorrectionFactor);
		WinAwayTitleRect = ScaleRect(WinAwayTitleRect, scaleFactorCorrectionFactor);
		// Ends by rescaling the HUD rects, which use their own screen-size ratio.
		CalculatePauseRect();
	}

	public virtual void CalculatePauseRect()
	{
		// Pause, time and score rects are scaled from the screen size they were last scaled for,
		// 480x320 at first. On 960x640 both factors are then 2, so pauseButtonRect x -255 becomes
		// -510 and height 64 becomes 128.
		pauseButtonRect.x = pauseButtonRect.x * (Screen.width / pauseRectWidth);
		pauseButtonRect.y = pauseButtonRect.y * (Screen.height / pauseRectHeight);
		pauseButtonRect.width = pauseButtonRect.width * (Screen.width / pauseRectWidth);
		pauseButtonRect.height = pauseButtonRect.height * (Screen.height / pauseRectHeight);
		timeRect.x = timeRect.x * (Screen.width / pauseRectWidth);
		timeRect.y = timeRect.y * (Screen.height / pauseRectHeight);
		timeRect.width = timeRect.width * (Screen.width / pauseRectWidth);
		timeRect.height = timeRect.height * (Screen.height / pauseRectHeight);
		scoreLeftRect.x = scoreLeftRect.x * (Screen.width / pauseRectWidth);
		scoreLeftRect.y = scoreLeftRect.y * (Screen.height / pauseRectHeight);
		scoreLeftRect.width = scoreLeftRect.width * (Screen.width / pauseRectWidth);
		scoreLeftRect.height = scoreLeftRect.height * (Screen.height / pauseRectHeight);
		scoreRightRect.x = scoreRightRect.x * (Screen.width / pauseRectWidth);
		scoreRightRect.y = scoreRightRect.y * (Screen.height / pauseRectHeight);
		scoreRightRect.width = scoreRightRect.width * (Screen.width / pauseRectWidth);
		scoreRightRect.height = scoreRightRect.height * (Screen.height / pauseRectHeight);
		pauseButtonRectLarge.x = pauseButtonRectLarge.x * (Screen.width / pauseRectWidth);
		pauseButtonRectLarge.y = pauseButtonRectLarge.y * (Screen.height / pauseRectHeight);
		pauseButtonRectLarge.width = pauseButtonRectLarge.width * (Screen.width / pauseRectWidth);
		pauseButtonRectLarge.height = pauseButtonRectLarge.height * (Screen.height / pauseRectHeight);
		timeRectLarge.x = timeRectLarge.x * (Screen.width / pauseRectWidth);
		timeRectLarge.y = timeRectLarge.y * (Screen.height / pauseRectHeight);
		timeRectLarge.width = timeRectLarge.width * (Screen.width / pauseRectWidth);
		timeRectLarge.height = timeRectLarge.height * (Screen.height / pauseRectHeight);
		scoreLeftRectLarge.x = scoreLeftRectLarge.x * (Screen.width / pauseRectWidth);
		scoreLeftRectLarge.y = scoreLeftRectLarge.y * (Screen.height / pauseRectHeight);
		scoreLeftRectLarge.width = scoreLeftRectLarge.width * (Screen.width / pauseRectWidth);
		scoreLeftRectLarge.height = scoreLeftRectLarge.height * (Screen.height / pauseRectHeight);
		scoreRightRectLarge.x = scoreRightRectLarge.x * (Screen.width / pauseRectWidth);
		scoreRightRectLarge.y = scoreRightRectLarge.y * (Screen.height / pauseRectHeight);
		scoreRightRectLarge.width = scoreRightRectLarge.width * (Screen.width / pauseRectWidth);
		scoreRightRectLarge.height = scoreRightRectLarge.height * (Screen.height / pauseRectHeight);
		// Recording the size lets Update call this again only after the screen size changes. Each
		// call then scales by new/old; going from 480x320 to 960x640 and back multiplies by 2 and
		// then by 0.5.
		pauseRectHeight = Screen.height;
		pauseRectWidth = Screen.width;
	}

	public virtual void DownloadNews()
	{
		// toggle1 is the news setting, so a disabled toggle shows the offline text instead of
		// downloading.
		StartCoroutine_Auto(DownloadNews(toggle1));
	}

	/// <summary>
	/// Only downloads when enabled and a URL is set. The query carries the game ID, version, a
	/// numeric platform code from the chain below (0 when none matches) and the launch count.
	/// </summary>
	public virtual System.Collections.IEnumerator DownloadNews(bool on)
	{
		if (on && newsURL != string.Empty)
		{
			int platform = 0;
			if (Application.platform == RuntimePlatform.IPhonePlayer)
				platform = 1;
			else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
				platform = 2;
			else if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
				platform = 3;
			else if (Application.platform == RuntimePlatform.Android)
				platform = 4;
			else if (Application.platform == RuntimePlatform.WindowsWebPlayer)
				platform = 5;
			else if (Application.platform == RuntimePlatform.OSXWebPlayer)
				platform = 6;
			else if (Application.platform == RuntimePlatform.OSXDashboardPlayer)
				platform = 7;
			else if (Application.platform == RuntimePlatform.XBOX360)
				platform = 8;
			else if (Application.platform == RuntimePlatform.PS3)
				platform = 9;
			var url = newsURL;
			url = url + "?gid=" + gameID + "&v=" + version + "&pf=" + platform + "&l=" + launchCount;
			print(url);
			// More than 20 real-time seconds after startup, cached news in PlayerPrefs is reused
			// instead of downloaded. Within the first 20 seconds a download always happens.
			if (Time.realtimeSinceStartup > 20)
			{
				if (PlayerPrefs.HasKey("News"))
				{
					newsText = PlayerPrefs.GetString("News");
					newsTextTargetURL = PlayerPrefs.GetString("NewsLink");
					print("News Loaded from PlayerPrefs, since they have been downloaded once already this session!");
					yield break;
				}
			}
			newsText = "Loading News...\n\n\n\n\n";
			var news = new WWW(url);
			var startTime = Time.realtimeSinceStartup;
			var timeout = 10f;
			// Polls every 0.2 real-time seconds and stops on an error or after 10 seconds. A
			// timeout leaves isDone false, so the "offline" text is shown.
			while (!news.isDone)
			{
				if (!string.IsNullOrEmpty(news.error) || Time.realtimeSinceStartup - startTime > timeout)
					break;
				yield return StartCoroutine(Wait.WaitForSecRealtime(0.2f));
			}
			if (news.error != null)
			{
				Debug.Log(news.error);
			}
			if (news.isDone && string.IsNullOrEmpty(news.error))
			{
				// A reply of one character leaves the loading text in place. A reply starting with
				// '<' is treated as an error page. Otherwise it splits on '|': the first part is
				// the text and a non-empty second part is the link. A first part of "x" shows the
				// failure text, and "Error" shows the second part. A reply with no '|' is used
				// whole.
				if (news.text.Length > 1)
				{
					if (news.text.Substring(0, 1) == "<")
					{
						print("Looks like an Error: " + news.text);
						newsText = "Downloading News Failed\nPlease try again later!";
					}
					else
					{
						var splitText = news.text.Split('|');
						if (splitText.Length > 1)
						{
							if (splitText[0] != "x" && splitText[0] != "Error")
							{
								newsText = splitText[0];
								PlayerPrefs.SetString("News", newsText);
								if (splitText.Length >= 2 && splitText[1] != string.Empty)
								{
									newsTextTargetURL = splitText[1];
									PlayerPrefs.SetString("NewsLink", newsTextTargetURL);
									print("news target url found: " + newsTextTargetURL);
								}
							}
							else if (splitText[0] == "Error")
							{
								newsText = splitText[1];
							}
							else
							{
								newsText = "Downloading News Failed.\n\n\n\n\n";
							}
						}
						else
						{
							newsText = news.text;
							PlayerPrefs.SetString("News", newsText);
						}
					}
				}
			}
			else
			{
				newsText = "No News, you're offline...\n\n\n\n\n";
			}
		}
		else
		{
			if (newsURL != string.Empty)
			{
				newsText = newsTextIfOffline;
			}
			newsTextTargetURL = string.Empty;
		}
	}

	/// <summary>
	/// Sent by name through SendMessage when the Open popup's Yes button is pressed.
	/// </summary>
	public virtual void OpenLink()
	{
		Application.OpenURL(newsTextTargetURL);
	}

	/// <summary>
	/// Acts only when Screen's size differs from the last one seen. It then copies the size at once
	/// and corrects it for orientation through the coroutine with no delay.
	/// </summary>
	public virtual void DetermineScreenDimensions()
	{
		if (Screen.width != savedScreenWidth || Screen.height != savedScreenHeight)
		{
			savedScreenWidth = Screen.width;
			savedScreenHeight = Screen.height;
			aspectRatio = Screen.width / Screen.height;
			screenWidth = Screen.width;
			screenHeight = Screen.height;
			StartCoroutine_Auto(UpdateInternalScreenDimensionsInSec(0.0f, currentDeviceOrientation));
		}
	}

	/// <summary>
	/// Waits the given real time, then picks screenWidth and screenHeight. Example: a landscape
	/// screen of 960x640 with an allowed Portrait orient gives 640x960. A disallowed or unknown
	/// orient matches no branch and leaves the values unchanged.
	/// </summary>
	public virtual System.Collections.IEnumerator UpdateInternalScreenDimensionsInSec(float duration, DeviceOrientation orient)
	{
		var startTime = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - startTime < duration)
		{
			yield return null;
		}
		var screenIsLandscape = Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight;
		var screenIsPortrait = Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown;
		var orientIsPortrait = orient == DeviceOrientation.Portrait && allowOrientationPortrait || orient == DeviceOrientation.PortraitUpsideDown && allowOrientationPortraitUpsideDown;
		var orientIsLandscape = orient == DeviceOrientation.LandscapeLeft && allowOrientationLandscapeLeft || orient == DeviceOrientation.LandscapeRight && allowOrientationLandscapeRight;
		if (screenIsLandscape && orientIsPortrait)
		{
			screenWidth = Screen.height;
			screenHeight = Screen.width;
		}
		else if (screenIsLandscape && orientIsLandscape)
		{
			screenWidth = Screen.width;
			screenHeight = Screen.height;
		}
		else if (screenIsPortrait && orientIsLandscape)
		{
			screenWidth = Screen.height;
			screenHeight = Screen.width;
		}
		else if (screenIsPortrait && orientIsPortrait)
		{
			screenWidth = Screen.width;
			screenHeight = Screen.height;
		}
		Debug.Log("UpdateInternalScreenDimensionsInSec done");
	}

	/// <summary>
	/// Does nothing for a disallowed orientation. Otherwise it sets rotationBusy so Update starts
	/// no second rotation, eases matrixAngle to targetVal over duration, and records orient as
	/// current. It switches screenWidth and screenHeight halfway through.
	/// </summary>
	public virtual System.Collections.IEnumerator RotateScreenTo(float targetVal, float duration, DeviceOrientation orient)
	{
		if (orient == DeviceOrientation.LandscapeLeft && allowOrientationLandscapeLeft || orient == DeviceOrientation.LandscapeRight && allowOrientationLandscapeRight || orient == DeviceOrientation.Portrait && allowOrientationPortrait || orient == DeviceOrientation.PortraitUpsideDown && allowOrientationPortraitUpsideDown)
		{
			rotationBusy = true;
			if (adjustCameraFOV && rotateCamerasWithMatrixAngle)
			{
				// Portrait targets are 0.8 of the stored FOV; landscape targets are the stored
				// FOV. Each camera eases over the same duration as the rotation.
				for (var i = 0; i < cams.Length; i++)
				{
					var targetFOV = camFOV[i];
					if (orient == DeviceOrientation.Portrait || orient == DeviceOrientation.PortraitUpsideDown)
					{
						targetFOV *= 0.8f;
					}
					StartCoroutine(ChangeFOV(cams[i], targetFOV, duration));
				}
			}
			StartCoroutine_Auto(UpdateInternalScreenDimensionsInSec(duration * 0.5f, orient));
			var currentAngle = matrixAngle;
			var startTime = Time.realtimeSinceStartup;
			var durationVal = 1 / duration;
			while (Time.realtimeSinceStartup - startTime < duration)
			{
				// The elapsed time is multiplied by the reciprocal of duration to give the
				// SmoothStep parameter. Example: duration 0.4 and 0.2 s elapsed give t = 0.5, the
				// halfway angle.
				matrixAngle = Mathf.SmoothStep(currentAngle, targetVal, (Time.realtimeSinceStartup - startTime) * durationVal);
				yield return null;
			}
			matrixAngle = targetVal;
			currentDeviceOrientation = orient;
			// When aligning to the screen, the device rotation is handed to Screen.orientation.
			// matrixAngle returns to 0 and the offsets are rebuilt, so the new orientation becomes
			// the reference.
			if (alignCoordinateSystemToScreenOrientation)
			{
				var newOrientation = default(ScreenOrientation);
				if (orient == DeviceOrientation.LandscapeLeft)
				{
					newOrientation = ScreenOrientation.LandscapeLeft;
				}
				else if (orient == DeviceOrientation.Portrait)
				{
					newOrientation = ScreenOrientation.Portrait;
				}
				else if (orient == DeviceOrientation.LandscapeRight)
				{
					newOrientation = ScreenOrientation.LandscapeRight;
				}
				else if (orient == DeviceOrientation.PortraitUpsideDown)
				{
					newOrientation = ScreenOrientation.PortraitUpsideDown;
				}
				print("new iPhoneSettings.screenOrientaiton: " + Screen.orientation);
				yield return new WaitForEndOfFrame();
				matrixAngle = 0;
				if (adjustCameraFOV)
				{
					for (var i = 0; i < cams.Length; i++)
					{
						// In the realigned frame the FOV choice is reversed: landscape uses 0.8 of
						// the stored FOV and portrait uses the stored value.
						var nextFOV = camFOV[i] * 0.8f;
						if (orient == DeviceOrientation.Portrait || orient == DeviceOrientation.PortraitUpsideDown)
						{
							nextFOV = camFOV[i];
						}
						cams[i].fieldOfView = nextFOV;
						print("alignCoordinateSystem: new FOV: " + nextFOV);
					}
				}
				Screen.orientation = newOrientation;
				DetermineScreenDimensions();
				SetupDeviceOrientationAngles();
			}
			rotationBusy = false;
		}
	}

	/// <summary>
	/// Eases one camera's field of view to targetFOV in real time, then sets the exact value.
	/// </summary>
	public virtual System.Collections.IEnumerator ChangeFOV(Camera cam, float targetFOV, float duration)
	{
		var currentFOV = cam.fieldOfView;
		var startTime = Time.realtimeSinceStartup;
		var durationVal = 1 / duration;
		print(currentFOV + " >> " + targetFOV);
		while (Time.realtimeSinceStartup - startTime < duration)
		{
			cam.fieldOfView = Mathf.SmoothStep(currentFOV, targetFOV, (Time.realtimeSinceStartup - startTime) * durationVal);
			yield return null;
		}
		cam.fieldOfView = targetFOV;
		print("FOV: " + targetFOV);
	}

	/// <summary>
	/// Toggles time at once, with no transition.
	/// </summary>
	public virtual void FreezeTime()
	{
		StartCoroutine_Auto(FreezeTime(true));
	}

	/// <summary>
	/// Toggles time: a timeScale of exactly 0 goes to 1, and any other value goes to 0. It runs on
	/// real time because timeScale changes during the transition, and it waits for any earlier call
	/// to finish.
	/// </summary>
	public virtual System.Collections.IEnumerator FreezeTime(bool instantly)
	{
		if (freezeTime)
		{
			while (freezeTimeBusy)
			{
				yield return null;
			}
			freezeTimeBusy = true;
			float targetVal = 0;
			if (Time.timeScale == 0)
			{
				targetVal = 1;
			}
			if (freezeTimeTransitionDuration > 0 && !instantly)
			{
				var currentVal = Time.timeScale;
				var startTime = Time.realtimeSinceStartup;
				var durationVal = 1 / freezeTimeTransitionDuration;
				while (Time.realtimeSinceStartup - startTime < freezeTimeTransitionDuration)
				{
					Time.timeScale = Mathf.SmoothStep(currentVal, targetVal, (Time.realtimeSinceStartup - startTime) * durationVal);
					yield return null;
				}
			}
			Time.timeScale = targetVal;
			freezeTimeBusy = false;
		}
	}

	/// <summary>
	/// Raises the fader to fully opaque over one second; FadeOut lowers it to clear. "In" refers to
	/// the cover fading in.
	/// </summary>
	public virtual System.Collections.IEnumerator FadeIn()
	{
		yield return  StartCoroutine_Auto(FadeInOut(1.0f, 1.0f));
	}

	public virtual System.Collections.IEnumerator FadeOut()
	{
		yield return  StartCoroutine_Auto(FadeInOut(0f, 1.0f));
	}

	/// <summary>
	/// Starts from the current opacity, so a fade begun mid-way continues smoothly.
	/// </summary>
	public virtual System.Collections.IEnumerator FadeInOut(float targetVal, float duration)
	{
		var currentOpacity = currentFaderOpacity;
		var startTime = Time.realtimeSinceStartup;
		var durationVal = 1 / duration;
		while (Time.realtimeSinceStartup - startTime < duration)
		{
			currentFaderOpacity = Mathf.SmoothStep(currentOpacity, targetVal, (Time.realtimeSinceStartup - startTime) * durationVal);
			yield return null;
		}
		currentFaderOpacity = targetVal;
	}

	/// <summary>
	/// With duration 0 the loop never runs and the target applies at once, as ShowMenu(true) and
	/// QuitToMainMenu2 rely on.
	/// </summary>
	public virtual System.Collections.IEnumerator FadeBackground(float targetVal, float duration)
	{
		var currentOpacity = currentBGOpacity;
		var startTime = Time.realtimeSinceStartup;
		var durationVal = 1 / duration;
		while (Time.realtimeSinceStartup - startTime < duration)
		{
			currentBGOpacity = Mathf.SmoothStep(currentOpacity, targetVal, (Time.realtimeSinceStartup - startTime) * durationVal);
			yield return null;
		}
		currentBGOpacity = targetVal;
	}

	/// <summary>
	/// Waits until any running bar animation ends, then eases both bars together in real time.
	/// </summary>
	public virtual System.Collections.IEnumerator AnimateBars(float topTarget, float bottomTarget, float duration)
	{
		while (barsBusy)
		{
			yield return null;
		}
		barsBusy = true;
		var currentTopBarPos = topBarPos;
		var currentBottomBarPos = bottomBarPos;
		var startTime = Time.realtimeSinceStartup;
		var durationVal = 1 / duration;
		while (Time.realtimeSinceStartup - startTime < duration)
		{
			topBarPos = Mathf.SmoothStep(currentTopBarPos, topTarget, (Time.realtimeSinceStartup - startTime) * durationVal);
			bottomBarPos = Mathf.SmoothStep(currentBottomBarPos, bottomTarget, (Time.realtimeSinceStartup - startTime) * durationVal);
			yield return null;
		}
		topBarPos = topTarget;
		bottomBarPos = bottomTarget;
		barsBusy = false;
	}

	/// <summary>
	/// Eases a panel's position and opacity. The loop runs 0.1 s past duration, and SmoothStep
	/// clamps its parameter, so the last frames hold the target before it is set exactly.
	/// </summary>
	public virtual System.Collections.IEnumerator AnimateMenu(int menuID, Vector3 targetPos, float targetOpacity, float duration)
	{
		menuBusy = true;
		var currentMenuPos = matPos[menuID];
		var currentOpacity = guiOpacity[menuID];
		var startTime = Time.realtimeSinceStartup;
		var durationVal = 1 / duration;
		while (Time.realtimeSinceStartup - startTime < duration + 0.1f)
		{
			matPos[menuID].x = Mathf.SmoothStep(currentMenuPos.x, targetPos.x, (Time.realtimeSinceStartup - startTime) * durationVal);
			matPos[menuID].y = Mathf.SmoothStep(currentMenuPos.y, targetPos.y, (Time.realtimeSinceStartup - startTime) * durationVal);
			matPos[menuID].z = Mathf.SmoothStep(currentMenuPos.z, targetPos.z, (Time.realtimeSinceStartup - startTime) * durationVal);
			guiOpacity[menuID] = Mathf.SmoothStep(currentOpacity, targetOpacity, (Time.realtimeSinceStartup - startTime) * durationVal);
			yield return null;
		}
		matPos[menuID] = targetPos;
		guiOpacity[menuID] = targetOpacity;
		menuBusy = false;
	}

	/// <summary>
	/// Each branch assigns the four offsets 90 degrees apart with the current screen orientation at
	/// 0. Any other screen orientation value changes nothing.
	/// </summary>
	public virtual void SetupDeviceOrientationAngles()
	{
		if (Screen.orientation == ScreenOrientation.LandscapeLeft)
		{
			currentDeviceOrientation = DeviceOrientation.LandscapeLeft;
			LandscapeLeftAngleOffset = 0;
			PortraitUpsideDownAngleOffset = 270;
			LandscapeRightAngleOffset = 180;
			PortraitAngleOffset = 90;
		}
		else if (Screen.orientation == ScreenOrientation.Portrait)
		{
			currentDeviceOrientation = DeviceOrientation.Portrait;
			LandscapeLeftAngleOffset = 270;
			PortraitUpsideDownAngleOffset = 180;
			LandscapeRightAngleOffset = 90;
			PortraitAngleOffset = 0;
		}
		else if (Screen.orientation == ScreenOrientation.LandscapeRight)
		{
			currentDeviceOrientation = DeviceOrientation.LandscapeRight;
			LandscapeLeftAngleOffset = 180;
			PortraitUpsideDownAngleOffset = 90;
			LandscapeRightAngleOffset = 0;
			PortraitAngleOffset = 270;
		}
		else if (Screen.orientation == ScreenOrientation.PortraitUpsideDown)
		{
			currentDeviceOrientation = DeviceOrientation.PortraitUpsideDown;
			LandscapeLeftAngleOffset = 90;
			PortraitUpsideDownAngleOffset = 0;
			LandscapeRightAngleOffset = 270;
			PortraitAngleOffset = 180;
		}
	}

	public virtual void ShowMenu()
	{
		StartCoroutine_Auto(ShowMenu(false));
	}

	/// <summary>
	/// Sets mainMenuOn at once so OnGUI starts drawing, and snaps the bars to the screen edges.
	/// After half a real-time second the backdrop fades in, the bars close to -65/72 and the main
	/// panel slides to the centre.
	/// </summary>
	public virtual System.Collections.IEnumerator ShowMenu(bool instantly)
	{
		mainMenuOn = true;
		if (instantly)
		{
			StartCoroutine_Auto(FreezeTime(true));
		}
		else
		{
			StartCoroutine_Auto(FreezeTime(false));
		}
		topBarPos = -Screen.height * 0.5f;
		bottomBarPos = Screen.height * 0.5f;
		yield return StartCoroutine(Wait.WaitForSecRealtime(0.5f));
		if (instantly)
		{
			StartCoroutine_Auto(FadeBackground(1.0f, 0));
		}
		else
		{
			StartCoroutine_Auto(FadeBackground(1.0f, 0.5f));
		}
		StartCoroutine_Auto(AnimateBars(-65, 72, 0.5f));
		StartCoroutine_Auto(AnimateMenu(0, new Vector3(0, 0, 0), 1, 0.5f));
	}

	/// <summary>
	/// Closes the bars and waits for the fader to cover the screen, then resets scores and the
	/// timer and spawns the table, ball and rods out of sight. Control scripts are set up last,
	/// after the pieces exist.
	/// </summary>
	public virtual System.Collections.IEnumerator LoadLevelAndCloseMenu(string level)
	{
		StartCoroutine_Auto(AnimateBars(-Screen.height, Screen.height, 0.8f));
		if (!loadLevelsAdditively)
		{
			MusicController.inst.StartCoroutine_Auto(MusicController.inst.FadeOutMusic(0.9f));
		}
		yield return  StartCoroutine(FadeIn());
		SaveSettings();
		scoreLeft = 0;
		ScoreLeftImg = ScoreImg[0];
		scoreRight = 0;
		ScoreRightImg = ScoreImg[0];
		levelStartTime = Time.timeSinceLevelLoad;
		isResetting = false;
		// Wide screens get table_full and the _L rod prefabs; others get table_95 placed at
		// table_full's transform.
		if (Screen.width == 1024)
		{
			Instantiate(table_full, table_full.transform.position, table_full.transform.rotation);
			Instantiate(Ball, Spawn.transform.position, Spawn.transform.rotation);
			Instantiate(L1_L, L1_L.transform.position, L1_L.transform.rotation);
			Instantiate(L2_L, L2_L.transform.position, L2_L.transform.rotation);
			Instantiate(L3_L, L3_L.transform.position, L3_L.transform.rotation);
			Instantiate(L4_L, L4_L.transform.position, L4_L.transform.rotation);
			Instantiate(R1_L, R1_L.transform.position, R1_L.transform.rotation);
			Instantiate(R2_L, R2_L.transform.position, R2_L.transform.rotation);
			Instantiate(R3_L, R3_L.transform.position, R3_L.transform.rotation);
			Instantiate(R4_L, R4_L.transform.position, R4_L.transform.rotation);
		}
		else
		{
			Instantiate(table_95, table_full.transform.position, table_full.transform.rotation);
			Instantiate(Ball, Spawn.transform.position, Spawn.transform.rotation);
			Instantiate(L1, L1.transform.position, L1.transform.rotation);
			Instantiate(L2, L2.transform.position, L2.transform.rotation);
			Instantiate(L3, L3.transform.position, L3.transform.rotation);
			Instantiate(L4, L4.transform.position, L4.transform.rotation);
			Instantiate(R1, R1.transform.position, R1.transform.rotation);
			Instantiate(R2, R2.transform.position, R2.transform.rotation);
			Instantiate(R3, R3.transform.position, R3.transform.rotation);
			Instantiate(R4, R4.transform.position, R4.transform.rotation);
		}
		// In additive mode the menu closes and the fader clears. Otherwise only timeScale is reset
		// and the angle stored, and the fader stays opaque.
		if (loadLevelsAdditively)
		{
			StartCoroutine_Auto(CloseMenu());
			yield return  StartCoroutine(FadeOut());
		}
		else
		{
			PlayerPrefs.SetFloat("MatrixAngle", matrixAngle);
			Time.timeScale = 1;
		}
		//set up player control scripts
		Player_Control.inst.Initialize();
		// The counter flag is passed inverted, the same way EnableCounter does.
		Player_Control.inst.ToggleCounter(!toggle2);
		//set up AI control scripts
		if (singlePlayer)
		{
			AI_Player.inst.Initialize();
			AI_Player.inst.ToggleCounter(!toggle2);
		}
		// These tag lookups collect the spawned pieces that the quit methods and OnApplicationQuit
		// later destroy.
		ballClone = GameObject.FindWithTag("Ball");
		RodListL = GameObject.FindGameObjectsWithTag("Player_L");
		RodListR = GameObject.FindGameObjectsWithTag("Player_R");
	}

	/// <summary>
	/// Empties both camera lists so the new level can register its own. It loads asynchronously
	/// when render textures are supported and synchronously otherwise. The old root is destroyed
	/// before the tag lookup, so "Level" then finds the new root; Destroy takes effect at frame
	/// end, so the loop waits until the old root is gone.
	/// </summary>
	public virtual System.Collections.IEnumerator LoadLevelInBackground(string level)
	{
		if (loadLevelsAdditively)
		{
			cams = new Camera[0];
			specialCams = new Camera[0];
			levelStartTime = Time.timeSinceLevelLoad;
			if (isUnityPro)
			{
				var async = Application.LoadLevelAdditiveAsync(level);
				print("Loading... (Async)");
				while (!async.isDone)
				{
					print("Loading... " + async.progress);
					yield return null;
				}
			}
			else
			{
				Application.LoadLevelAdditive(level);
				while (Application.isLoadingLevel)
				{
					print("Loading...");
					yield return null;
				}
			}
			print("Destroying old Level");
			while (currentlyLoadedLevelRoot)
			{
				Destroy(currentlyLoadedLevelRoot);
				yield return null;
			}
			print("Looking for new Level");
			currentlyLoadedLevelRoot = GameObject.FindWithTag("Level");
			if (!currentlyLoadedLevelRoot)
			{
				Debug.LogWarning("No Level found! The root GameObject of your Level has to be tagged with 'Level' or the GUI won't know what to delete when a new level is loaded!");
			}
		}
		else
		{
			// Non-additive loads replace the scene, so the angle is stored in PlayerPrefs and time
			// is unfrozen before loading.
			PlayerPrefs.SetFloat("MatrixAngle", matrixAngle);
			Time.timeScale = 1;
			Application.LoadLevel(level);
		}
	}

	/// <summary>
	/// Fades to opaque, loads the level, and fades back out, each step waiting for the one before.
	/// </summary>
	public virtual System.Collections.IEnumerator LoadLevel(string level)
	{
		if (!loadLevelsAdditively)
		{
			MusicController.inst.StartCoroutine_Auto(MusicController.inst.FadeOutMusic(0.9f));
		}
		yield return  StartCoroutine(FadeIn());
		yield return StartCoroutine(LoadLevelInBackground(level));
		yield return StartCoroutine(FadeOut());
	}

	/// <summary>
	/// FreezeTime toggles, so this resumes time that the menu froze. The menu flags clear only
	/// after one real-time second, so OnGUI keeps drawing the panels while the bars open.
	/// </summary>
	public virtual System.Collections.IEnumerator CloseMenu()
	{
		FreezeTime();
		StartCoroutine_Auto(FadeBackground(0f, 0.5f));
		StartCoroutine_Auto(AnimateBars(-Screen.height, Screen.height, 0.8f));
		yield return StartCoroutine(Wait.WaitForSecRealtime(1f));
		mainMenuOn = false;
		pauseMenuOn = false;
		SaveSettings();
	}

	/// <summary>
	/// Also callable as an RPC. Ignored while a pause is already in progress or after the match has
	/// ended. It slides the main panel left and brings panel 3 in with pauseMenuOn set, which shows
	/// Quit and Resume instead of Back.
	/// </summary>
	[UnityEngine.RPC]
	public virtual System.Collections.IEnumerator ShowPauseMenu()
	{
		if (!pauseButtonBusy && !gameover)
		{
			pauseButtonBusy = true;
			FreezeTime();
			StartCoroutine_Auto(FadeBackground(1.0f, 0.5f));
			StartCoroutine_Auto(AnimateBars(-105, 70, 0.5f));
			StartCoroutine_Auto(AnimateMenu(0, new Vector3(-1.5f, 0, 0), 0, 0.5f));
			StartCoroutine_Auto(AnimateMenu(3, new Vector3(0, 0, 0), 1, 0.5f));
			pauseMenuOn = true;
			yield return StartCoroutine(Wait.WaitForSecRealtime(1f));
			pauseButtonBusy = false;
		}
	}

	/// <summary>
	/// RPC that runs on the other peers when Resume is pressed; it slides panels 3, 4 and 5 off to
	/// the right and closes the menu.
	/// </summary>
	[UnityEngine.RPC]
	public virtual void ClosePauseMenu()
	{
		AudioController.inst.PlaySound(1);
		StartCoroutine(AnimateMenu(5, new Vector3(1.5f, 0, 0), 0, 0.5f));
		StartCoroutine(AnimateMenu(3, new Vector3(1.5f, 0, 0), 0, 0.5f));
		StartCoroutine(AnimateMenu(4, new Vector3(1.5f, 0, 0), 0, 0.5f));
		StartCoroutine(CloseMenu());
	}

	/// <summary>
	/// Sent by the Quit popup after isQuitting is set. When connected, it sends QuitToMainMenu3 to
	/// all peers first; the local copy does nothing because isQuitting is true. After the fader
	/// covers the screen, it restores the main menu and destroys the match pieces.
	/// </summary>
	public virtual System.Collections.IEnumerator QuitToMainMenu()
	{
		if (Network.peerType != NetworkPeerType.Disconnected && Network.connections.Length > 0)
		{
			networkView.RPC("QuitToMainMenu3", RPCMode.AllBuffered, new object[0]);
			Network.Disconnect();
			MasterServer.UnregisterHost();
		}
		yield return StartCoroutine_Auto(FadeIn());
		StartCoroutine_Auto(FadeOut());
		StartCoroutine_Auto(AnimateBars(-65, 72, 0.5f));
		StartCoroutine_Auto(AnimateMenu(0, new Vector3(0, 0, 0), 1, 0.5f));
		StartCoroutine_Auto(AnimateMenu(1, new Vector3(1.5f, 0, 0), 0, 0.5f));
		StartCoroutine_Auto(AnimateMenu(2, new Vector3(1.5f, 0, 0), 0, 0.5f));
		StartCoroutine_Auto(AnimateMenu(3, new Vector3(1.5f, 0, 0), 0, 0.5f));
		StartCoroutine_Auto(AnimateMenu(4, new Vector3(1.5f, 0, 0), 0, 0.5f));
		StartCoroutine_Auto(AnimateMenu(5, new Vector3(1.5f, 0, 0), 0, 0.5f));
		pauseMenuOn = false;
		mainMenuOn = true;
		gameover = false;
		isQuitting = false;
		timeText = "00:00";
		serverRunning = false;
		Destroy(ballClone);
		for (var i = 0; i < RodListL.Length; i++)
		{
			Destroy(RodListL[i]);
		}
		for (var i = 0; i < RodListR.Length; i++)
		{
			Destroy(RodListR[i]);
		}
	}

	/// <summary>
	/// Sent by the No button of the game-over Play popup. The backdrop becomes opaque at once and
	/// the win flags are cleared before the pieces are destroyed.
	/// </summary>
	public virtual System.Collections.IEnumerator QuitToMainMenu2()
	{
		yield return StartCoroutine_Auto(FadeIn());
		StartCoroutine_Auto(FadeBackground(1, 0));
		StartCoroutine_Auto(FadeOut());
		StartCoroutine_Auto(AnimateBars(-65, 72, 0.5f));
		StartCoroutine_Auto(AnimateMenu(0, new Vector3(0, 0, 0), 1, 0.5f));
		StartCoroutine_Auto(AnimateMenu(1, new Vector3(1.5f, 0, 0), 0, 0.5f));
		StartCoroutine_Auto(AnimateMenu(2, new Vector3(1.5f, 0, 0), 0, 0.5f));
		StartCoroutine_Auto(AnimateMenu(3, new Vector3(1.5f, 0, 0), 0, 0.5f));
		StartCoroutine_Auto(AnimateMenu(4, new Vector3(1.5f, 0, 0), 0, 0.5f));
		StartCoroutine_Auto(AnimateMenu(5, new Vector3(1.5f, 0, 0), 0, 0.5f));
		pauseMenuOn = false;
		mainMenuOn = true;
		gameover = false;
		winleft = false;
		winright = false;
		isQuitting = false;
		timeText = "00:00";
		serverRunning = false;
		if (Network.peerType != NetworkPeerType.Disconnected && Network.connections.Length > 0)
		{
			Network.Disconnect();
			MasterServer.UnregisterHost();
		}
		Destroy(ballClone);
		for (var i = 0; i < RodListL.Length; i++)
		{
			Destroy(RodListL[i]);
		}
		for (var i = 0; i < RodListR.Length; i++)
		{
			Destroy(RodListR[i]);
		}
	}

	/// <summary>
	/// RPC received when the other peer quits. If this side is not already quitting, it shows the
	/// lost-connection title for three real-time seconds, then resets to the main menu like the
	/// other quit methods.
	/// </summary>
	[UnityEngine.RPC]
	public virtual System.Collections.IEnumerator QuitToMainMenu3()
	{
		if (!isQuitting)
		{
			ShowLost = true;
			yield return StartCoroutine(Wait.WaitForSecRealtime(3f));
			ShowLost = false;
			yield return StartCoroutine_Auto(FadeIn());
			StartCoroutine_Auto(FadeOut());
			StartCoroutine_Auto(AnimateBars(-65, 72, 0.5f));
			StartCoroutine_Auto(AnimateMenu(0, new Vector3(0, 0, 0), 1, 0.5f));
			StartCoroutine_Auto(AnimateMenu(1, new Vector3(1.5f, 0, 0), 0, 0.5f));
			StartCoroutine_Auto(AnimateMenu(2, new Vector3(1.5f, 0, 0), 0, 0.5f));
			StartCoroutine_Auto(AnimateMenu(3, new Vector3(1.5f, 0, 0), 0, 0.5f));
			StartCoroutine_Auto(AnimateMenu(4, new Vector3(1.5f, 0, 0), 0, 0.5f));
			StartCoroutine_Auto(AnimateMenu(5, new Vector3(1.5f, 0, 0), 0, 0.5f));
			pauseMenuOn = false;
			mainMenuOn = true;
			gameover = false;
			winleft = false;
			winright = false;
			isQuitting = false;
			timeText = "00:00";
			serverRunning = false;
			if (Network.peerType != NetworkPeerType.Disconnected && Network.connections.Length > 0)
			{
				Network.Disconnect();
				MasterServer.UnregisterHost();
			}
			Destroy(ballClone);
			for (var i = 0; i < RodListL.Length; i++)
			{
				Destroy(RodListL[i]);
			}
			for (var i = 0; i < RodListR.Length; i++)
			{
				Destroy(RodListR[i]);
			}
		}
	}

	/// <summary>
	/// Named by toggle2TargetFunctionName, so SaveSettings calls it with the new toggle2 value. The
	/// value reaches the control scripts inverted.
	/// </summary>
	public virtual void EnableCounter(bool on)
	{
		Player_Control.inst.ToggleCounter(!on);
		if (singlePlayer)
		{
			AI_Player.inst.ToggleCounter(!on);
		}
	}

	public virtual void UpdateDragSelect(bool on)
	{
		Player_Control.inst.ToggleDrag(on);
	}

	/// <summary>
	/// Sent by the Yes button of the game-over Play popup. It clears the match state, pushes the
	/// game-over panel to z 2 with zero opacity and resumes time directly. Because SendMessage is
	/// synchronous, the isResetting value set by the popup ends here.
	/// </summary>
	public virtual void ResetGame()
	{
		print("Reset Game!");
		gameover = false;
		winleft = false;
		winright = false;
		isQuitting = false;
		timeText = "00:00";
		scoreLeft = 0;
		ScoreLeftImg = ScoreImg[0];
		scoreRight = 0;
		ScoreRightImg = ScoreImg[0];
		levelStartTime = Time.timeSinceLevelLoad;
		isResetting = false;
		StartCoroutine_Auto(AnimateMenu(2, new Vector3(0, 0, 2), 0, 0));
		Time.timeScale = 1;
	}

	/// <summary>
	/// The text is refreshed only while timeScale is exactly 1, so the display holds during freezes
	/// and transitions. Example: 754.3 s gives "12:34" and 65.2 s gives "01:05".
	/// </summary>
	public virtual void UpdateLevelTime()
	{
		levelTime = Time.timeSinceLevelLoad - levelStartTime;
		if (Time.timeScale == 1)
		{
			if (levelTime / 60 >= 10)
			{
				if (levelTime % 60 >= 10)
				{
					timeText = Mathf.Floor(levelTime / 60) + ":" + Mathf.Floor(levelTime % 60).ToString("f0");
				}
				else
				{
					timeText = Mathf.Floor(levelTime / 60) + ":" + "0" + Mathf.Floor(levelTime % 60).ToString("f0");
				}
			}
			else
			{
				if (levelTime % 60 >= 10)
				{
					timeText = "0" + Mathf.Floor(levelTime / 60) + ":" + Mathf.Floor(levelTime % 60).ToString("f0");
				}
				else
				{
					timeText = "0" + Mathf.Floor(levelTime / 60) + ":" + "0" + Mathf.Floor(levelTime % 60).ToString("f0");
				}
			}
		}
	}

	/// <summary>
	/// Writes only the settings that changed since the last save. Speed changes re-initialize the
	/// player control, and a sound change re-initializes audio, updates every registered source and
	/// plays sound 0. Toggles set or delete their key and notify their target method with the new
	/// value.
	/// </summary>
	public virtual void SaveSettings()
	{
		if (moveSpeed != savedMoveSpeed)
		{
			PlayerPrefs.SetFloat("MoveSpeed", moveSpeed);
			savedMoveSpeed = moveSpeed;
			print("MoveSpeed updated!");
			Player_Control.inst.reInitialize();
		}
		if (spinSpeed != savedSpinSpeed)
		{
			PlayerPrefs.SetFloat("SpinSpeed", spinSpeed);
			savedSpinSpeed = spinSpeed;
			print("SpinSpeed updated!");
			Player_Control.inst.reInitialize();
		}
		if (soundLevel != savedSoundLevel)
		{
			PlayerPrefs.SetFloat("SoundLevel", soundLevel);
			savedSoundLevel = soundLevel;
			print("SoundLevel updated!");
			AudioController.inst.Initialize();
			updateAudioList();
			AudioController.inst.PlaySound(0);
		}
		if (toggle1 != savedToggle1)
		{
			if (toggle1)
			{
				PlayerPrefs.SetInt("Toggle1", 1);
			}
			else
			{
				PlayerPrefs.DeleteKey("Toggle1");
			}
			savedToggle1 = toggle1;
			if (toggle1TargetFunctionName != string.Empty)
			{
				toggle1Target.SendMessage(toggle1TargetFunctionName, toggle1, SendMessageOptions.DontRequireReceiver);
			}
			print("Toggle1 updated!");
		}
		if (toggle2 != savedToggle2)
		{
			if (toggle2)
			{
				PlayerPrefs.SetInt("Toggle2", 1);
			}
			else
			{
				PlayerPrefs.DeleteKey("Toggle2");
			}
			savedToggle2 = toggle2;
			if (toggle2TargetFunctionName != string.Empty)
			{
				toggle2Target.SendMessage(toggle2TargetFunctionName, toggle2, SendMessageOptions.DontRequireReceiver);
			}
			print("Toggle2 updated!");
		}
		// This timestamp throttles the repeated saves that OnGUI makes while the settings panel is
		// open.
		lastTimeSettingsWereChecked = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Adds a left goal and picks its image. Reaching PlayTo ends the match and shows the win
	/// panel; otherwise the goal banner shows for 1.5 real-time seconds.
	/// </summary>
	public virtual System.Collections.IEnumerator ScoredLeft()
	{
		if (scoreLeft < ScoreImg.Length)
		{
			scoreLeft = scoreLeft + 1;
		}
		ScoreLeftImg = ScoreImg[scoreLeft];
		if (scoreLeft >= PlayTo)
		{
			gameover = true;
			winleft = true;
			ShowWinScreen();
		}
		else
		{
			ShowScoreLeft = true;
			yield return  StartCoroutine(Wait.WaitForSecRealtime(1.5f));
			ShowScoreLeft = false;
		}
	}

	public virtual System.Collections.IEnumerator ScoredRight()
	{
		if (scoreRight < ScoreImg.Length)
		{
			scoreRight = scoreRight + 1;
		}
		ScoreRightImg = ScoreImg[scoreRight];
		if (scoreRight >= PlayTo)
		{
			gameover = true;
			winright = true;
			ShowWinScreen();
		}
		else
		{
			ShowScoreRight = true;
			yield return  StartCoroutine(Wait.WaitForSecRealtime(1.5f));
			ShowScoreRight = false;
		}
	}

	/// <summary>
	/// FreezeTime toggles time off here, because play is running when a goal ends the match. Panel
	/// 2 then fades in over a clear backdrop.
	/// </summary>
	public virtual void ShowWinScreen()
	{
		FreezeTime();
		StartCoroutine_Auto(FadeBackground(0f, 0.5f));
		StartCoroutine_Auto(AnimateMenu(2, new Vector3(0, 0, 0), 1.0f, 0.5f));
	}

	/// <summary>
	/// Sets goFlag after 3.5 real-time seconds, unlocking the Fire1 prompt on the game-over panel.
	/// </summary>
	public virtual System.Collections.IEnumerator shortPause()
	{
		yield return StartCoroutine(Wait.WaitForSecRealtime(3.5f));
		goFlag = true;
	}

	/// <summary>
	/// Draws the menus only while a menu, pause or game over is active. The popup, HUD, goal
	/// banners and fader follow and are drawn independently, with the fader last so it covers
	/// everything.
	/// </summary>
	public virtual void OnGUI()
	{
		GUI.skin = mySkin;
		if (mainMenuOn || pauseMenuOn || gameover)
		{
			// The base matrix moves the origin to the screen centre (plus globalPos), rotates by
			// matrixAngle plus offsetAngle and scales by globalScale. This is why every rect is
			// relative to the centre.
			quat.eulerAngles = new Vector3(0, 0, matrixAngle + offsetAngle);
			matpos = new Vector3(Mathf.Round(Screen.width * (0.5f + globalPos.x)), Mathf.Round(Screen.height * (0.5f + globalPos.y)), globalPos.z);
			GUI.matrix = Matrix4x4.TRS(matpos, quat, globalScale);
			guiMatrix = GUI.matrix;
			//BG
			if (backgroundImg)
			{
				{
					var color = GUI.color;
					color.a = currentBGOpacity * backgroundMaxOpacity;
					GUI.color = color;
				}
				// Draws a square backdrop whose side is the longer screen dimension times (1 + 2 ×
				// backgroundSizeFactor), so it still covers the screen when rotated. Example: 960
				// wide and 0.18 gives a side of 1305.6 starting at -652.8.
				if (Screen.width > Screen.height)
					GUI.DrawTexture(new Rect((-0.5f - backgroundSizeFactor) * Screen.width, (-0.5f - backgroundSizeFactor) * Screen.width, Screen.width * (1 + backgroundSizeFactor * 2), Screen.width * (1 + backgroundSizeFactor * 2)), backgroundImg);
				else
					GUI.DrawTexture(new Rect((-0.5f - backgroundSizeFactor) * Screen.height, (-0.5f - backgroundSizeFactor) * Screen.height, Screen.height * (1 + backgroundSizeFactor * 2), Screen.height * (1 + backgroundSizeFactor * 2)), backgroundImg);
				{
					var color = GUI.color;
					color.a = 1;
					GUI.color = color;
				}
			}
			// The bars are two boxes twice the screen width: one from far above down to topBarPos,
			// the other from bottomBarPos downward.
			GUI.Box(new Rect(-Screen.width, -Screen.height, Screen.width * 2, Screen.height + topBarPos * scaleFactor), GUIContent.none);
			GUI.Box(new Rect(-Screen.width, bottomBarPos * scaleFactor, Screen.width * 2, Screen.height), GUIContent.none);
			if (showPopupWindow || showServerPopupWindow || showClientPopupWindow)
			{
				GUI.enabled = false;
			}
			//menu gui
			if (!(guiOpacity[0] <= 0))
			{
				// Each panel draws only with opacity above 0 and its offset inside ±1 screen size.
				// A slid-out panel at x 1.5 costs nothing.
				if (new Rect(-1, -1, 2, 2).Contains(matPos[0]))
				{
					{
						var color = GUI.color;
						color.a = guiOpacity[0];
						GUI.color = color;
					}
					quat.eulerAngles = matAngle[0];
					// Panel matrices multiply onto the base matrix, so a panel offset of 1.5 moves
					// it one and a half screen widths in the rotated frame.
					matpos = new Vector3(Mathf.Round(Screen.width * matPos[0].x), Mathf.Round(Screen.height * matPos[0].y), matPos[0].z);
					GUI.matrix = guiMatrix * Matrix4x4.TRS(matpos, quat, Vector3.Scale(matScale[0], globalScale));
					GUI.DrawTexture(mainMenuTitleRect, mainMenuTitleImg);
					GUI.backgroundColor = Color.white;
					GUI.SetNextControlName("start");
					difficulty = GUI.Toolbar(difficultyRadioRect, difficulty, toolbarImg, mySkin.GetStyle("RadioButton"));
					// Start stores the difficulty, enables the AI, gives each side its rod tag
					// according to handedness, and begins the match load while panel 1 slides in.
					if (GUI.Button(mainMenuB1Rect, " ", mySkin.GetStyle("StartButton")))
					{
						AudioController.inst.PlaySound(1);
						StartCoroutine(AnimateMenu(0, new Vector3(-1.5f, 0, 0), 0, 0.5f));
						PlayerPrefs.SetFloat("Difficulty", difficulty + 1);
						singlePlayer = true;
						AIControl.active = true;
						if (handedness == 0)
						{
							Player_Control.inst.setHandedness("Player_L");
							AI_Player.inst.setHandedness("Player_R");
						}
						else
						{
							Player_Control.inst.setHandedness("Player_R");
							AI_Player.inst.setHandedness("Player_L");
						}
						StartCoroutine(LoadLevelAndCloseMenu(levelName));
						StartCoroutine(AnimateMenu(1, new Vector3(1.5f, 0, 0), 1, 0.5f));
					}
					GUI.FocusControl("start");
					GUI.backgroundColor = GUI.contentColor = Color.white;
					if (GUI.Button(mainMenuB2Rect, " ", mySkin.GetStyle("SettingsButton")))
					{
						AudioController.inst.PlaySound(1);
						StartCoroutine(AnimateBars(-105, 70, 0.5f));
						StartCoroutine(AnimateMenu(0, new Vector3(-1.5f, 0, 0), 0, 0.5f));
						StartCoroutine(AnimateMenu(3, new Vector3(0, 0, 0), 1, 0.5f));
					}
					// The news button appears only when both the text and the URL are non-empty.
					// It opens the Open popup only when a link was received.
					if (!(newsText == string.Empty) && !(newsURL == string.Empty) && GUI.Button(mainMenuNewsRect, newsText, GUI.skin.GetStyle("NewsBox")))
					{
						AudioController.inst.PlaySound(1);
						if (newsTextTargetURL != string.Empty)
						{
							showPopupWindow = true;
							popupString = "Open";
							popupMessageYes = "OpenLink";
						}
					}
				}
			}
			//game over gui
			if (!(guiOpacity[2] <= 0))
			{
				if (new Rect(-1, -1, 2, 2).Contains(matPos[2]))
				{
					if (isQuitting || isResetting)
					{
						GUI.enabled = false;
					}
					{
						var color = GUI.color;
						color.a = guiOpacity[2];
						GUI.color = color;
					}
					quat.eulerAngles = matAngle[2];
					matpos = new Vector3(Mathf.Round(Screen.width * matPos[2].x), Mathf.Round(Screen.height * matPos[2].y), matPos[2].z);
					GUI.matrix = guiMatrix * Matrix4x4.TRS(matpos, quat, Vector3.Scale(matScale[2], globalScale));
					// A left win shows the away title and a right win the home title, matching the
					// goal banners.
					if (winleft)
					{
						GUI.DrawTexture(WinAwayTitleRect, WinAwayTitleImg);
					}
					if (winright)
					{
						GUI.DrawTexture(WinHomeTitleRect, WinHomeTitleImg);
					}
					// A new shortPause coroutine starts on every OnGUI call while this panel is
					// visible, so goFlag turns on 3.5 real-time seconds after the first call.
					StartCoroutine(shortPause());
					if (goFlag && !isResetting && !isQuitting)
					{
						// Holding Fire1 opens the Play popup; Yes sends ResetGame and No sends
						// QuitToMainMenu2.
						if (Input.GetButton("Fire1"))
						{
							showPopupWindow = true;
							popupString = "Play";
							popupMessageYes = "ResetGame";
							popupMessageNo = "QuitToMainMenu2";
						}
					}
				}
			}
			//settings gui
			if (!(guiOpacity[3] <= 0))
			{
				if (new Rect(-1, -1, 2, 2).Contains(matPos[3]))
				{
					{
						var color = GUI.color;
						color.a = guiOpacity[3];
						GUI.color = color;
					}
					quat.eulerAngles = matAngle[3];
					matpos = new Vector3(Mathf.Round(Screen.width * matPos[3].x), Mathf.Round(Screen.height * matPos[3].y), matPos[3].z);
					GUI.matrix = guiMatrix * Matrix4x4.TRS(matpos, quat, Vector3.Scale(matScale[3], globalScale));
					GUI.DrawTexture(settingsTitleRect, settingsTitleImg);
					GUI.DrawTexture(spinLabelRect, spinLabelImg);
					spinSpeed = GUI.HorizontalSlider(settingsSlider1Rect, spinSpeed, startSpinSpeed, stopSpinSpeed);
					GUI.DrawTexture(moveLabelRect, moveLabelImg);
					moveSpeed = GUI.HorizontalSlider(settingsSlider2Rect, moveSpeed, startMoveSpeed, stopMoveSpeed);
					GUI.DrawTexture(soundLabelRect, soundLabelImg);
					soundLevel = GUI.HorizontalSlider(settingsSlider3Rect, soundLevel, 0, 1);
					GUI.DrawTexture(Toggle1TitleRect, leftLabelImg);
					GUI.DrawTexture(Toggle2TitleRect, rightLabelImg);
					// Non-landscape layouts use plain toggles. Landscape uses float on/off
					// switches, which map to the bools at the 0.5 midpoint.
					if (!orientationIsLandscape)
					{
						if (settingsToggle1Label != string.Empty)
						{
							toggle1 = GUI.Toggle(settingsToggle1Rect, toggle1, settingsToggle1Label);
						}
						if (!string.IsNullOrEmpty(settingsToggle2Label))
						{
							toggle2 = GUI.Toggle(settingsToggle2Rect, toggle2, settingsToggle2Label);
						}
					}
					else
					{
						if (settingsToggle1Label != string.Empty)
						{
							toggle1Val = BlackishGUI.OnOffSwitchWithLabel(settingsToggle1Rect, toggle1Val, settingsToggle1Label, mySkin.GetStyle("onOffSlider"), mySkin.GetStyle("onOffSliderThumb"), mySkin.GetStyle("SliderLabel"), scaleFactor);
							if (toggle1Val > 0.5f)
							{
								toggle1 = true;
							}
							else
							{
								toggle1 = false;
							}
						}
						if (settingsToggle2Label != string.Empty)
						{
							toggle2Val = BlackishGUI.OnOffSwitchWithLabel(settingsToggle2Rect, toggle2Val, settingsToggle2Label, mySkin.GetStyle("onOffSlider"), mySkin.GetStyle("onOffSliderThumb"), mySkin.GetStyle("SliderLabel"), scaleFactor);
							if (toggle2Val > 0.5f)
							{
								toggle2 = true;
							}
							else
							{
								toggle2 = false;
							}
						}
					}
					// Saves about three times a second while the panel is open. Example: with the
					// last save at 10.0 s, the next runs once real time passes 10.3 s.
					if (Time.realtimeSinceStartup - checkSettingsAtThisInterval > lastTimeSettingsWereChecked)
					{
						SaveSettings();
					}
					// The same panel serves as the pause menu, with Quit and Resume, or as
					// settings from the main menu, with Back.
					if (pauseMenuOn)
					{
						if (GUI.Button(quitButtonRect, " ", mySkin.GetStyle("quitButton")))
						{
							AudioController.inst.PlaySound(1);
							showPopupWindow = true;
							popupString = "Quit";
							popupMessageYes = "QuitToMainMenu";
						}
						if (GUI.Button(resumeButtonRect, " ", mySkin.GetStyle("resumeSmallButton")))
						{
							AudioController.inst.PlaySound(1);
							StartCoroutine(AnimateMenu(3, new Vector3(1.5f, 0, 0), 0, 0.5f));
							StartCoroutine(CloseMenu());
							// Resume also closes the pause menu on the other peer through a
							// buffered RPC.
							if (Network.peerType != NetworkPeerType.Disconnected && Network.connections.Length > 0)
								networkView.RPC("ClosePauseMenu", RPCMode.OthersBuffered, new object[0]);

						}
					}
					else
					{
						if (GUI.Button(backButtonRect, " ", mySkin.GetStyle("BackButton")))
						{
							AudioController.inst.PlaySound(1);
							StartCoroutine(AnimateBars(-65, 72, 0.5f));
							StartCoroutine(AnimateMenu(0, new Vector3(0, 0, 0), 1, 0.5f));
							StartCoroutine(AnimateMenu(3, new Vector3(1.5f, 0, 0), 0, 0.5f));
						}
					}
				}
			}
		}
		//popup window
		if (showPopupWindow)
		{
			GUI.enabled = true;
			GUI.Box(popupRect, string.Empty, mySkin.GetStyle("PopupWindow"));
			if (popupString == "Quit")
			{
				GUI.DrawTexture(popupTitle, popupQuitTitleImg);
			}
			if (popupString == "Play")
			{
				GUI.DrawTexture(popupTitle, popupPlayTitleImg);
			}
			if (popupString == "Open")
			{
				GUI.DrawTexture(popupTitle, popupOpenTitleImg);
			}
			if (GUI.Button(popupNoRect, " ", mySkin.GetStyle("noButton")))
			{
				AudioController.inst.PlaySound(1);
				showPopupWindow = false;
				if (popupMessageNo != string.Empty)
				{
					// The flag is set before the message is sent, so the quit method and the
					// greyed-out controls see it.
					if (popupMessageNo == "QuitToMainMenu2")
					{
						isQuitting = true;
					}
					SendMessage(popupMessageNo);
					popupMessageNo = string.Empty;
				}
			}
			if (GUI.Button(popupYesRect, " ", mySkin.GetStyle("yesButton")))
			{
				AudioController.inst.PlaySound(1);
				showPopupWindow = false;
				if (popupMessageYes != string.Empty)
				{
					if (popupMessageYes == "QuitToMainMenu")
					{
						isQuitting = true;
					}
					if (popupMessageYes == "ResetGame")
					{
						isResetting = true;
					}
					SendMessage(popupMessageYes);
					popupMessageYes = string.Empty;
				}
			}
			GUI.backgroundColor = Color.white;
			GUI.enabled = false;
		}
		// The HUD draws while the backdrop is not fully opaque, fading in as the backdrop fades
		// out. Its matrix uses matrixAngle only, without offsetAngle or the globalPos x and y
		// offsets.
		if (showInGamePauseButton && pauseButtonImg && !(currentBGOpacity >= 1))
		{
			if (isQuitting || isResetting)
			{
				GUI.enabled = false;
			}
			quat.eulerAngles = new Vector3(0, 0, matrixAngle);
			matpos = new Vector3(Mathf.Round(Screen.width * 0.5f), Mathf.Round(Screen.height * 0.5f), globalPos.z);
			GUI.matrix = Matrix4x4.TRS(matpos, quat, globalScale);
			guiMatrix = GUI.matrix;
			{
				var color = GUI.color;
				color.a = 1 - currentBGOpacity;
				GUI.color = color;
			}
			if (isIPad)
			{
				// While the HUD is faded or a menu is open, the button is drawn but clicks are
				// ignored. A click starts the pause locally and, when connected, on all peers by a
				// buffered RPC.
				if (GUI.color.a < 1 || mainMenuOn || pauseMenuOn)
				{
					GUI.Button(pauseButtonRectLarge, " ", mySkin.GetStyle("ButtonPauseLarge"));
				}
				else
					if (GUI.Button(pauseButtonRectLarge, " ", mySkin.GetStyle("ButtonPauseLarge")) && !pauseButtonBusy)
					{
						AudioController.inst.PlaySound(1);
						StartCoroutine(ShowPauseMenu());
						if (Network.peerType != NetworkPeerType.Disconnected && Network.connections.Length > 0)
							networkView.RPC("ShowPauseMenu", RPCMode.AllBuffered, new object[0]);
					}
				UpdateLevelTime();
				GUI.Label(timeRectLarge, timeText);
				{
					// The alpha returns to 1 before the score images, so the digits are drawn
					// fully opaque even while the HUD fades.
					var color = GUI.color;
					color.a = 1;
					GUI.color = color;
				}
				GUI.DrawTexture(scoreLeftRectLarge, ScoreLeftImg);
				GUI.DrawTexture(scoreRightRectLarge, ScoreRightImg);
			}
			else
			{
				if (GUI.color.a < 1 || mainMenuOn || pauseMenuOn)
				{
					GUI.Button(pauseButtonRect, " ", mySkin.GetStyle("ButtonPause"));
				}
				else
					if (GUI.Button(pauseButtonRect, " ", mySkin.GetStyle("ButtonPause")) && !pauseButtonBusy)
					{
						AudioController.inst.PlaySound(1);
						StartCoroutine(ShowPauseMenu());
						if (Network.peerType != NetworkPeerType.Disconnected && Network.connections.Length > 0)
							networkView.RPC("ShowPauseMenu", RPCMode.AllBuffered, new object[0]);
					}
				UpdateLevelTime();
				GUI.Label(timeRect, timeText);
				{
					var color = GUI.color;
					color.a = 1;
					GUI.color = color;
				}
				GUI.DrawTexture(scoreLeftRect, ScoreLeftImg);
				GUI.DrawTexture(scoreRightRect, ScoreRightImg);
			}
		}
		// Goal banners are hidden while the pause menu is open.
		if (ShowScoreLeft)
		{
			if (!pauseMenuOn)
				GUI.DrawTexture(AwayScoredRect, AwayScoredImg);
		}
		if (ShowScoreRight)
		{
			if (!pauseMenuOn)
				GUI.DrawTexture(HomeScoredRect, HomeScoredImg);
		}
		// The lost-connection title shows for as long as QuitToMainMenu3 holds ShowLost.
		if (ShowLost)
			GUI.DrawTexture(HomeScoredRect, ConnLostImg);
		//FADER
		GUI.matrix = Matrix4x4.identity;
		if (!(currentFaderOpacity <= 0))
		{
			{
				var color = GUI.color;
				color.a = currentFaderOpacity;
				GUI.color = color;
			}
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), faderImg);
			{
				var color = GUI.color;
				color.a = 1;
				GUI.color = color;
			}
		}
	}

	/// <summary>
	/// Each frame this handles the Escape key, wraps the angle, decides landscape or portrait
	/// layout, turns and moves cameras, starts device rotations and reacts to scale or screen-size
	/// changes.
	/// </summary>
	public virtual void Update()
	{
		//show menu of esc key is pressed
		if (!mainMenuOn && !pauseMenuOn && Input.GetKeyUp("escape"))
		{
			StartCoroutine_Auto(ShowPauseMenu());
		}
		currentTime = Time.timeScale;
		//rotate GUI elements
		matrixAngleClamped = matrixAngle;
		while (matrixAngleClamped < 0)
		{
			matrixAngleClamped += 360;
		}
		while (matrixAngleClamped > 360)
		{
			matrixAngleClamped -= 360;
		}
		//detect orientation: set alpha values for in-game GUI accordingly
		if (Screen.width > 480 * scaleFactor && Screen.height > 480 * scaleFactor || (Screen.width < 480 * scaleFactor && (matrixAngleClamped > 45 && matrixAngleClamped < 135 || matrixAngleClamped > 225 && matrixAngleClamped < 315) || Screen.height < 480 * scaleFactor && (matrixAngleClamped <= 45 || matrixAngleClamped >= 135 && matrixAngleClamped <= 225 || matrixAngleClamped >= 315)))
		{
			orientationIsLandscape = true;
		}
		else
		{
			orientationIsLandscape = false;
		}
		//rotate cameras
		if (rotateCamerasWithMatrixAngle)
		{
			for (var cam = 0; cam < cams.Length; cam++)
			{
				if (cams[cam])
				{
					var angles = cams[cam].transform.eulerAngles;
					angles.z = matrixAngleClamped;
					cams[cam].transform.eulerAngles = angles;
				}
				else
				{
					print("cam missing!");
				}
			}
		}
		//move cameras
		if (moveCameras)
		{
			for (var cam = 0; cam < specialCams.Length; cam++)
			{
				if (specialCams[cam])
				{
					if (currentDeviceOrientation == DeviceOrientation.LandscapeLeft)
					{
						specialCams[cam].transform.position = Vector3.Lerp(specialCams[cam].transform.position, new Vector3(0, 3, camLeft), 0.05f);
					}
					if (currentDeviceOrientation == DeviceOrientation.LandscapeRight)
					{
						specialCams[cam].transform.position = Vector3.Lerp(specialCams[cam].transform.position, new Vector3(0, 3, camRight), 0.05f);
					}
				}
				else
				{
					print("cam missing!");
				}
			}
		}
		// Face-up, face-down and unknown readings never rotate the GUI. The step is the current
		// orientation's offset minus the target's. Example: with the screen in LandscapeLeft,
		// moving from PortraitUpsideDown (270) to LandscapeLeft (0) gives 270, wrapped to -90 so
		// the GUI turns the short way.
		if (!rotationBusy && currentDeviceOrientation != Input.deviceOrientation && (Input.deviceOrientation != DeviceOrientation.Unknown && Input.deviceOrientation != DeviceOrientation.FaceDown && Input.deviceOrientation != DeviceOrientation.FaceUp))
		{
			float currentAngleOffset = 0;
			if (currentDeviceOrientation == DeviceOrientation.Portrait)
			{
				currentAngleOffset = PortraitAngleOffset;
			}
			else if (currentDeviceOrientation == DeviceOrientation.PortraitUpsideDown)
			{
				currentAngleOffset = PortraitUpsideDownAngleOffset;
			}
			else if (currentDeviceOrientation == DeviceOrientation.LandscapeLeft)
			{
				currentAngleOffset = LandscapeLeftAngleOffset;
			}
			else if (currentDeviceOrientation == DeviceOrientation.LandscapeRight)
			{
				currentAngleOffset = LandscapeRightAngleOffset;
			}

			if (Input.deviceOrientation == DeviceOrientation.Portrait)
			{
				currentAngleOffset -= PortraitAngleOffset;
			}
			else if (Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown)
			{
				currentAngleOffset -= PortraitUpsideDownAngleOffset;
			}
			else if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
			{
				currentAngleOffset -= LandscapeLeftAngleOffset;
			}
			else if (Input.deviceOrientation == DeviceOrientation.LandscapeRight)
			{
				currentAngleOffset -= LandscapeRightAngleOffset;
			}
			//prevent more than 180 and less than -180 angles to get an animation that warps around the circle
			if (currentAngleOffset > 180)
			{
				currentAngleOffset -= 360;
			}
			if (currentAngleOffset < -180)
			{
				currentAngleOffset += 360;
			}
			StartCoroutine_Auto(RotateScreenTo(matrixAngle + currentAngleOffset, 0.4f, Input.deviceOrientation));
		}
		// A scaleFactor changed from outside triggers a resource reload. Here 1.5 already selects
		// the 200-percent folder.
		if (scaleFactor != prevScaleFactor)
		{
			var gui_path = resourcePath100Percent;
			if (scaleFactor >= 1.5f)
			{
				gui_path = resourcePath200Percent;
			}
			LoadResourcesAndScaleRects(gui_path, scaleFactor);
		}
		// Rescales the HUD rects whenever the screen size differs from the size they were last
		// scaled for.
		if (pauseRectHeight != Screen.height || pauseRectWidth != Screen.width)
		{
			CalculatePauseRect();
		}
	}

	public virtual void OnLevelWasLoaded()
	{
		print("OnLevelWasLoaded!");
	}

	/// <summary>
	/// Saves changed settings and destroys the spawned match pieces on exit.
	/// </summary>
	public virtual void OnApplicationQuit()
	{
		print("ApplictionQuit");
		SaveSettings();
		Destroy(ballClone);
		for (var i = 0; i < RodListL.Length; i++)
		{
			Destroy(RodListL[i]);
		}
		for (var i = 0; i < RodListR.Length; i++)
		{
			Destroy(RodListR[i]);
		}
	}

	/// <summary>
	/// Sets the static instance to a FoosballGUI found in the scene and logs a message when none
	/// exists.
	/// </summary>
	public virtual void Main()
	{
		instance = (FoosballGUI)UnityEngine.Object.FindObjectOfType(typeof(FoosballGUI));
		if (instance == null)
		{
			UnityEngine.Debug.Log("Could not locate a GUI object. You have to have exactly one GUI in the scene.");
		}
	}
}
