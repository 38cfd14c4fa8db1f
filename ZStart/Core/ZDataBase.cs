using System;

namespace ZStart.Core
{
    /// <summary>
    /// Base of the data models: an id, a unique id and a name.
    /// </summary>
    [Serializable]
    public class ZDataBase
    {
        public long ID = 0;
        public string UID = string.Empty;
        public string name = string.Empty;

        /// <summary>
        /// Clears what the model holds; the base holds nothing to clear.
        /// </summary>
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Takes the id, unique id and name of another model.
        /// </summary>
        public virtual void Copy(object data)
        {
            ZDataBase other = data as ZDataBase;
            if (other == null) return;
            ID = other.ID;
            UID = other.UID;
            name = other.name;
        }
    }
}
