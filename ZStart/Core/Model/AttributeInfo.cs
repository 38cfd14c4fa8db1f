using System;
using System.Globalization;
using ZStart.Core.Enum;

namespace ZStart.Core.Model
{
    /// <summary>
    /// One attribute: its base value, the value it has now, the last change, a percent bonus, an
    /// increase per level and a ceiling.
    /// </summary>
    [Serializable]
    public class AttributeInfo
    {
        public AttributeType type = AttributeType.None;
        public float basic = 0f;
        public float current = 0f;
        public float increment = 0f;
        public float percent = 0f;
        public float up = 0f;
        public int max = 0;
        private string _message = string.Empty;

        public AttributeInfo()
        {
        }

        public AttributeInfo(AttributeType type)
        {
            this.type = type;
        }

        /// <summary>
        /// The attribute as written in the config data: "12" is a base value of 12, "15%" a percent
        /// bonus of 15.
        /// </summary>
        public string message
        {
            get { return _message; }
            set
            {
                _message = value ?? string.Empty;
                string text = _message.Trim();
                if (text.EndsWith("%"))
                {
                    percent = float.Parse(text.Substring(0, text.Length - 1), CultureInfo.InvariantCulture);
                }
                else if (text.Length > 0)
                {
                    basic = float.Parse(text, CultureInfo.InvariantCulture);
                    current = basic;
                }
            }
        }

        public AttributeInfo Clone()
        {
            return (AttributeInfo)MemberwiseClone();
        }

        public override string ToString()
        {
            return type + "=" + basic + (percent != 0f ? "(" + percent + "%)" : string.Empty);
        }
    }
}
