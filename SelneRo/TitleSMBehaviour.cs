using ZStart.Core;
using UnityEngine;
using System.Runtime.CompilerServices;
using SelneRo.IO.Enum;
using SelneRo.IO.Manager;
public class TitleSMBehaviour : StateMachineBehaviour
{
    //OnStateEnter和OnStateExit是当一个过渡开始和结束的时候调用的，它们在状态机的任一状态改变的时候被调用，返回调用这个行为的状态机状态信息。

    //当状态机进入和结束当前状态的时候被调用，updata，lateUpadata每一帧调用的时候调用

    //是当Feed在状态机生效的情况下与状态机的动作做了交互的时候被调用。注：正在使用的动画状态需要与StateMachine behavour挂接在一起，也就是说，一次只有一个状态可以通过StateMachine behavour获得反馈信息。 

    // OnStateEnter OnStateUpdate OnStateExit 方法都有来个相同的参数, Animator是状态机组件, AnimatorStateInfo 用于
    // 获取动画状态机的信息 , layerIndex 层索引


    /// <summary>
    /// OnStateEnter 是动画状态进入的时候被调用
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
        ZLog.Warning("SM OnStateEnter....." + stateInfo.fullPathHash);
        // Each time the state is entered, listeners are told to refresh the title info.
        IONotifyManager.SendNotify(IONotifyType.UPDATE_TITLE_INFO, true);
    }

    /// <summary>
    /// OnStateUpdate 是动画状态执行的时候被调用
    /// </summary>
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }


    /// <summary>
    /// OnStateExit 是动画状态离开的时候被调用
    /// </summary>
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        ZLog.Warning("SM OnStateExit....." + stateInfo.fullPathHash);
    }
}
