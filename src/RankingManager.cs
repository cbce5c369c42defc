/*
 * Reports a score to the HARD board in HARD mode and to the leaderboard board otherwise. Nothing
 * is sent in ZEN mode or when the chosen board is "NONE".
 */
using UnityEngine;

public class RankingManager
{
	public void ReportScore(int score)
	{
		MainController main = MainController.Instance;
		string board = main.CurPlayer.leaderBordID;
		if(main.CurMode == ModeType.HARD) board = main.CurPlayer.hardBordID;
		if(main.CurMode == ModeType.ZEN || board == "NONE") return;

		Social.ReportScore(score, board, null);
	}
}
