/*
 * Drives a UI entry made of an optional background image, an icon, a main text and an optional
 * extra text, tagged with a resource type and race. The Update methods write sprites and strings
 * straight into those widgets, and hide an image whenever its sprite is null. Number displays can
 * count over several frames through coroutines. Coroutines run only while the object is active, so
 * each animated path writes the final value at once when it is not. Clear blanks the entry for
 * reuse.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using ZStart.Core.Enum;

public class IconLabelComponent : GameComponent
{
	#region Component
	/// <summary>
	/// bgSprite and addLabel may be left unassigned, and most uses check them for null; the two
	/// UpdateInfo overloads taking add need addLabel set, and iconSprite and label are always used
	/// unchecked.
	/// </summary>
	public	Image	bgSprite;
	public	Image	iconSprite;
	public	Text	label;
	public	Text	addLabel;
	#endregion

	/// <summary>
	/// Clear resets type to AttributeType.Null but leaves race as it is.
	/// </summary>
	public AttributeType		type;//资源类型
	public ActorRaceType		race;//种族类型

	public void UpdateIcon(Sprite sp)
	{
		iconSprite.sprite = sp;
		// A null sprite disables the Image, since Unity draws an Image without a sprite as a plain
		// filled rectangle.
		iconSprite.enabled = sp == null ? false : true;
	}

	public void UpdateLabel(string str, Color col)
	{
		label.text = str;
		label.color = col;
	}

	public void UpdateAddLabel(string str)
	{
		if(addLabel != null) addLabel.text = str;
	}

	public void UpdateLabel(string str)
	{
		// A null or empty string hides the whole label object; a later non-empty call shows it
		// again.
		label.gameObject.SetActive(!string.IsNullOrEmpty(str));
		label.text = str;
	}

	public void ShowBackgroud(bool show)
	{
		if(bgSprite != null) bgSprite.enabled = show;
	}

	public void UpdateBackground(Sprite sp)
	{
		if(bgSprite != null)
		{
			bgSprite.sprite = sp;
			bgSprite.enabled = sp == null ? false : true;
		}
	}

	public void UpdateContent(Sprite sp, string lab, Color col)
	{
		UpdateIcon(sp);
		// Unlike UpdateInfo, this neither calls Show nor clears addLabel.
		label.text = lab;
		label.color = col;
	}

	public void UpdateInfo(Sprite sp, string lab)
	{
		Show();

		UpdateIcon(sp);
		label.text = lab;
		// Clears the extra text so a value from an earlier use is not left showing.
		if(addLabel != null) addLabel.text = string.Empty;
	}

	public void UpdateInfo(string lab, string add)
	{
		label.text = lab;
		addLabel.text = add;
	}

	public void UpdateInfo(Sprite sp, string lab, string add)
	{
		iconSprite.sprite = sp;
		iconSprite.enabled = sp == null ? false : true;
		label.text = lab;
		addLabel.text = add;
	}

	public void UpdateInfo(Sprite sp, int number, string prefix, string suffix)
	{
		iconSprite.sprite = sp;
		iconSprite.enabled = sp == null ? false : true;

		// Coroutines cannot start on an inactive object, so in that case the number is written
		// directly; otherwise it counts up from 0 to number.
		if(this.gameObject.activeInHierarchy)
		{
			StartCoroutine(AnimInspector(0, number, prefix, suffix));
		}
		else
		{
			label.text = prefix + Mathf.RoundToInt(number) + suffix;
		}
	}

	public void AnimatNumber(int original, int offset, string prefix, string suffix)
	{
		// A zero offset has nothing to animate and just writes the sum.
		if(Mathf.Abs(offset) > 0)
		{
			// Stops any running count so two coroutines do not write the label at the same time.
			StopAllCoroutines();
			if(this.gameObject.activeInHierarchy)
			{
				StartCoroutine(AnimInspector(original, offset, prefix, suffix));
			}
			else
			{
				label.text = prefix + Mathf.RoundToInt(original + offset) + suffix;
			}
		}
		else
		{
			label.text = prefix + Mathf.RoundToInt(original + offset) + suffix;
		}
	}

	public void AnimatNumber(int start, int number)
	{
		// isActiveAndEnabled also covers a disabled component; in that case the total is shown
		// without counting.
		if(!isActiveAndEnabled)
		{
			label.text = (start + number) + string.Empty;
			return;
		}
		label.text = start + string.Empty;

		StopAllCoroutines();
		StartCoroutine(InspectorNumber(start, number));
	}

	IEnumerator InspectorNumber(int start, int num)
	{
		int i = 0;
		// The step size aims at about 50 frames: num 120 gives steps of 2 over 60 frames, and num
		// 30 falls to step 1 over 30 frames. A num of zero or less skips the loop and writes start
		// + num.
		int diff = num / 50;
		if(diff < 1) diff = 1;
		while(i < num)
		{
			label.text = (start + i) + string.Empty;
			i += diff;
			yield return null;
		}
		label.text = (start + num) + string.Empty;
	}

	IEnumerator AnimInspector(int original, int offset, string prefix, string suffix)
	{
		float count = original;
		float time = 0;
		float length = 0.3f;
		// Estimates how many frames fit in 0.3 seconds from the current frame time and spreads
		// offset over them. At deltaTime 0.02 that is 15 frames, so offset 30 adds 2 per frame.
		float num = length / Time.deltaTime;
		float dif = offset / num;
		while(time < length)
		{
			time += Time.deltaTime;
			count += dif;
			// The shown count never drops below 0 while animating.
			if(count < 0)
				count = 0;
			label.text = prefix + Mathf.RoundToInt(count) + suffix;
			yield return null;
		}
		// Snaps to the exact total, since rounding and changing frame times leave count off
		// target.
		label.text = prefix + Mathf.RoundToInt(original + offset) + suffix;
	}

	IEnumerator AlphaInspector(bool show)
	{
		float counter = 0;
		float alpha = 0.0f;
		float speed = 2.0f;
		if(show)
		{
			alpha = 0.0f;
			UpdateWidgets(true);
		}
		else
		{
			alpha = 1.0f;
		}
		bool loop = true;
		while(loop)
		{
			if(bgSprite != null) bgSprite.color = new Color(bgSprite.color.r, bgSprite.color.g, bgSprite.color.b, alpha);
			iconSprite.color = new Color(iconSprite.color.r, iconSprite.color.g, iconSprite.color.b, alpha);
			label.color = new Color(label.color.r, label.color.g, label.color.b, alpha);
			counter += Time.deltaTime;
			if(show)
			{
				alpha = counter * speed;
				if(alpha > 1)
				{
					loop = false;
				}
			}
			else
			{
				alpha = 1.0f - counter * speed;
				if(alpha < 0)
				{
					loop = false;
				}
			}
			yield return null;
		}
		if(!show)
		{
			UpdateWidgets(false);
		}
	}

	void UpdateWidgets(bool show)
	{
		if(bgSprite != null) bgSprite.enabled = show;
		iconSprite.enabled = show;
		label.enabled = show;
	}

	public override void Clear()
	{
		type = AttributeType.Null;
		if(iconSprite != null) iconSprite.enabled = false;
		if(bgSprite != null) bgSprite.enabled = false;
		label.text = string.Empty;
		if(addLabel != null) addLabel.text = string.Empty;
	}
}
