/*
 * Lets a weapon button double as a joystick drag area. A press fires the primary or secondary
 * weapon through the player, while a drag is passed on to the joystick and turns weapon buttons
 * off until it ends. The player component is looked up from StageManager on first use and cached.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class EventDelegateButton : UnityEngine.EventSystems.EventTrigger
{
	public FloatingJoystick joystick;
	public Button button;
	public bool isPrimaryWeaponButton = true;
	private Player m_Player;

	private Player player
	{
		get
		{
			if (m_Player == null)
			{
				m_Player = StageManager.Instance.playerObject.GetComponent<Player>();
			}
			return m_Player;
		}
	}

	public override void OnPointerDown(PointerEventData eventData)
	{
		// A non-interactable button ignores the press.
		if (button.interactable)
		{
			if (isPrimaryWeaponButton)
			{
				player.StartPrimaryWeaponByButton();
			}
			else
			{
				player.StartSecondaryWeaponByButton();
			}
		}
	}

	public override void OnBeginDrag(PointerEventData eventData)
	{
		joystick.OnPointerDown(eventData);
		// Weapon buttons stay off for the whole drag so that moving does not fire.
		player.canUseWeaponButtons = false;
	}

	public override void OnDrag(PointerEventData eventData)
	{
		joystick.OnDrag(eventData);
	}

	public override void OnEndDrag(PointerEventData eventData)
	{
		joystick.OnPointerUp(eventData);
		player.canUseWeaponButtons = true;
	}
}
