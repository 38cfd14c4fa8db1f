/*
 * TaskInfo records the current node with maps of completed and opened tasks, and TaskModel is a
 * plain set of task fields.
 */
using System.Collections.Generic;
using ZStart.Core;

public struct TaskInfo
{
    public int point; //你当前所在的节点
    public Dictionary<int, int> completes; //N->Y 任务1未完成 已经完成
    public Dictionary<int, int> opens;//Y->N  任务1已领取 未领取
    /// <summary>
    /// A default TaskInfo leaves both dictionaries null, so use this constructor before writing to
    /// them.
    /// </summary>
    public TaskInfo(int p)
    {
        point = p;
        completes = new Dictionary<int, int>();
        opens = new Dictionary<int, int>();
    }
}

public class TaskModel : ZDataBase
{
    public int type;
    public int next;
    public int counter;
    public int number;
    public int point;
    public string description = string.Empty;
    public string awards = string.Empty;
    public bool isComplete;
    public string sprite;
}
