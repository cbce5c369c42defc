/*
 * Awake publishes this controller for static access. Start gathers the child ScoreController,
 * TextMaker and SoundMaker, creates the helper objects, reads saved scores from a JSON file in the
 * persistent data folder and passes them to ScoreController.Init. OnApplicationQuit writes the
 * scores and coins back to the same file. The controller also holds the round's flags (mode,
 * training, begun, paused), which other code reads through properties.
 */
using UnityEngine;
using System.IO;

public class MainController : MonoBehaviour
{
	protected const string SAVE_FILE = "MainSaveData.json";

	/// <summary>
	/// Each MainController that wakes overwrites this, so after the tests load a second scene,
	/// RankingManager reads the newer controller.
	/// </summary>
	protected static MainController _instance;
	public static MainController Instance { get { return _instance; } }

	protected ScoreController _scoreController;
	protected TextMaker _textMaker;
	protected SoundMaker _soundMaker;
	protected RankingManager _ranking;
	protected CameraController _mainCamera;
	protected TransManager _transManager;
	protected UIColor _uiColor;

	protected ModeType _curMode;
	protected bool _isTraining;
	protected bool _isBegin;
	protected bool _isPause;
	protected PlayerData _curPlayer = new PlayerData();

	public ModeType CurMode { get { return _curMode; } set { _curMode = value; } }
	public bool IsTraining { get { return _isTraining; } set { _isTraining = value; } }
	public bool IsBegin { get { return _isBegin; } set { _isBegin = value; } }
	/// <summary>
	/// Read-only here; only PauseGame changes it.
	/// </summary>
	public bool IsPause { get { return _isPause; } }
	public PlayerData CurPlayer { get { return _curPlayer; } set { _curPlayer = value; } }

	public TextMaker UITextMaker { get { return _textMaker; } }
	public SoundMaker SoundMaker { get { return _soundMaker; } }
	public RankingManager Ranking { get { return _ranking; } }
	public CameraController MainCamera { get { return _mainCamera; } }
	public TransManager TransManager { get { return _transManager; } }
	public UIColor UIColor { get { return _uiColor; } }

	/// <summary>
	/// Combined on each read, so a changed persistentDataPath, as the tests set it, applies to the
	/// next load or save.
	/// </summary>
	protected string SavePath { get { return Path.Combine(Application.persistentDataPath, SAVE_FILE); } }

	void Awake()
	{
		_instance = this;
	}

	void Start()
	{
		_scoreController = GetComponentInChildren<ScoreController>();
		_textMaker = GetComponentInChildren<TextMaker>();
		_soundMaker = GetComponentInChildren<SoundMaker>();
		_ranking = new RankingManager();
		_mainCamera = new CameraController();
		_transManager = new TransManager();
		_uiColor = new UIColor();

		MainSaveData data = new MainSaveData();
		// With no file, every field stays 0. The file that OnApplicationQuit writes round-trips
		// the same six fields.
		if(File.Exists(SavePath)) data = JsonUtility.FromJson<MainSaveData>(File.ReadAllText(SavePath));

		_textMaker.Init();
		_scoreController.Init(data);
	}

	void OnApplicationQuit()
	{
		MainSaveData data = new MainSaveData();
		data.totalScore = _scoreController.TotalScore;
		data.topScore = _scoreController.TopScore;
		data.topScoreHard = _scoreController.TopScoreHard;
		data.topScoreZen = _scoreController.TopScoreZen;
		data.oldScore = _scoreController.OldScore;
		data.coin = _scoreController.CoinCount;
		File.WriteAllText(SavePath, JsonUtility.ToJson(data));
	}

	public void PauseGame(bool isPause)
	{
		_isPause = isPause;
	}
}
