/// <summary>
/// Six saved integers, written to and read from JSON by MainController.
/// </summary>
[System.Serializable]
public class MainSaveData
{
	public int totalScore;
	public int topScore;
	public int topScoreHard;
	public int topScoreZen;
	public int oldScore;
	public int coin;
}
