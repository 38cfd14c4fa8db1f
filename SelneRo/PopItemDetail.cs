/*
 * Item slot bound to an IconLabelButton. It stores the item id, template, type and counts, and
 * writes a label to the button: a count, a plus sign when none remain, or nothing for an unknown
 * type.
 */
using System;
using UnityEngine;

/// <summary>
/// The pop item detail.
/// </summary>
[Serializable]
public class PopItemDetail
{
    public long id;
    public int templet;
    public PopItemTypeEnum type;
    public IconLabelButton button;
	public int costNumber;
	public int totalNumber;

	/// <summary>
	/// Remaining uses, never below 0: a total of 3 with 5 spent gives 0.
	/// </summary>
	public int surplus
	{
		get
		{
			var tmp = totalNumber - costNumber;
			if(tmp < 0)
			{
				tmp = 0;
			}

			return tmp;
		}
	}
		
	public void AddOneCost()
	{
		costNumber++;
	}

   /// <summary>
   /// Shows num itself rather than surplus, and leaves costNumber unchanged.
   /// </summary>
   public void UpdateInfo(long iid, int tmp, PopItemTypeEnum tt, Sprite sp, int num)
    {
		id = iid;
		templet = tmp;
		type = tt;
		totalNumber = num;

		if(button != null)
		{
			button.id = iid;

            if (tt == PopItemTypeEnum.Unknow)
            {
                button.UpdateInfo(null);
            }
            else if (num > 0)
			{
				button.UpdateInfo(num + string.Empty);
			}
			else
			{
				button.UpdateInfo("+");
			}

			button.UpdateSprite(sp);
			button.icon.SetNativeSize();
		}
	}

	public void UpdateInfo()
	{
		if (button != null)
		{
			if (type == PopItemTypeEnum.Unknow)
			{
				button.UpdateInfo(null);
			}
			else if (this.surplus > 0)
			{
				button.UpdateInfo(surplus + string.Empty);
			}
			else
			{
				button.UpdateInfo("+");
			}

			button.UpdateState(true);
		}
	}

	/// <summary>
	/// After the reset the type is Unknow, so the refresh clears the button label.
	/// </summary>
	public void Clear()
	{
		costNumber = 0;
		id = 0;
		templet = 0;
		totalNumber = 0;
		type = PopItemTypeEnum.Unknow;

		UpdateInfo();
	}
}
