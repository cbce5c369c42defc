/*
 * Builds the Main hierarchy by hand, under the child names and paths that the scripts and tests
 * look up with Find, and fills the public fields the scripts need: the prefabs, the sound clips
 * and the added-score text. Load ends by sending Awake and then Start, so MainController sets its
 * instance before its Start finds the children and calls their Init. Frames drives time by ticking
 * DOTween.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

// Unity's part: the scene's objects under the names that the scripts find, Awake and Start, and the frames.
public class Scene
{
	protected const float FRAME = 1 / 60f;

	public static GameObject Load()
	{
		GameObject main = new GameObject("Main");
		main.AddComponent<MainController>();

		GameObject score = Child(main, "Score");
		score.AddComponent<ScoreController>();
		score.AddComponent<AddScoreMaker>().textAdd = Child(score, "TextAdd").AddComponent<Text>();
		Child(score, "TextTop").AddComponent<Text>();
		Child(score, "TextTopHead").AddComponent<Text>().text = "TOP";
		Child(score, "TextScore").AddComponent<Text>();
		Child(Child(score, "Coins"), "TextCoin").AddComponent<Text>();
		Child(score, "TextCoinAdd").AddComponent<Text>();
		Child(score, "ImgCoinAdd").AddComponent<Image>();
		GameObject pauses = Child(score, "Pauses");
		pauses.AddComponent<Button>();
		Child(pauses, "BG").AddComponent<Image>();
		Child(pauses, "ImagePause").AddComponent<Image>();
		Child(pauses, "ImagePlay").AddComponent<Image>();
		GameObject tags = Child(score, "ModeTags");
		Child(tags, "ImgBg").AddComponent<Image>();
		Child(tags, "Text").AddComponent<Text>();

		TextMaker maker = Child(main, "Texts").AddComponent<TextMaker>();
		maker.prefab = Prefab("Message");
		maker.prefabSP = Prefab("MessageSP");
		maker.prefabWord = Prefab("Word");

		GameObject sound = Child(main, "Sound");
		sound.AddComponent<AudioSource>();
		SoundMaker soundMaker = sound.AddComponent<SoundMaker>();
		soundMaker.seNewBestIngame = new AudioClip { name = "seNewBestIngame" };
		soundMaker.seShortageCoin = new AudioClip { name = "seShortageCoin" };

		// Awake and Start reach only Main's own components, since SendMessage goes no deeper. The
		// children are set up through the Init calls in MainController.Start.
		main.SendMessage("Awake");
		main.SendMessage("Start");
		return main;
	}

	public static void Frames(float seconds)
	{
		// Ticks in steps of 1/60 s while the elapsed time is below seconds. Frames(0.5f) ticks
		// about 30 times, the exact count resting on float rounding, and Frames(0) ticks none.
		for(float time = 0; time < seconds; time += FRAME) DOTween.Tick(FRAME);
	}

	protected static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		return go;
	}

	/// <summary>
	/// All three prefabs get the same icon, background and text children, so they share one layout.
	/// They hang under no parent, so they stay out of Main's tree.
	/// </summary>
	protected static GameObject Prefab(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<TextController>();
		Child(go, "ImgIcon").AddComponent<Image>();
		Child(go, "ImgBg").AddComponent<Image>();
		Child(go, "Text").AddComponent<Text>();
		return go;
	}
}
