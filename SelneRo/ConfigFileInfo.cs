/*
 * Holds one configuration file entry: its parent, type, name, text content and full path.
 */
using UnityEngine;
using ZStart.Core;
using ZStart.Core.Model;
using ZStart.Core.Util;
using ZStart.Core.Enum;
using ZStart.Core.Manager;

public class ConfigFileInfo
{
    public long parent;
    public ConfigFileTypeEnum type;
    public string name = string.Empty;
    public string text = string.Empty;
    public string fullPath = string.Empty;

}
