/*
 * Animates a label that shows a number. When a new value arrives, the label gets the final text at
 * once. For the next second, Update overwrites it every frame with random digits of the same
 * length, then writes the final value back.
 */
using UnityEngine;

[System.Serializable][AddComponentMenu("NGUI/NData/FloatChange Binding")]
public class NguiFloatChangeBinding : NguiTextBinding
{

	private float timeBegin;
	private float _fromValue = -1;	
	private float _toValue = -1;
	private float time = 1;
	
	protected override void Update()
	{		
		if (_UiLabelReceiver == null)
		{
			return;
		}
		if (_fromValue == _toValue)
		{
			return;
		}
		
		if (Time.time >=  time + timeBegin)
		{
			_UiLabelReceiver.text = _toValue.ToString();
		}
		else
		{
			string buf = string.Empty;
			string text = _UiLabelReceiver.text;

			for (int i = 0; i < text.Length; i++)
			{
				//'.'
				if ('.' == text[i])
				{
					buf += '.';
				}
				//首位不能是0
				else if (0 == i)
				{
					// Integer Random.Range excludes its maximum, so the first digit is 1 to 8 and
					// later digits are 0 to 8; adding 48 maps each one to its ASCII digit
					// character.
					buf += (char)(Random.Range(1, 9)+ 48);
				}
				else
				{
					buf += (char)(Random.Range(0, 9)+ 48);
				}							
			}

			_UiLabelReceiver.text = buf;
		}
	}
	protected override void ApplyNewValue(string newValue)
	{
		// The label's current text is read as a float; text that does not parse counts as 0.
		if (_UiLabelReceiver != null && newValue != string.Empty)
		{
			float.TryParse(_UiLabelReceiver.text, out _fromValue);
			_toValue = float.Parse(newValue);
			_UiLabelReceiver.text = _toValue.ToString();

			timeBegin = Time.time;
		}
	}
}
