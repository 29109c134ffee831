/*
 * Collects a birth year and month, checks them in GetAge, and stores the age, year and month on
 * Global. Only a positive age closes the popup through the base confirm. Any other input shows the
 * error text.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class CheckAgePopupPanel : BasePopup
{
	public InputField yearInputField;
    public InputField monthInputField;
    public GameObject errorInputTextObject;

	private int year;
    private int month;

    void OnEnable()
    {
        errorInputTextObject.SetActive(false);
    }

	public override void OnConfirmEvent()
	{
        int age = GetAge();
        // GetAge returns either -1 or an age from 1 to 150, so the error shows exactly when
        // confirmation is refused.
        errorInputTextObject.SetActive(age < 0);
		if (age > 0)
		{
			Global.Instance.age = age;
			Global.Instance.birthYear = year;
            Global.Instance.birthMonth = month;
            base.OnConfirmEvent();
		}
	}

	int GetAge()
	{
		DateTime today = DateTime.Today;

		// These locals shadow the fields, which are written only after every check passes, so a
		// rejected entry keeps the previous values.
		int year;
		int month;

		if (int.TryParse(yearInputField.text, out year) == false)
		{
			return -1;
		}

		// The year must be positive and no later than the current year. Month must be 1 to 12.
		if (year <= 0 || year > today.Year)
        {
			return -1;
		}

		if (int.TryParse(monthInputField.text, out month) == false)
		{
			return -1;
		}

        if (month <= 0 || month > 12)
        {
            return -1;
        }

        // Age is measured from the first day of the given month. Results outside 1 to 150 are
        // rejected.
        int age = Utils.GetAge(new DateTime(year, month, 1));
        if (age > 150 || age <= 0)
        {
            return -1;
        }

		this.year = year;
        this.month = month;
		return age;
    }
}
