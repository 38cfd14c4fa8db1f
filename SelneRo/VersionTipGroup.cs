/*
 * Shows an update prompt with the new version and its download size, and a progress bar driven by
 * UpdateAmount. Confirming starts the update through PlatformController and hides the group.
 */
using UnityEngine;

using ZStart.Core.Manager;
using ZStart.Core.Controller;
using UnityEngine.UI;

public class VersionTipGroup:GameGroup {
	
	public Text descLabel;
	public Text processLabel;
	
	public ProgressComponent loadingComp;
	
	public int totalSize;
	
	
	public override void Appear(){
		gameObject.SetActive(true);
	}
	
	public void Handler_Sure(){
		PlatformController.Instance.StartVertion();
		Disappear();
	}
	
	public void UpdateInfo(string ver, int size){
		totalSize = size;
		descLabel.text = ZLanguageManager.GetPopupwin("Version.Update.Major", ver) + "\n";
		// size is divided by 1024 before the MB suffix, so 2048 reads "2MB".
		descLabel.text += ZLanguageManager.GetPopupwin("Version.Update.Size", size/1024f+"MB") + "\n";
		descLabel.text += ZLanguageManager.GetPopupwin("Version.Update.Desc");
	}

	public void ShowInfo(bool show){
	}
	
	/// <summary>
	/// amount drives the bar fill directly, while loaded is only shown as percent text.
	/// </summary>
	public void UpdateAmount(float amount,float loaded){
		loadingComp.fillAmount = amount;
		processLabel.text = ZLanguageManager.GetPopupwin("Version.Update.Tip", loaded+"%");
		
	}
}
