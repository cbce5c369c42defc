/*
 * Manages a stack of notice panels: a pool of four ordinary panels used in turn, one special panel
 * and one word banner, all created under this object in Init. Display brings the next pool panel
 * in at the head and pushes older visible ones down a row of -64, hiding any that are already two
 * rows down. DisplayWord shows the banner and moves the pool's rows one step lower to make room. A
 * shared 3.5 s timer, restarted by most displays, ends in HideAll, which restores the pool's
 * normal rows and slides everything out.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class TextMaker : MonoBehaviour
{
	/// <summary>
	/// The pool holds MAX_COUNT + 1 panels, so a panel hidden at a down count of 2 can be reused
	/// before its turn comes back.
	/// </summary>
	protected const int MAX_COUNT = 3;
	protected const float DOWN_DISTANCE = -64;
	protected const float DISPLAY_DURATION = 3.5f;

	protected MainController _main;

	public GameObject prefab;
	public GameObject prefabSP;
	public GameObject prefabWord;
	protected TextController _textSP;
	protected TextController _textWord;
	/// <summary>
	/// Index of the pool panel that the next Display brings in, cycling 0 to 3.
	/// </summary>
	protected int _textHead;

	protected Vector3 DISPLAY_POS = new Vector3(0, -145, 0);
	protected Vector3 HIDE_POS = new Vector3(500, -145, 0);

	protected List<TextController> _textList = new List<TextController>();
	protected Sequence _seq;

	public void Reset()
	{
		if(_seq != null) _seq.Kill(false);
		HideAll();
	}

	public void Init()
	{
		_main = MainController.Instance;
		for(int i = 0; i < (MAX_COUNT + 1); i++) CreateText(prefab, false, false);
		CreateText(prefabSP, true, false);
		CreateText(prefabWord, false, true);
	}

	protected void CreateText(GameObject targetPrefab, bool isSP, bool isWord)
	{
		GameObject go = GameObject.Instantiate(targetPrefab);
		go.transform.SetParent(transform);
		TextController tc = go.GetComponent<TextController>();

		tc.SetPositions(DISPLAY_POS, HIDE_POS);
		tc.Init();
		if(isSP)
		{
			// The special panel has its own row at y = 260, adjusted by the top and bottom offsets
			// when IsX is set. It hides to x = -500, the opposite side from the pool's +500.
			float yPos = 260;
            if (_main.MainCamera.IsX)
            {
		        yPos -= _main.TransManager.IPHONEX_TOP_POSITION;
		        yPos += _main.TransManager.IPHONEX_BUTTOM_POSITION;
            }
			tc.SetPositions(new Vector3(0, yPos, 0), new Vector3(-500, yPos, 0));
			_textSP = tc;
		}else if(isWord)
		{
			_textWord = tc;
		}else{
			_textList.Add(tc);
		}
	}

	public void Display(Sprite icon, string txt)
	{
		foreach(TextController tc in _textList)
		{
			// The head panel is found by reference. Every other pool panel is pushed, hidden or
			// skipped by its down count.
			if(tc == _textList[_textHead])
			{
				tc.Display(icon, txt, true, true);
			}else
			{
				// ダウンカウント2になっているものは非表示
				if(tc.DownCount >= 2)
				{
					tc.MoveHide();
				// ダウンカウントまだのものはそのまま(HIDEに行く前のものは何もしない)
				}else if(tc.DownCount == -1)
				{

				// 他はダウンする
				}else{
					tc.MoveDown(DOWN_DISTANCE, true);
				}
			}
		}

		_textHead++;
		if(_textHead == (MAX_COUNT + 1)) _textHead = 0;

		// The auto-hide timer runs only once the game has begun.
		if(_main.IsBegin) StartTimeCount();
	}

	public void DisplaySP(string txt)
	{
		_textSP.DisplaySP(txt, false, _main.UIColor.ORANGE, true, false);
		if(_main.IsBegin) StartTimeCount();
	}

	public void DisplayWord(string txt, bool autoHide, bool isFlush, Color c, bool overRide)
	{
		// The word banner always keeps its icon.
		_textWord.DisplaySP(txt, isFlush, c, overRide, true);
		DownTexts();

		if(autoHide) 
		{
			StartTimeCount();
		}else{
			// Without auto-hide the timer is cancelled, so the banner stays until HideAll or
			// Reset.
			if(_seq != null) _seq.Kill(false);
		}
	}

	public void DownTexts()
	{
		// The shifted positions are stored in every pool panel, so later displays also appear one
		// row lower until HideAll restores them. MoveDown is called without counting, so down
		// counts stay the same.
		Vector3 disPos = DISPLAY_POS;
		disPos.y += DOWN_DISTANCE;
		Vector3 hidePos = HIDE_POS;
		hidePos.y += DOWN_DISTANCE;
		foreach(TextController tc in _textList)
		{
			tc.SetPositions(disPos, hidePos);
			// ダウンカウントまだのものはそのまま(HIDEに行く前のものは何もしない)
			if(tc.DownCount == -1) continue;

			tc.MoveDown(DOWN_DISTANCE, false);
		}
	}

	protected void StartTimeCount()
	{
		if(_seq != null) _seq.Kill(false);

		Sequence seq = DOTween.Sequence();
		seq.OnComplete(()=> {
			HideAll();
		});
		seq.AppendInterval(DISPLAY_DURATION);
		_seq = seq;
		_seq.Play();
	}

	public void HideAll(bool spHide = true)
	{
		// Passing false keeps the special panel up. The word banner is always hidden.
		if(_seq != null) _seq.Kill(false);

		foreach(TextController tc in _textList)
		{
			tc.SetPositions(DISPLAY_POS, HIDE_POS);
			// ダウンカウントまだのものはそのまま(HIDEに行く前のものは何もしない)
			if(tc.DownCount == -1) continue;

			tc.MoveHide();
		}

		if(spHide) _textSP.MoveHide();
		_textWord.MoveHide();
	}
}
