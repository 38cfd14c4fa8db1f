namespace ZStart.Core.Enum
{
    /// <summary>
    /// Named request channels; each is the module number of its requests.
    /// </summary>
    public enum WWWType
    {
        Role = 3,
        Prop = 9,
    }
}
