/// <summary>
/// Shows award gifts in icon slots with one button whose label and action depend on completion;
/// UpdateInfo stores grade, index and the completion flag that Handler_Sure later reads.
/// </summary>
public class FBAwardWindow : GameWindow
{
	public IconLabelComponent[] items;
	
	public UnityEngine.UI.Text buttonLabel;
	
	public bool isComplete = false;
	
	public int grade = 0;
	
	public int index = -1;

	public void Handler_Sure()
	{
		// Only a complete award sends the grade and index stored by the last UpdateInfo; otherwise
		// the button just closes the alert.
		if (this.isComplete)
		{
			GameSession.Instance.messager.world.GetFBAwards(grade, index);
		}
		else
		{
			Alert.Close();
		}
	}
	
	public void UpdateInfo(int gr, int ind, System.Collections.Generic.List<GiftInfo> list, bool complete)
	{
		index = ind;
		grade = gr;
		
		isComplete = complete;
		if (complete)
		{
			buttonLabel.text = ZStart.Core.Manager.ZLanguageManager.GetPopupwin("Button.Gain");
		}
		else
		{
			buttonLabel.text = ZStart.Core.Manager.ZLanguageManager.GetPopupwin("Button.Sure");
		}
		
		// A null list hides every slot.
		if (list == null)
		{
			for (int j = 0; j < items.Length; j++)
			{
				items[j].UnShow();
			}
		}
		else
		{
			for (int j = 0; j < items.Length; j++)
			{
				// Extra slots are hidden and extra gifts are dropped: 5 gifts with 3 slots show
				// only the first 3.
				if (j < list.Count)
				{
					GiftInfo giftInfo = list[j];
					ZStart.Core.Model.PropAttributeModel propAttribute = ConfigContext.Instance.GetPropAttribute(giftInfo.id);
					items[j].UpdateIcon(ZStart.Core.Controller.ZAssetController.Instance.GetSprite(propAttribute.spritePath));
					items[j].UpdateLabel("X" + giftInfo.number);
					items[j].Show();
				}
				else
				{
					items[j].UnShow();
				}
			}
		}
	}
}
