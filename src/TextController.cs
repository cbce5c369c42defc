/*
 * Controls one sliding notice panel (text, icon and background) that moves between a display
 * position and a hide position with DOTween. SetPositions must be called before Init, because Init
 * parks the panel at the hide position. _downCount records the panel's state: -1 after a hide
 * starts, 0 after Display, and one higher for each counted MoveDown. The owner reads it to decide
 * whether to push, hide or skip the panel. Before each new move, the running move in _seq is
 * completed, so the panel jumps to that move's end first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TextController : MonoBehaviour
{
	/// <summary>
	/// Makes DisplaySP ignore calls without override while the panel is up. Display sets it and the
	/// end of a hide clears it.
	/// </summary>
	protected bool _isDisplay = false;
	protected int _downCount = -1;
	public int DownCount { get { return _downCount; } }

	protected RectTransform _rectTrans;
	protected Text _text;
	protected Image _imageIcon;
	protected Image _imageBG;

	protected Vector3 _displayPos;
	protected Vector3 _hidePos;

	protected Sequence _seq;
	protected Sequence _seqFlush;

	public void SetPositions(Vector3 displayPos, Vector3 hidePos)
	{
		_displayPos = displayPos;
		_hidePos = hidePos;
	}

	public void Init()
	{
		_rectTrans = GetComponent<RectTransform>();
		_text = GetComponentInChildren<Text>();
		_imageIcon = transform.Find ("ImgIcon").GetComponent<Image>();
		_imageBG = transform.Find ("ImgBg").GetComponent<Image>();

		_rectTrans.localScale = new Vector3(1, 1, 1);
		_rectTrans.anchoredPosition3D = _hidePos;
	}

	public void DisplaySP(string txt, bool isFlush, Color color, bool overRide, bool forceIconActive)
	{
		// The panel slides out first. The hide callback then recolours it, optionally starts
		// blinking, and shows the new text without a delay.
		if(_isDisplay && !overRide) return;
		if(_seqFlush != null) _seqFlush.Kill(false);

		gameObject.SetActive(true);
		MoveHide(()=> {
			SetColor(color);
			if(isFlush) Flush(5, true);
			Display(null, txt, false, forceIconActive);
		});
	}

	protected void SetColor(Color c)
	{
		_imageBG.color = c;
		_imageIcon.color = c;
		_text.color = c;
	}

	/// <summary>
	/// Recursive blink: each step waits 0.03 s, deactivates the object, waits 0.03 s, then
	/// reactivates it and starts the next step. A count of 5 gives five blinks, with an extra 0.15
	/// s before the first, and a count of 0 ends the chain.
	/// </summary>
	protected void Flush(int count, bool first)
	{
		if(count == 0) return;

		count--;
		Sequence seq = DOTween.Sequence();
		seq.OnComplete(()=> {
			Flush(count, false);
			gameObject.SetActive(true);
		});
		if(first) seq.AppendInterval(0.15f);
		seq.AppendInterval(0.03f);
		seq.AppendCallback(()=> {
			gameObject.SetActive(false);
		});
		seq.AppendInterval(0.03f);

		_seqFlush = seq;
		_seqFlush.Play();
	}

	public void Display(Sprite icon, string txt, bool isDelay, bool forceIconActive)
	{
		_isDisplay = true;
		_downCount = 0;

		_text.text = txt;
		if(icon != null) _imageIcon.sprite = icon;
		// Texts over 16 characters hide the icon unless forceIconActive is set.
		if(!forceIconActive && txt.Length > 16)
		{
			_imageIcon.gameObject.SetActive(false);
		}else{
			_imageIcon.gameObject.SetActive(true);
		}

		CompleteSeq();
		// Snapping to the hide position makes every display slide in from the same side, wherever
		// the panel was.
		_rectTrans.anchoredPosition3D = _hidePos;
		Sequence seq = DOTween.Sequence();
		if(isDelay) seq.AppendInterval(0.1f);
		seq.Append(_rectTrans.DOAnchorPos3D(_displayPos, 0.1f).SetEase(Ease.OutCubic));

		_seq = seq;
		_seq.Play();
	}

	// ダウンは実行毎に前の物へ連続で効くのでCallしたものだけの2段ずつ下げる
	public void MoveDown(float yDistance, bool isDownCount)
	{
		// The target is measured from the display position, not the current one. A call with
		// isDownCount false therefore re-targets the same row, and with -64 and a count of 2 the
		// panel rests 128 below its display row.
		if(isDownCount) _downCount++;

		CompleteSeq();

		Vector3 endPos = _displayPos;
		endPos.y += yDistance * _downCount;

		Sequence seq = DOTween.Sequence();
		seq.AppendInterval(0.05f);
		seq.Append(_rectTrans.DOAnchorPos3D(endPos, 0.1f).SetEase(Ease.OutCubic));

		_seq = seq;
		_seq.Play();
	}

	public void MoveHide(TweenCallback callBack = null)
	{
		_downCount = -1;

		CompleteSeq();

		// Only x changes, so a pushed-down panel leaves along its current row.
		Vector3 pos = _rectTrans.anchoredPosition3D;
		pos.x = _hidePos.x;
		
		Sequence seq = DOTween.Sequence();
		seq.OnComplete(()=> {
			_isDisplay = false;
			if(callBack != null) callBack();
		});
		seq.Append(_rectTrans.DOAnchorPos3D(pos, 0.1f).SetEase(Ease.InCubic));

		_seq = seq;
		_seq.Play();
	}

	protected void CompleteSeq()
	{
		if(_seq != null) _seq.Complete();
	}
}
