/*
 * Walks a guide through its ordered step components, one step shown at a time. Appear resets the
 * counter, can open menus for this phase, and after a short wait asks GuideController to advance.
 * NextStep and ShowStep stop pending work, unhook earlier targets and hide all steps, then
 * ShowDelay finds the step's targets through GuideTool objects in the scene, hooks a click on each
 * and shows the step. A click on a hooked target, or on the background when the step allows it,
 * ends the step in CloseStepHandle, which removes the hooks and asks the controller for the next
 * step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SelneRo.IO.Manager;
using ZStart.Core.Util;
using SelneRo.IO.Enum;
using ZStart.Core.Manager;
using ZStart.Core.Controller;

public class GuideGroup : GameGroup,IPointerClickHandler
{
	public float delayAuto = 0.05f;
	public bool autoFirst = true;
	public Image maskImage;
	public bool openFunction;
	public GuideStepComponent[] stepComps;
	public int currentStep;
	
	public int id;

	/// <summary>
	/// These lists record what ShowDelay hooked, which EventTrigger entries it added and which
	/// EventTrigger components it created, so UnhookTargets takes off only this group's additions.
	/// </summary>
	List<RectTransform> hookedTargets = new List<RectTransform>();
	List<EventTrigger.Entry> hookEntries = new List<EventTrigger.Entry>();
	List<EventTrigger> addedTriggers = new List<EventTrigger>();

	public int totalStep{
		get{
			if(stepComps == null){
				return 0;
			}
			return stepComps.Length;
		}
	}

	/// <summary>
	/// With 3 steps: currentStep 4 is complete; currentStep 3 is complete only once step 3 is no
	/// longer active and enabled; any lower value is incomplete.
	/// </summary>
	public bool isComplete{
		get{
			if(stepComps == null){
				return true;
			}
			if(currentStep > stepComps.Length){
				return true;
			}
			if(currentStep == stepComps.Length){
				if(GetStep(currentStep).isActiveAndEnabled){
					return false;
				}else{
					return true;
				}
			}
			return false;
		}
	}

	public GuideTool[] tools;

	protected override void Init ()
	{
		// Steps are numbered 1..n in array order, so GetStep(k) finds stepComps[k-1], and every
		// step reports its close to CloseStepHandle.
		for(int i = 0; i < stepComps.Length; i ++){
			stepComps[i].step = i+1;
			stepComps[i].AddListener(CloseStepHandle);
		}
	}

	public override void Appear ()
	{
		if(!isActiveAndEnabled){
			gameObject.SetActive(true);
		}
		// A currentStep of 0 means no step is shown; the first NextStep raises it to 1.
		currentStep = 0;
		if(openFunction){
			GuidePhaseInfo phase = ConfigContext.Instance.proxy.guide.GetPhaseInfo(id);
			if(phase.openMneus != null && phase.openMneus.Length > 0){
				GameSession.Instance.messager.role.UpdateMenus(phase.openMneus);
			}
		}
		if(autoFirst){
			StartCoroutine(AutoNextDelay());
		}
	}


	IEnumerator AutoNextDelay(){
		// This waits a fixed 0.04 s rather than delayAuto.
		yield return new WaitForSeconds(0.04f);
		GuideController.Instance.NextStep();
	}

	public void OnPointerClick (PointerEventData eventData)
	{
		GuideStepComponent comp = GetStep(currentStep);
		// A background click closes the step only when that step has isClickBG set.
		if(comp != null && comp.isClickBG){
			CloseStepHandle(comp);
		}
	}
	
	void GuideUpdateHandler(){
		GuideStepComponent comp = GetStep(currentStep);
		if(comp == null){
			return;
		}
		CloseStepHandle(comp);
	}

	void ReleaseTrigger(EventTrigger trigger){
		// The loop walks backwards so RemoveAt leaves the remaining indexes valid, and it removes
		// only entries this group recorded. An EventTrigger that was already on the target keeps
		// its own entries and is not destroyed.
		for(int j = trigger.triggers.Count - 1; j >= 0; j --){
			if(hookEntries.Remove(trigger.triggers[j])){
				trigger.triggers.RemoveAt(j);
			}
		}
		if(addedTriggers.Remove(trigger)){
			Destroy(trigger);
		}
	}

	void UnhookTargets(){
		for(int i = 0; i < hookedTargets.Count; i ++){
			RectTransform target = hookedTargets[i];
			if(target == null){
				continue;
			}
			// Inactive children are searched too, to match ShowDelay's fallback. Removing a
			// listener that was never added leaves the Button unchanged.
			Button[] btns = target.GetComponentsInChildren<Button>(true);
			for(int j = 0; j < btns.Length; j ++){
				btns[j].onClick.RemoveListener(GuideUpdateHandler);
			}
			EventTrigger trigger = target.GetComponent<EventTrigger>();
			if(trigger != null){
				ReleaseTrigger(trigger);
			}
		}
		// The lists are cleared even for targets skipped above because they were already
		// destroyed.
		hookedTargets.Clear();
		hookEntries.Clear();
		addedTriggers.Clear();
	}

	void EventTriggerHandler(BaseEventData data){
		GuideUpdateHandler();
	}

	
	GuideTargetDetail GetStepInfo(int step){
		// The tools array is refreshed on each call. The first detail with an id above 0 wins, and
		// an empty detail means no tool knows this guide id and step.
		tools = FindObjectsOfType<GuideTool>();
		if(tools == null || tools.Length < 1){
			return new GuideTargetDetail();
		}

		for(int i = 0; i < tools.Length; i ++){
			GuideTargetDetail detail = tools[i].GetGuide(id,step);
			if(detail.id > 0){
				return detail;
			}
		}
		return new GuideTargetDetail();
	}
	
	public override void Disappear ()
	{
		currentStep = 0;
		ZAssetController.Instance.DestroyAsset(mTransform);
	}
	
	void CloseStepHandle(GuideStepComponent comp){
		if(comp.battleNode > 0){
			GameSession.Instance.messager.world.TryAttackIsland(comp.battleNode, null);
		}

		GuideController.Instance.isGuide = false;
		// The counter is set to the closed step, so a later NextStep, which increments, moves to
		// comp.step + 1. The targets come from comp.info, which ShowDelay stores before showing
		// the step.
		currentStep = comp.step;
		List<RectTransform> list = comp.info.GetTargets();
		for(int i = 0; i < list.Count; i ++){
			RectTransform target = list[i];
			
			Button btn = target.GetComponentInChildren<Button>();
			if(btn != null){
				btn.onClick.RemoveListener(GuideUpdateHandler);
			}else{
				Button[] btns = target.GetComponentsInChildren<Button>(true);
				if(btns != null && btns.Length > 0){
					btn = btns[0];
					btn.onClick.RemoveListener(GuideUpdateHandler);
				}else{
					EventTrigger trigger = target.GetComponent<EventTrigger>();
					if(trigger != null){
						// Only the entry added by ShowDelay is removed, and the component is
						// destroyed only when ShowDelay added it.
						ReleaseTrigger(trigger);
					}
				}
			}
		}
		
		comp.UnShow();
		if(comp.openFunction){
			GuidePhaseInfo phase = ConfigContext.Instance.proxy.guide.GetPhaseInfo(id);
			if(phase.openMneus != null && phase.openMneus.Length > 0){
				GameSession.Instance.messager.role.UpdateMenus(phase.openMneus);
			}
		}
		
		GuideController.Instance.NextStep();
	}
	
	IEnumerator NextStepDelay(){
		yield return new WaitForSeconds(delayAuto);
		GuideController.Instance.NextStep();
	}

	public void CloseAllSteps(){
		if(stepComps == null || stepComps.Length < 1){
			return;
		}

		for(int i = 0; i < stepComps.Length; i ++){
			stepComps[i].UnShow();
		}
		UnhookTargets();
		currentStep = 0;
	}

	public GuideStepComponent CurrentStep(){
		return GetStep(currentStep);
	}

	public GuideStepComponent NextStep(){
		if(!isActiveAndEnabled){
			return null;
		}
		currentStep ++;
		// Stopping coroutines here keeps an unfinished ShowDelay from hooking targets or showing
		// an earlier step after this one.
		StopAllCoroutines();
		UnhookTargets();

		for(int i = 0; i < stepComps.Length; i ++){
			stepComps[i].UnShow();
		}
		
		GuideStepComponent comp = GetStep(currentStep);
		
		// With 3 steps and currentStep 3, the counter becomes 4 and null is returned; isComplete
		// then reports true.
		if(comp == null){
			return null;
		}
		
		StartCoroutine(ShowDelay(comp));

		return comp;
	}

	IEnumerator ShowDelay(GuideStepComponent comp){
		// The coroutine waits delayShow seconds, or one frame when that is 0 or less. It then
		// reads currentStep, not comp.step.
		float delay = comp.delayShow;
		if(delay > 0){
			yield return new WaitForSeconds(comp.delayShow);
		}else{
			yield return null;
		}

		GuideTargetDetail info = GetStepInfo(currentStep);
		List<RectTransform> list = info.GetTargets();
		for(int i = 0; i < list.Count; i ++){
			RectTransform target = list[i];

			// A Button on the target itself is preferred, then the first Button in its children
			// including inactive ones, and otherwise a PointerClick EventTrigger entry is added.
			Button btn = target.GetComponent<Button>();
			if(btn != null){
				btn.onClick.AddListener(GuideUpdateHandler);
			}else{
				Button[] btns = target.GetComponentsInChildren<Button>(true);
				if(btns != null && btns.Length > 0){
					btn = btns[0];
					btn.onClick.AddListener(GuideUpdateHandler);
				}else{
					EventTrigger trigger = target.GetComponent<EventTrigger>();
					if(trigger == null){
						trigger = target.gameObject.AddComponent<EventTrigger>();
						addedTriggers.Add(trigger);
					}
					// This adds one PointerClick entry beside any triggers already on the
					// target.
					
					EventTrigger.Entry entry = new EventTrigger.Entry();
					entry.callback = new EventTrigger.TriggerEvent();
					entry.callback.AddListener(EventTriggerHandler);
					entry.eventID = EventTriggerType.PointerClick;
					trigger.triggers.Add(entry);
					hookEntries.Add(entry);
				}
			}

			hookedTargets.Add(target);

			// The coroutine yields once per target, so hooking spans frames. A StopAllCoroutines
			// can cut it short, but the targets already hooked are recorded for unhooking.
			yield return null;
		}
		
		// info is stored before Show so that CloseStepHandle later unhooks the same targets.
		comp.info = info;
		yield return null;
		comp.Show();
	}
	
	public GuideStepComponent GetStep(int step){
		// The check is on currentStep, not on step, so this returns null while currentStep is
		// below 1 whatever step is asked for.
		if(stepComps == null || stepComps.Length < 1 || currentStep < 1){
			return null;
		}
		for(int i = 0; i < stepComps.Length; i ++){
			if(stepComps[i].step == step){
				return stepComps[i];
			}
		}
		return null;
	}

	public void CloseStep(){
		GuideStepComponent comp = GetStep(currentStep);
		if(comp == null){
			return;
		}
		comp.UnShow();
	}

	public bool ShowStep(int step){
		// The guide never goes backwards. With currentStep 3, ShowStep(2) returns false,
		// ShowStep(3) shows step 3 again and ShowStep(5) jumps ahead.
		if(isComplete || currentStep > step || !isActiveAndEnabled){
			return false;
		}

		StopAllCoroutines();
		UnhookTargets();
		currentStep = step;
		for(int i = 0; i < stepComps.Length; i ++){
			stepComps[i].UnShow();
		}
		GuideStepComponent comp = GetStep(currentStep);
		
		if(comp == null){
			return false;
		}

		StartCoroutine(ShowDelay(comp));
		return true;
	}
}
