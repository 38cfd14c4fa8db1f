
/// <summary>
/// 警示框选项
/// </summary>
public enum AlertOptionEnum
{
    /// <summary>
    /// Separate bits 0x02 and 0x04 let both options be OR-ed into one mask.
    /// </summary>
    Sure = 0x02,
    Cancel = 0x04,
}
