/*
 * Shows the "+N" text for added score: it pops from 1.2 times the default scale back to the
 * default, holds half a second, then hides through HideAll. Init must run first to record the
 * default scale and start hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AddScoreMaker : MonoBehaviour
{
	protected const float DISPLAY_DURATION = 0.5f;

	public Text textAdd;
	protected Vector3 _defaultScale;
	protected Sequence _seq;

	public void Init(Vector3 defaultScale)
	{
		_defaultScale = defaultScale;
		textAdd.gameObject.SetActive(false);
	}

	public void Display(int score, Color color)
	{
		// Killing the previous sequence without completing it keeps its OnComplete from hiding the
		// new text.
		_seq.Kill(false);
		textAdd.text = "+" + score;
		textAdd.color = color;
		textAdd.gameObject.SetActive(true);

		Sequence seq = DOTween.Sequence();
		seq.OnComplete(HideAll);
		seq.Append(textAdd.transform.DOScale(_defaultScale * 1.2f, 0.01f).SetEase(Ease.OutSine));
		seq.Append(textAdd.transform.DOScale(_defaultScale, 0.1f).SetEase(Ease.InOutCubic));
		seq.AppendInterval(DISPLAY_DURATION);
		_seq = seq;
	}

	public void HideAll()
	{
		_seq.Kill(false);
		textAdd.gameObject.SetActive(false);
	}
}
