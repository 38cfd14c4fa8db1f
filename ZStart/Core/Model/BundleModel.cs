using ZStart.Core.Enum;

namespace ZStart.Core.Model
{
    /// <summary>
    /// An asset bundle of the config: where it is downloaded from and its version.
    /// </summary>
    public class BundleModel : ZDataBase
    {
        public string url = string.Empty;
        public uint version = 0;
        public BundleType type = BundleType.COMMON;
    }
}
