/*
 * Plays one HARD round through the scene that Scene.Load builds, calling the score, coin, feed and
 * pause controls in the order a game would. After each step, Show runs half a second of tween
 * frames and then prints the active UI tree. Each printout therefore shows where the animations
 * have got to. Quitting at the end writes the save file, and the last line prints what was saved.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// The start: the scene loads, then one round as the game plays it, with what shows after each step.
GameObject main = Scene.Load();
MainController controller = main.GetComponent<MainController>();
ScoreController score = main.transform.Find("Score").GetComponent<ScoreController>();
Button pause = main.transform.Find("Score/Pauses").GetComponent<Button>();
Show("Start (saved data in " + Application.persistentDataPath + ")");

// The board IDs are set before the round so that the leaderboard report made during GameOver names
// a board.
controller.CurMode = ModeType.HARD;
controller.CurPlayer.leaderBordID = "arcade.board";
controller.CurPlayer.hardBordID = "hard.board";
score.Reset();
Show("HARD mode");

controller.IsBegin = true;
score.BeginGame();
Show("BeginGame");

score.AddScore(score.TargetTopScore + 50, controller.UIColor.ORANGE);
Show("AddScore past the top score");

score.AddCoin(3, true);
Show("AddCoin 3 with the counter");

controller.UITextMaker.Display(new Sprite { name = "icon" }, "Nice shot");
controller.UITextMaker.DisplaySP("Bonus stage");
Show("A feed message and a special message");

pause.onClick.Invoke();
Show("Pause clicked");
pause.onClick.Invoke();
Show("Pause clicked again");

score.GameOver();
Show("GameOver");
Scene.Frames(4);
score.Reset();
Show("4 seconds later, Reset");

main.SendMessage("OnApplicationQuit");
Console.WriteLine("saved: top " + score.TopScoreHard + " (HARD), coins " + score.CoinCount);

// what shows: every active object under Main that holds a text, or a feed message on screen
void Show(string step)
{
	// Half a second of tween frames lets the step's animations move before the tree prints.
	Scene.Frames(0.5f);
	Console.WriteLine("== " + step + (controller.IsPause ? " [paused]" : ""));
	Print(main.transform, "");
}

void Print(Transform parent, string path)
{
	foreach(Transform child in parent)
	{
		// An inactive object is skipped along with its whole subtree, so nothing hidden ever
		// prints.
		if(!child.gameObject.activeSelf) continue;
		RectTransform rect = child as RectTransform;
		string name = path + child.gameObject.name;
		Graphic graphic = child.GetComponent<Graphic>();
		// A feed message prints as one line with its text and place, and only while it is within
		// 500 units of the centre on x. The tests expect 500 or -500 once a message has left the
		// screen.
		if(child.GetComponent<TextController>() != null)
		{
			if(Math.Abs(rect.anchoredPosition3D.x) < 500) Console.WriteLine("  " + name + " \"" + child.GetComponentInChildren<Text>().text + "\" at " + rect.anchoredPosition3D);
			continue;
		}
		if(graphic != null) Console.WriteLine("  " + name + (graphic is Text ? " \"" + ((Text)graphic).text + "\" " : " ") + graphic.color);
		Print(child, name + "/");
	}
}
