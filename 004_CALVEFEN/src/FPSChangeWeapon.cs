using UnityEngine;

/// <summary>
/// The change-weapon button of the FPS view: a press asks the player's FPS layer to switch
/// weapons.
/// </summary>
public class FPSChangeWeapon : MonoBehaviour
{
	public static FPSChangeWeapon Instance { get; private set; }

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	public void ChangeWeapon()
	{
		Level.Instance.Player.FPSLayer.CurPressedButton = PlayerController.FpsLayer.FpsPressedButton.eWeapon;
	}
}
