/*
 * Pairs a Unity AudioClip with an integer number kept alongside it.
 */
using UnityEngine;
using ZStart.Core.Enum;

public struct AudioClicpInfo
{
    public int number;
    public AudioClip clip;
}
