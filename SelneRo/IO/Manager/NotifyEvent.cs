/*
 * Generic one-argument UnityEvent subclass marked Serializable; it adds no members of its own.
 */
using System;
using UnityEngine.Events;

namespace SelneRo.IO.Manager
{
    [Serializable]
    public class NotifyEvent<T> : UnityEvent<T>
    {

    }
}
