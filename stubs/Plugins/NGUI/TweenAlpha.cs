// Stands in for NGUI's TweenAlpha: fades the widget (or else the panel) on its object from "from" to "to".
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		float alpha = Mathf.Lerp(from, to, factor);
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			Color c = widget.color;
			c.a = alpha;
			widget.color = c;
			return;
		}
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
			panel.alpha = alpha;
	}
}
