/*
 * Runs the new-player flow: a sequence of title animation clips stepped by swipes, then a role box
 * where the player picks sex and name and submits them to the server. OnPointerUp reads the swipe
 * direction, stepping back on a rightward swipe and forward otherwise, and past the last clip it
 * reveals the role and guide boxes with a random name. Server notifications continue the flow:
 * account init requests role info, and a role exit sends the EnterScene action.
 */
using UnityEngine;
using System;
using System.Text;
using ZStart.Core.Manager;
using SelneRo.IO.Manager;
using SelneRo.IO.Enum;
using ZStart.Core.Controller;
using ZStart.Core.Util;
using SelneRo.Fight.Enum;
using SelneRo.Fight.Manager;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CreateRolePanel : GamePanel, IPointerDownHandler, IPointerUpHandler
{
	public Animator titleAnimator;
	public GameObject roleBox;
	public GameObject guideBox;

	public InputField nameInput;

	public IconButton boyButton;
	public IconButton girlButton;

	/// <summary>
	/// Index of the current title clip, played as state Titles@Act_&lt;actIndex&gt;; back swipes
	/// stop at 1 and forward swipes stop at totalAct.
	/// </summary>
	public int actIndex;
	/// <summary>
	/// 0 greys the boy button and 1 greys the girl button, as ClickGirlHandle and ClickBoyHandle
	/// set them; Handler_RandomName asks for a boy name when it is above 0.
	/// </summary>
	public int sex;
	public int totalAct = 14;

	protected override void Init()
	{
		boyButton.onClick.AddListener(ClickBoyHandle);
		girlButton.onClick.AddListener(ClickGirlHandle);
	}

	public override void AddListeners()
	{
		IONotifyManager.AddListener(IONotifyType.OnAccountInit, gameObject, Action_RoleCreated);
		IONotifyManager.AddListener(IONotifyType.OnRoleExited, gameObject, Action_RoleExited);
		IONotifyManager.AddListener(IONotifyType.AnimationOver, gameObject, Action_AnimationOver);
	}

	public override void RemoveListeners()
	{
		IONotifyManager.RemoveListener(IONotifyType.OnAccountInit, gameObject);
		IONotifyManager.RemoveListener(IONotifyType.OnRoleExited, gameObject);
		IONotifyManager.RemoveListener(IONotifyType.AnimationOver, gameObject);
	}

	public override void Appear()
	{
		ZLoadingController.Instance.loading = false;
	}

	public override void Clear()
	{
		IONotifyManager.RemoveListener(IONotifyType.OnAccountInit, gameObject);
		IONotifyManager.RemoveListener(IONotifyType.OnRoleExited, gameObject);
	}

	#region ActiodHandle

	void Action_RoleCreated(object data)
	{
		ZLoadingController.Instance.loading = false;

		//创建角色的响应:转到大厅
		GameSession.Instance.messager.role.GetRoleInfo();
	}

	void Action_RoleExited(object data)
	{
		ZLoadingController.Instance.loading = false;

		ActionNotifyManager<string>.ExcuteNotify(ActionNoticeType.EnterScene, "create role");
	}

	void Action_AnimationOver(object data)
	{
	}

	#endregion

	public void OnPointerDown(PointerEventData eventData)
	{
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (titleAnimator != null && titleAnimator.gameObject.activeInHierarchy)
		{
			var dir = MathUtil.GetDirection(eventData.pressPosition, eventData.position);
			// A rightward swipe steps back with 1 as the floor: at actIndex 1 the swipe is
			// ignored, and at 3 it plays Act_2.
			if (dir == MoveDirection.Right)
			{
				if(actIndex < 2)
				{
					return;
				}
				actIndex--;
				titleAnimator.Play("BaseLayer.Titles@Act_" + (actIndex), 0);
			}
			else
			{
				// Any other direction steps forward; once actIndex reaches totalAct (14 by
				// default), the next swipe hides the titles and shows the role and guide boxes
				// instead of playing a clip.
				if(actIndex >= totalAct)
				{
					titleAnimator.gameObject.SetActive(false);
					guideBox.SetActive(true);
					roleBox.SetActive(true);

					//init name
					nameInput.text = ZLanguageManager.GetRandomName();
					// The greyed button is the unselected sex, so with sex 0 the boy button is
					// greyed.
					boyButton.isGrey = (sex == 0) ? true : false;
					girlButton.isGrey = (sex == 0) ? false : true;

					return;
				}
				actIndex++;
				titleAnimator.Play("BaseLayer.Titles@Act_" + (actIndex), 0);
			}
		}
		else if (guideBox.activeInHierarchy)
		{
			// Once the titles are gone, a release anywhere dismisses the guide box.
			guideBox.SetActive(false);
		}
	}

	void BackHandle()
	{
		ZUIController.HidePanel<CreateRolePanel>();
		// Returns to whichever panel opened this one, as recorded in windowInfo.parent.
		ZUIController.DisplayPanel(windowInfo.parent);
	}

	#region HanderButton

	public void Handler_Create()
	{
		// The typed name is encoded with Encoding.Unicode, converted into code page 65001 and
		// decoded with that same encoding before it is sent with the chosen sex.
		Encoding gb2312 = System.Text.Encoding.GetEncoding(65001);
		Encoding bg2312 = System.Text.Encoding.GetEncoding("unicode");
		byte[] bytes = Encoding.Unicode.GetBytes(nameInput.text);
		byte[] gb = Encoding.Convert(bg2312, gb2312, bytes);
		string value = gb2312.GetString(gb);

		GameSession.Instance.messager.role.CreateRole(value, sex);
	}

	void ClickBoyHandle()
	{
		nameInput.text = ZLanguageManager.GetRandomName(true);
		boyButton.isGrey = false;
		girlButton.isGrey = true;
		sex = 1;
	}

	void ClickGirlHandle()
	{
		nameInput.text = ZLanguageManager.GetRandomName(false);
		boyButton.isGrey = true;
		girlButton.isGrey = false;
		sex = 0;
	}
	public void Handler_RandomName()
	{
		nameInput.text = ZLanguageManager.GetRandomName(sex > 0);
	}
	#endregion
}
