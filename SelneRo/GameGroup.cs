/*
 * Tracks the wanted visibility in the serialized isShow flag and opens or closes the group only
 * once start has finished; a request made earlier is recorded and Start replays it.
 */
using UnityEngine;
using ZStart.Core.Util;
using ZStart.Core;
using ZStart.Core.View;

public abstract class GameGroup : ZUIGroup
{	
	[SerializeField]
	private bool isShow;


	protected GameGroup()
	{}


    protected override void Start()
	{
        base.Start();

        // Replays the wanted state when it differs from the open state.
        if (isShow != _isOpen) { if (isShow) { Appear(); } else { Disappear(); } }
    }

    public virtual void AddListeners(){}

    public virtual void RemoveListeners(){}

    public override void Appear()
    {
		isShow = true;

        if (isStartEnd)
        {
	        _isOpen = true;
	        if (!gameObject.activeInHierarchy) { gameObject.SetActive(true); }
	        AddListeners();
        }else
		{
			this._isOpen = false;
		}
	}

    public override void Disappear()
    {
		isShow = false;

        if (isStartEnd)
        {
	        RemoveListeners();
	        this.Clear();
	        _isOpen = false;
	        if (gameObject.activeInHierarchy) { gameObject.SetActive(false); }
        }else
		{
			_isOpen = true;
		}
    }

    protected void CheckState()
    {
		
    }
}
