/*
 * xUnit tests that drive the scene Scene.Load builds and judge only by what shows: texts, active
 * flags, colours, anchored positions and the lines printed to the console. The constructor gives
 * each test its own save folder, a 750×1334 screen and captured console output, then loads the
 * scene. Tests move time forward with Scene.Frames and look objects up by their scene paths.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// What the game does, through the scene that the example loads, then the rules it rests on.
public class GameTests
{
	protected StringWriter _output = new StringWriter();
	protected GameObject _main;
	protected MainController _controller;
	protected ScoreController _score;
	protected TextMaker _maker;

	public GameTests()
	{
		// A fresh folder keeps earlier tests' save files out. The resolution is reset because
		// Screen is static and the iPhone X test changes it.
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		Screen.SetResolution(750, 1334, false);
		Console.SetOut(_output);
		Load();
	}

	protected void Load()
	{
		_main = Scene.Load();
		Scene.Frames(0.5f);
		_controller = _main.GetComponent<MainController>();
		_score = Get<ScoreController>("Score");
		_maker = Get<TextMaker>("Texts");
	}

	protected T Get<T>(string path) where T : Component
	{
		return _main.transform.Find(path).GetComponent<T>();
	}

	protected bool Shows(string path)
	{
		return _main.transform.Find(path).gameObject.activeSelf;
	}

	// the feed's messages in the order TextMaker makes them: four messages, the special message, the banner
	protected RectTransform Feed(int index)
	{
		return (RectTransform)_maker.transform.Cast<Transform>().ElementAt(index);
	}

	protected Vector3 At(int index)
	{
		return Feed(index).anchoredPosition3D;
	}

	protected string TextOf(string path)
	{
		return Get<Text>(path).text;
	}

	protected Text Word { get { return Feed(5).GetComponentInChildren<Text>(); } }

	protected void Click()
	{
		Get<Button>("Score/Pauses").onClick.Invoke();
	}

	protected void PlayRound(ModeType mode, int score)
	{
		_controller.CurMode = mode;
		_score.Reset();
		_score.BeginGame();
		_score.AddScore(score, default);
		_score.GameOver();
	}

	/// <summary>
	/// Steps one second frame by frame. It returns true only if the target was hidden in some frame
	/// and shows again at the end, which is a blink rather than a plain show or hide.
	/// </summary>
	protected bool Flashes(Transform target)
	{
		bool hidden = false;
		for(int i = 0; i < 60; i++)
		{
			Scene.Frames(1 / 60f);
			hidden |= !target.gameObject.activeSelf;
		}
		return hidden && target.gameObject.activeSelf;
	}

	[Fact]
	public void Start_ShowsTheTopScoreAndCoinsWithNoPauseButton()
	{
		Assert.Equal("0", TextOf("Score/TextTop"));
		Assert.Equal("0", TextOf("Score/TextScore"));
		Assert.Equal("0", TextOf("Score/Coins/TextCoin"));
		Assert.False(Shows("Score/Pauses"));
		Assert.False(Shows("Score/TextCoinAdd"));
		Assert.False(Shows("Score/ImgCoinAdd"));
		Assert.False(Shows("Score/ModeTags"));
	}

	[Fact]
	public void SavedData_TheNextStartShowsThem()
	{
		ModeType[] modes = { ModeType.ARCADE, ModeType.HARD, ModeType.ZEN };
		// Scores 10, 20 and 30 in ARCADE, HARD and ZEN, so after the reload OldScore is the last
		// round's 30 and TotalScore is the sum, 60.
		for(int i = 0; i < 3; i++) PlayRound(modes[i], 10 * (i + 1));
		_score.AddCoin(7);
		_main.SendMessage("OnApplicationQuit");

		Load();
		Assert.Equal("7", TextOf("Score/Coins/TextCoin"));
		Assert.Equal(30, _score.OldScore);
		Assert.Equal(60, _score.TotalScore);
		for(int i = 0; i < 3; i++)
		{
			_controller.CurMode = modes[i];
			_score.Reset();
			Assert.Equal((10 * (i + 1)).ToString(), TextOf("Score/TextTop"));
		}
	}

	[Fact]
	public void Round_BeginGameOverContinueAndReset()
	{
		// Names the board that the report checked below must print.
		_controller.CurPlayer.leaderBordID = "arcade";
		// This coin counter is expected to be hidden once BeginGame runs.
		_score.AddCoin(1, true);
		_score.BeginGame();
		Assert.True(Shows("Score/Pauses"));
		Assert.False(Shows("Score/TextCoinAdd"));
		_score.AddScore(60, default);
		_score.GameOver();
		Assert.False(Shows("Score/TextAdd"));
		Assert.Equal(60, _score.OldScore);
		Assert.Contains("leaderboard arcade: 60", _output.ToString());
		Assert.False(Shows("Score/Pauses"));
		_score.Continue();
		Assert.True(Shows("Score/Pauses"));
		_score.Reset();
		Assert.Equal("0", TextOf("Score/TextScore"));
		Assert.Equal("60", TextOf("Score/TextTop"));
	}

	[Fact]
	public void Score_AddScoreBumpsAndANewBestFlashesTheBanner()
	{
		_score.BeginGame();
		// This message starts at y -145; the check on its y below shows the banner pushing it 64
		// lower.
		_maker.Display(null, "feed");
		Scene.Frames(0.5f);
		_score.AddScore(60, _controller.UIColor.ORANGE);
		Scene.Frames(1 / 60f);
		Assert.Equal("60", TextOf("Score/TextScore"));
		Assert.True(Get<Text>("Score/TextScore").rectTransform.localScale.x > 1);
		Assert.Equal("+60", TextOf("Score/TextAdd"));
		Assert.Equal(_controller.UIColor.ORANGE, Get<Text>("Score/TextAdd").color);
		Assert.True(Shows("Score/TextAdd"));

		// A score of 60 beats the loaded top of 0, so the banner blinks NEW TOP.
		Assert.True(Flashes(Feed(5)));
		Assert.Equal("NEW TOP", Word.text);
		Assert.Equal(_controller.UIColor.MAZENTA, Word.color);
		Assert.Equal(-145 - 64, At(0).y);
		Assert.Contains("sound: seNewBestIngame", _output.ToString());
	}

	[Fact]
	public void Coins_TheCounterShowsWithItsIconLeftOfIt()
	{
		_score.AddCoin(2);
		Assert.False(Shows("Score/TextCoinAdd"));
		_score.AddCoin(3, true);
		Scene.Frames(1 / 60f);
		Text coin = Get<Text>("Score/Coins/TextCoin");
		Text counter = Get<Text>("Score/TextCoinAdd");
		Assert.Equal("5", coin.text);
		Assert.True(coin.rectTransform.localScale.x > 1);
		Assert.Equal("3", counter.text);
		Assert.True(Shows("Score/TextCoinAdd"));
		Assert.True(Shows("Score/ImgCoinAdd"));
		float iconX = Get<Image>("Score/ImgCoinAdd").rectTransform.anchoredPosition3D.x;
		// The icon lies left of the counter's left edge: the counter's x minus 20, the preferred
		// width of "3".
		Assert.True(iconX < counter.rectTransform.anchoredPosition3D.x - counter.preferredWidth);
	}

	[Fact]
	public void Pause_AClickPausesAndTheNextResumes()
	{
		_controller.CurMode = ModeType.HARD;
		_score.Reset();
		_score.BeginGame();
		_score.AddScore(10, default);
		Scene.Frames(0.2f);
		Assert.False(Shows("Score/ModeTags"));
		Assert.False(Shows("Score/Pauses/ImagePlay"));

		// The same checks run for a pause and then a resume. The first click also hides the "+N"
		// text still showing from AddScore.
		foreach(bool isPause in new bool[] { true, false })
		{
			Click();
			Assert.False(Shows("Score/TextAdd"));
			Scene.Frames(0.5f);
			Assert.Equal(isPause, _controller.IsPause);
			Assert.Equal(isPause ? _controller.UIColor.MAZENTA : _controller.UIColor.BLACK, Get<Image>("Score/Pauses/BG").color);
			Assert.Equal(isPause, Shows("Score/Pauses/ImagePlay"));
			Assert.Equal(!isPause, Shows("Score/Pauses/ImagePause"));
			Assert.Equal(isPause, Shows("Score/ModeTags"));
		}
		// After the resume, the hidden tag sits off screen at x -500.
		Assert.Equal(-500, Get<RectTransform>("Score/ModeTags").anchoredPosition3D.x);
	}

	[Fact]
	public void Modes_HardAndZenShowTheirColourAndTag()
	{
		foreach(ModeType mode in new ModeType[] { ModeType.HARD, ModeType.ZEN })
		{
			_controller.CurMode = mode;
			_score.Reset();
			Color color = mode == ModeType.HARD ? _controller.UIColor.HARD : _controller.UIColor.ZEN;
			foreach(string path in new string[] { "TextTop", "TextTopHead", "TextScore", "ModeTags/Text" })
			{
				Assert.Equal(color, Get<Text>("Score/" + path).color);
			}
			Assert.Equal(color, Get<Image>("Score/ModeTags/ImgBg").color);
			Assert.Equal(mode.ToString(), TextOf("Score/ModeTags/Text"));
		}
		// On this screen the tag lands at (36, -190); the iPhone X test expects it 44 lower.
		_score.EnableModeTag(true, true);
		Scene.Frames(0.5f);
		Assert.True(Shows("Score/ModeTags"));
		Assert.Equal(new Vector3(36, -190, 0), Get<RectTransform>("Score/ModeTags").anchoredPosition3D);

		_controller.CurMode = ModeType.ARCADE;
		_score.Reset();
		Scene.Frames(0.5f);
		Assert.Equal(_controller.UIColor.BLACK, Get<Text>("Score/TextTop").color);
		Assert.False(Shows("Score/ModeTags"));
	}

	[Fact]
	public void Feed_ANewMessageMovesTheOthersDownAndTheyHideLater()
	{
		Sprite icon = new Sprite();
		_maker.DisplaySP("special");
		// Four messages half a second apart: the newest takes y -145 and pushes each older one
		// down 64. Message 2 ends at -209 and message 1 at -273, while message 0 has slid out to x
		// 500.
		for(int i = 0; i < 4; i++)
		{
			_maker.Display(icon, "message " + i);
			Scene.Frames(0.5f);
		}
		Assert.Equal(500, At(0).x);
		Assert.Equal(-145 - 128, At(1).y);
		Assert.Equal(-145 - 64, At(2).y);
		Assert.Equal(new Vector3(0, -145, 0), At(3));
		Assert.Equal("message 3", Feed(3).GetComponentInChildren<Text>().text);
		Assert.Equal(icon, Feed(3).Find("ImgIcon").GetComponent<Image>().sprite);
		// Before the round begins, a message stays: four seconds on it is still at x 0.
		Scene.Frames(4);
		Assert.Equal(0, At(3).x);
		// HideAll(false) sends the feed messages to x 500 but leaves the special message at x 0.
		_maker.HideAll(false);
		Scene.Frames(0.5f);
		Assert.Equal(500, At(3).x);
		Assert.Equal(0, At(4).x);

		// Once the round has begun, a message still shows after three seconds and is gone after
		// four; by then the special message is at x -500.
		_controller.IsBegin = true;
		_maker.Display(null, "begun");
		Scene.Frames(3);
		Assert.Equal(0, At(0).x);
		Scene.Frames(1);
		Assert.Equal(500, At(0).x);
		Assert.Equal(-500, At(4).x);
	}

	[Fact]
	public void SpecialMessageAndBanner_ShowInTheirColourAndPlace()
	{
		_maker.DisplaySP("Bonus");
		Scene.Frames(0.5f);
		// The special message sits at (0, 260) here; the iPhone X test expects (0, 250).
		Assert.Equal(new Vector3(0, 260, 0), At(4));
		Assert.Equal(_controller.UIColor.ORANGE, Feed(4).GetComponentInChildren<Text>().color);
		Assert.True(Shows("Texts/MessageSP/ImgIcon"));

		// A second banner with its third argument false leaves GO and its colour in place.
		_maker.DisplayWord("GO", true, true, _controller.UIColor.HARD, false);
		Assert.True(Flashes(Feed(5)));
		_maker.DisplayWord("NOT", true, false, default, false);
		Scene.Frames(0.5f);
		Assert.Equal("GO", Word.text);
		Assert.Equal(_controller.UIColor.HARD, Word.color);
		// About 4.7 s after GO, the banner is off at x 500 and the special message at x -500.
		Scene.Frames(3.2f);
		Assert.Equal(500, At(5).x);
		Assert.Equal(new Vector3(-500, 260, 0), At(4));

		_maker.DisplayWord("AGAIN", false, false, default, false);
		Scene.Frames(0.5f);
		Assert.Equal("AGAIN", Word.text);
		// With the last argument true, the banner stays: four seconds on, OVER is still at x 0.
		_maker.DisplayWord("OVER", false, false, default, true);
		Scene.Frames(4);
		Assert.Equal("OVER", Word.text);
		Assert.Equal(0, At(5).x);
		// This 39-character text is expected to hide the special message's icon.
		_maker.DisplaySP("a special message of over 16 characters");
		Scene.Frames(0.5f);
		Assert.False(Shows("Texts/MessageSP/ImgIcon"));
	}

	[Fact]
	public void NewBest_NotBelow50NorInTrainingAndOnceARound()
	{
		_score.BeginGame();
		_score.AddScore(40, default);
		_score.AddScore(40, default);
		_score.GameOver();
		Assert.Equal(80, _score.TopScore);

		_controller.IsTraining = true;
		_score.Reset();
		_score.BeginGame();
		_score.AddScore(100, default);
		Scene.Frames(0.5f);
		Assert.Equal("", Word.text);
		_score.GameOver();

		_controller.IsTraining = false;
		_score.Reset();
		_score.BeginGame();
		_score.AddScore(200, default);
		// Over all three rounds the new-best sound plays exactly once, and the training round
		// shows no banner text.
		Assert.Single(_output.ToString().Split('\n'), line => line.Contains("seNewBestIngame"));
	}

	[Fact]
	public void PauseButton_NotInTrainingGoneAfter30Pauses()
	{
		_controller.IsTraining = true;
		_score.BeginGame();
		Assert.False(Shows("Score/Pauses"));

		_controller.IsTraining = false;
		_score.BeginGame();
		// 58 clicks make 29 pauses and resumes. The 59th click is the 30th pause and the button
		// still shows; the resume after it hides the button.
		for(int i = 0; i < 29; i++)
		{
			Click();
			Click();
		}
		Click();
		Assert.True(Shows("Score/Pauses"));
		Click();
		Assert.False(Shows("Score/Pauses"));
		_score.Reset();
		_score.Continue();
		Assert.True(Shows("Score/Pauses"));
	}

	[Fact]
	public void Leaderboard_HardToItsBoardZenAndNoneNot()
	{
		_controller.CurPlayer.leaderBordID = "arcade";
		_controller.CurPlayer.hardBordID = "hard";
		PlayRound(ModeType.HARD, 10);
		PlayRound(ModeType.ZEN, 20);
		_controller.CurPlayer.leaderBordID = "NONE";
		PlayRound(ModeType.ARCADE, 30);
		// Only the HARD round reports: ZEN never does and the NONE board is skipped, so the output
		// is exactly that one line.
		Assert.Equal("leaderboard hard: 10" + Environment.NewLine, _output.ToString());
	}

	[Fact]
	public void IPhoneX_SpecialAndResultTagMoveByTheInsets()
	{
		// 1125×2436 counts as a tall screen, so the scene is built again for it. The special
		// message is expected 10 lower and the tag 44 lower.
		Screen.SetResolution(1125, 2436, false);
		Load();
		_controller.CurMode = ModeType.HARD;
		_maker.DisplaySP("special");
		_score.EnableModeTag(true, true);
		Scene.Frames(0.5f);
		Assert.Equal(new Vector3(0, 250, 0), At(4));
		Assert.Equal(new Vector3(36, -190 - 44, 0), Get<RectTransform>("Score/ModeTags").anchoredPosition3D);
	}
}
