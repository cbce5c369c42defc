/*
 * Drives the in-game score display: it keeps the round score, lifetime total, one best score per
 * mode and the coin count, writes them into UI texts, and plays DOTween scale pulses when they
 * change. Init must run first, because it looks up child objects by path, loads the saved values
 * and then calls Reset. A round then runs through Reset, BeginGame, repeated AddScore and AddCoin
 * calls, optional pause clicks and Continue, and finally GameOver. GameOver copies the score to
 * the previous-score field, reports it to the ranking and stores it as the mode's best if a new
 * best was flagged. The pause button has a limited number of uses per round, and whether it is
 * shown shifts the coin display sideways.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ScoreController : MonoBehaviour
{
	protected MainController _main;
	protected AddScoreMaker _addMaker;

	protected Vector3 _defaultScale;

	protected Sequence _scoreSeq;
	protected Sequence _coinSeq;

	protected Text _textTop;
	protected Text _textTopHead;
	protected Text _textScore;
	protected Text _textCoin;
	protected Text _textCoinAdd;
	protected Image _imageCoinAdd;
	protected RectTransform _coinsTrans;

	/// <summary>
	/// Remaining pause uses for the round. Reset sets it to 30 and each pause spends one. At zero,
	/// EnablePauseButton keeps the button hidden whatever it is asked.
	/// </summary>
	protected int _pauseCounter;
	protected RectTransform _pauseTrans;
	protected Image _pauseImgBG;
	protected GameObject _pauseImgPause;
	protected GameObject _pauseImgPlay;

	protected GameObject _goModeTag;
	protected RectTransform _modeTagTrans;
	/// <summary>
	/// Anchored position captured in Init. It is the slide-in target for the mode tag outside the
	/// result layout.
	/// </summary>
	protected Vector3 _modeTagDefPos;
	protected Image _imgTagBg;
	protected Text _textTag;

	/// <summary>
	/// Set the first time in a round that the score passes the mode's best. BeginGame clears it,
	/// and GameOver reads it to decide whether to write the best.
	/// </summary>
	protected bool _isNewBest;
	protected int _totalScore = 0;
	protected int _topScore = 0;
	protected int _topScoreHard = 0;
	protected int _topScoreZen = 0;
	/// <summary>
	/// Score of the last finished round: loaded from the save, then overwritten by GameOver.
	/// </summary>
	protected int _oldScore = 0;
	protected int _targetScore = 0;
	protected int _targetCoin = 0;
	/// <summary>
	/// Coins added this round with displayAddCount set, shown in the add-count text. BeginGame and
	/// Reset zero it.
	/// </summary>
	protected int _addCoin;

	public bool IsNewBest { get { return _isNewBest; } }
	public int TotalScore { get { return _totalScore; } }
	public int TopScore { get { return _topScore; } }
	public int TopScoreHard { get { return _topScoreHard; } }
	public int TopScoreZen { get { return _topScoreZen; } }

	/// <summary>
	/// Routes reads and writes to the best-score field of the current mode. Any other mode reads 0
	/// and ignores writes.
	/// </summary>
	public int TargetTopScore
	{
		get
		{
			if(_main.CurMode == ModeType.ARCADE) return _topScore;
			if(_main.CurMode == ModeType.HARD) return _topScoreHard;
			if(_main.CurMode == ModeType.ZEN) return _topScoreZen;
			return 0;
		}
		set
		{
			if(_main.CurMode == ModeType.ARCADE) _topScore = value;
			else if(_main.CurMode == ModeType.HARD) _topScoreHard = value;
			else if(_main.CurMode == ModeType.ZEN) _topScoreZen = value;
		}
	}

	public int OldScore { get { return _oldScore; } }
	public int Score { get { return _targetScore; } }
	public int CoinCount { get { return _targetCoin; } }
	public Vector3 CoinIconRectPos { get { return _coinsTrans.anchoredPosition3D; } }

	public void Init(MainSaveData loadData)
	{
		_main = MainController.Instance;

		_textTop = transform.Find ("TextTop").GetComponent<Text>();
		_textTopHead = transform.Find ("TextTopHead").GetComponent<Text>();
		_textScore = transform.Find ("TextScore").GetComponent<Text>();
		_textCoin = transform.Find ("Coins/TextCoin").GetComponent<Text>();
		_textCoinAdd = transform.Find ("TextCoinAdd").GetComponent<Text>();
		_imageCoinAdd = transform.Find ("ImgCoinAdd").GetComponent<Image>();
		_coinsTrans = transform.Find ("Coins").GetComponent<RectTransform>();

		_pauseTrans = transform.Find ("Pauses").GetComponent<RectTransform>();
		_pauseImgBG = transform.Find ("Pauses/BG").GetComponent<Image>();
		_pauseImgPause = transform.Find ("Pauses/ImagePause").gameObject;
		_pauseImgPlay = transform.Find ("Pauses/ImagePlay").gameObject;
		_pauseImgPlay.SetActive(false);

		Button button = _pauseTrans.GetComponentInChildren<Button>();
		button.onClick.AddListener(ClickPause);

		_modeTagTrans = transform.Find ("ModeTags").GetComponent<RectTransform>();
		_modeTagDefPos = _modeTagTrans.anchoredPosition3D;
		_goModeTag = _modeTagTrans.gameObject;
		_imgTagBg = _goModeTag.transform.Find ("ImgBg").GetComponent<Image>();
		_textTag = _goModeTag.transform.Find ("Text").GetComponent<Text>();

		// The score text's scale becomes the rest scale for every pulse, including those made by
		// AddScoreMaker, so this must run before _addMaker.Init.
		_defaultScale = _textScore.rectTransform.localScale;
		_addMaker = GetComponent<AddScoreMaker>();
		_addMaker.Init(_defaultScale);

		// load
		InitLoadData(loadData);
		// Reset runs after loading so that SwitchTextMode shows the loaded best of the current
		// mode.
		Reset();
	}

	protected void InitLoadData(MainSaveData loadData)
	{
		_totalScore = loadData.totalScore;
		_topScore = loadData.topScore;
		_topScoreHard = loadData.topScoreHard;
		_topScoreZen = loadData.topScoreZen;
		_oldScore = loadData.oldScore;
		_targetCoin = loadData.coin;
	}

	public void BeginGame()
	{
		_addCoin = 0;

		_isNewBest = false;
		SetActiveCoinAdd(false);

		// In training rounds the pause button stays hidden when the round starts.
		if(!_main.IsTraining)
		{
			EnablePauseButton(true);
		}
		EnableModeTag(false);
	}

	public void GameOver()
	{
		_addMaker.HideAll();
		_oldScore = _targetScore;

		_main.Ranking.ReportScore(_oldScore);

		EnablePauseButton(false);

		if(_isNewBest)
		{
			// The stored best changes only here, at round end. The on-screen best text is
			// refreshed only when SwitchTextMode runs again.
			TargetTopScore = _targetScore;
		}
	}

	public void Reset()
	{
		_targetScore = 0;
		_addCoin = 0;
		_pauseCounter = 30;

		SetActiveCoinAdd(false);
		SwitchTextMode();
		EnablePauseButton(false);
		EnableModeTag(true);
	}

	public void Continue()
	{
		EnablePauseButton(true);
	}

	protected void EnablePauseButton(bool val)
	{
		// An exhausted counter overrides a request to show the button. The coin row sits at x =
		// -120 beside the button and moves to x = -58 to take its place when the button is hidden.
		if(_pauseCounter <= 0) val = false;
		_pauseTrans.gameObject.SetActive(val);
		Vector3 pos = _coinsTrans.anchoredPosition3D;
		pos.x = -120;
		if(!val) pos.x = -58;
		_coinsTrans.anchoredPosition3D = pos;
	}

	public void SwitchTextMode()
	{
		SetText(true);
		SetTextColor();
	}

	public void EnableModeTag(bool isEnable, bool isRezult = false, float delay = 0)
	{
		// Arcade never shows the mode tag, so any request in that mode becomes a hide.
		if(_main.CurMode == ModeType.ARCADE)
		{
			isEnable = false;
		}

		Vector3 endPos;
		if(!isEnable)
		{
			// Hiding slides the tag to x = -500 over 0.1 s and deactivates it when the slide
			// completes.
			endPos = _modeTagTrans.anchoredPosition3D;
			endPos.x = -500;
			_modeTagTrans.DOAnchorPos3D(endPos, 0.1f).SetDelay(delay).SetEase(Ease.InCubic)
				.OnComplete(()=> {
					_goModeTag.SetActive(isEnable);
				});
		}else{
			_goModeTag.SetActive(isEnable);
			// The normal layout anchors top-left and returns to the captured default. The result
			// layout anchors middle-left at (36, -190), with y reduced by the top offset when the
			// camera reports IsX.
			if(!isRezult)
			{
				_modeTagTrans.anchorMin = new Vector2(0.0f, 1.0f);
				_modeTagTrans.anchorMax = new Vector2(0.0f, 1.0f);
				endPos = _modeTagDefPos;
			}else{
				_modeTagTrans.anchorMin = new Vector2(0.0f, 0.5f);
				_modeTagTrans.anchorMax = new Vector2(0.0f, 0.5f);
				endPos = new Vector3(36,-190,0);
                if (_main.MainCamera.IsX)
                {
                    endPos.y -= _main.TransManager.IPHONEX_TOP_POSITION;
                }
            }
			// The tag starts at x = -500 on its target row and then slides in, so it always enters
			// from the left.
			Vector3 pos = endPos;
			pos.x = -500;
			_modeTagTrans.anchoredPosition3D = pos;
			_modeTagTrans.DOAnchorPos3D(endPos, 0.1f).SetDelay(delay).SetEase(Ease.OutCubic);
		}
	}

	protected void ClickPause()
	{
		// Pausing spends one use, recolours the button, swaps the pause icon for the play icon,
		// hides the score popups and shows the mode tag after 0.1 s. Resuming undoes the colours
		// and icons and hides the tag. If that pause used up the last use, resuming also removes
		// the button.
		if(!_main.IsPause)
		{
			_pauseCounter--;
			_pauseImgBG.color = _main.UIColor.MAZENTA;
			_pauseImgPause.SetActive(false);
			_pauseImgPlay.SetActive(true);

			_addMaker.HideAll();
			EnableModeTag(true, false, 0.1f);

			_main.PauseGame(true);
		}else{
			_pauseImgBG.color = _main.UIColor.BLACK;
			_pauseImgPause.SetActive(true);
			_pauseImgPlay.SetActive(false);

			EnableModeTag(false);

			_main.PauseGame(false);
			if(_pauseCounter <= 0) EnablePauseButton(false);
		}
	}

	public void AddScore(int score, Color color)
	{
		// The score is added to both the round and the lifetime totals. SetText(false) leaves the
		// best text as it is during play.
		_targetScore += score;
		_totalScore += score;
		SetText(false);
		_addMaker.Display(score, color);

		// Killing the running pulse first keeps two scale tweens from driving the same transform.
		_scoreSeq.Kill(false);
		_scoreSeq = ScaleAnimation(_textScore.transform, null);

		if(TargetTopScore < _targetScore)
		{
			if(!_isNewBest)
			{
				_isNewBest = true;
				// The banner and sound need a non-training round and at least 50 points. Because
				// _isNewBest is set either way, a best passed below 50 is never announced later in
				// that round. For example, with a best of 40, going from 38 to 43 sets the flag
				// silently.
				if(!_main.IsTraining && _targetScore >= 50)
				{
					_main.UITextMaker.DisplayWord("NEW TOP", true, true, _main.UIColor.MAZENTA, true);
					_main.SoundMaker.PlaySE(_main.SoundMaker.seNewBestIngame);
				}
			}
		}
	}
		
	/// <summary>
	/// Always returns true. With displayAddCount set, the coins also go into the add-count total
	/// and its indicator is shown.
	/// </summary>
	public bool AddCoin(int coin, bool displayAddCount = false)
	{
		if(displayAddCount)
		{
			_addCoin += coin;
			SetActiveCoinAdd(true);
		}
		_targetCoin += coin;
		SetText(false);

		_coinSeq.Kill(false);
		_coinSeq = ScaleAnimation(_textCoin.transform, null);

		return true;
	}

	protected void ShortageCoinAnimation()
	{
		// Stops any coin pulse, resets the scale and turns the text orange. It then plays a sound
		// and a 0.1 s punch three times, and completion turns the text black. It is stored in
		// _coinSeq so the next coin pulse can cut it short.
		_coinSeq.Kill(false);
		_textCoin.rectTransform.localScale = _defaultScale;
		_textCoin.color = _main.UIColor.ORANGE;

		Sequence seq = DOTween.Sequence();
		seq.SetLoops(3);
		seq.OnComplete(()=> {
			_textCoin.color = _main.UIColor.BLACK;
		});
		seq.AppendCallback(()=> {
			_main.SoundMaker.PlaySE(_main.SoundMaker.seShortageCoin, 0.12f, 0.8f);
		});
		seq.Append(_textCoin.rectTransform.DOPunchScale(Vector3.one * 0.5f, 0.1f, 1, 0));
		_coinSeq = seq;
		_coinSeq.Play();
	}

	protected Sequence ScaleAnimation(Transform trans, TweenCallback complete)
	{
		Sequence seq = DOTween.Sequence();
		seq.OnComplete(complete);

		// Jumps to 1.2 times the rest scale in 0.01 s, then eases back over 0.1 s. The sequence is
		// returned without an explicit Play call.
		seq.Append(trans.DOScale(_defaultScale * 1.2f, 0.01f).SetEase(Ease.OutSine));
		seq.Append(trans.DOScale(_defaultScale, 0.1f).SetEase(Ease.InOutCubic));

		return seq;
	}

	protected void SetActiveCoinAdd(bool val)
	{
		_imageCoinAdd.gameObject.SetActive(val);
		_textCoinAdd.gameObject.SetActive(val);
	}

	protected void SetText(bool isTop)
	{
		if(isTop) _textTop.text = TargetTopScore.ToString();
		_textScore.text = _targetScore.ToString();
		_textCoin.text = _targetCoin.ToString();
		_textCoinAdd.text = _addCoin.ToString();

		Vector3 newPos = _imageCoinAdd.rectTransform.anchoredPosition3D;
		// Places the add icon left of the add-count text by the text's preferred width plus 15. A
		// text at x = 100 with width 40 puts the icon at x = 45.
		newPos.x = _textCoinAdd.rectTransform.anchoredPosition3D.x - _textCoinAdd.preferredWidth-15;
		_imageCoinAdd.rectTransform.anchoredPosition3D = newPos;
	}

	protected void SetTextColor()
	{
		// Arcade leaves the tag's colours and label untouched, since the tag is never shown in
		// that mode.
		if(_main.CurMode == ModeType.ARCADE)
		{
			_textTop.color = _main.UIColor.BLACK;
			_textTopHead.color = _main.UIColor.BLACK;
			_textScore.color = _main.UIColor.BLACK;
		}else if(_main.CurMode == ModeType.HARD)
		{
			_textTop.color = _main.UIColor.HARD;
			_textTopHead.color = _main.UIColor.HARD;
			_textScore.color = _main.UIColor.HARD;
			_imgTagBg.color = _main.UIColor.HARD;
			_textTag.color = _main.UIColor.HARD;
			_textTag.text = "HARD";
		}else if(_main.CurMode == ModeType.ZEN)
		{
			_textTop.color = _main.UIColor.ZEN;
			_textTopHead.color = _main.UIColor.ZEN;
			_textScore.color = _main.UIColor.ZEN;
			_imgTagBg.color = _main.UIColor.ZEN;
			_textTag.color = _main.UIColor.ZEN;
			_textTag.text = "ZEN";
		}
	}
}
