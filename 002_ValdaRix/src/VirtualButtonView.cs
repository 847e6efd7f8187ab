/*
 * Drives an on-screen button for the consumable equipped in one joystick slot. Once game data
 * arrives it binds the click to a charge command and shows the remaining amount. The button is
 * disabled when the amount runs out, and hidden entirely under gamepad control.
 */
using ValdaRix.Extensions;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof (Button), typeof (Image))]
public class VirtualButtonView : VirtualButtonViewViewBase
{
	public Button MainButton;
	public Text AmountLabel;
	public Image ConsumableImage;
	public JoystickButton JoystickButton;
	private string consumableName;
    
	private readonly P<bool> isDown = new P<bool>();

	/// <summary>
	/// Under gamepad control both the button component and its image are switched off.
	/// </summary>
	public override void ControlTypeChanged(ControlType controlType)
	{
		base.ControlTypeChanged(controlType);
		MainButton.enabled = (controlType != ControlType.GamePad);
		MainButton.image.enabled = (controlType != ControlType.GamePad);
	}

	/// <summary>
	/// The binding waits for game data. A slot with no equipped consumable leaves the button
	/// non-interactable.
	/// </summary>
	public override void Start()
	{
		base.Start();
		ThisObvador.Instance.DoWhenGotGameData(this, gameData =>
		{
            if (gameData.LoggedInUser.UserData.EquippedItems.ConsumableNames.ContainsKey((int)JoystickButton))
			{
				BindConsumableAction();
			}
			else
			{
				MainButton.interactable = false;
			}
			UpdateConsumableAmountLabel();
		});
	}

	/// <summary>
	/// Old listeners are removed so each click runs the charge command only once.
	/// </summary>
	private void BindConsumableAction()
	{
        consumableName = ThisObvador.Instance.LoggedInUser.UserData.EquippedItems.GetConsumables()[JoystickButton];
		MainButton.onClick.RemoveAllListeners();
		MainButton.onClick.AddListener(() =>
		{
			GameRoot.MakeSinglePlayerCharge.Execute(JoystickButton);
			UpdateConsumableAmountLabel();
		});
		MainButton.interactable = true;
	}

	/// <summary>
	/// "turret" counts come from the user's Turrets value, and every other name from its power-up
	/// amount. The sprite is loaded from Resources under the consumable name. With no consumable,
	/// the label's parent is hidden.
	/// </summary>
	private void UpdateConsumableAmountLabel()
	{
		if (AmountLabel)
		{
			if (!string.IsNullOrEmpty(consumableName))
			{
				var amount = consumableName == "turret"
					? ThisObvador.Instance.LoggedInUser.UserData.Turrets
					: ThisObvador.Instance.LoggedInUser.GetPowerUpAmount(consumableName);

				ConsumableImage.sprite = Resources.Load<Sprite>(consumableName);
				AmountLabel.text = amount.ToString("N0");
				MainButton.interactable = amount > 0;
			}
			else
			{
				AmountLabel.transform.parent.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Returning focus or resuming from pause resets isDown to false.
	/// </summary>
	public void OnApplicationFocus(bool focus)
	{
		if (focus)
		{
			isDown.Value = false;
		}
	}

	public void OnApplicationPause(bool pause)
	{
		if (!pause)
		{
			isDown.Value = false;
		}
	}
}
