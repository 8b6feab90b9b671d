// Stand-in for NGUI 3.x tweens (UITweener, TweenAlpha, TweenScale): they run each frame on game time, as NGUI's do.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	/// <summary>
	/// NGUI's Style also has Loop, which this stub lacks.
	/// </summary>
	public enum Style { Once, PingPong }

	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;

	bool mStarted;
	float mStartTime;
	float mDuration;
	float mAmountPerDelta = 1000f;
	float mFactor;

	float amountPerDelta
	{
		get
		{
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta);
			}
			return mAmountPerDelta;
		}
	}

	protected void Update()
	{
		// Always game time. NGUI's UITweener has an ignoreTimeScale switch, true by default, that
		// reads real time instead. This stub has no such switch, so its tweens stand still while
		// Time.timeScale is 0.
		float delta = Time.deltaTime;
		float time = Time.time;
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime) return;

		mFactor += amountPerDelta * delta;
		if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mAmountPerDelta = -mAmountPerDelta;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mAmountPerDelta = -mAmountPerDelta;
			}
		}

		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			OnUpdate(mFactor, true);
			enabled = false;
		}
		else OnUpdate(Mathf.Clamp01(mFactor), false);
	}

	protected void OnDisable()
	{
		mStarted = false;
	}

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = amountPerDelta < 0f ? 1f : 0f;
		OnUpdate(mFactor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIWidget mWidget;
	UIPanel mPanel;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (mWidget == null && mPanel == null)
		{
			mPanel = GetComponent<UIPanel>();
			if (mPanel == null) mWidget = GetComponentInChildren<UIWidget>();
		}
		float a = Mathf.Lerp(from, to, factor);
		if (mWidget != null) mWidget.alpha = a;
		else if (mPanel != null) mPanel.alpha = a;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = from * (1f - factor) + to * factor;
	}
}
