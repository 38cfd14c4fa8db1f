namespace ZStart.Core.Event
{
    /// <summary>
    /// Something that counts down: the remaining seconds each update, and a call when it ends.
    /// </summary>
    public interface ITimerHandler
    {
        int OnTimerUpdate();

        void OnTimerOver();

        string uid { get; }
    }
}
