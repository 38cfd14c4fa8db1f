/*
 * Upgrade record with a build type and grade, required and granted attribute sets, and a sprite
 * path; the constructor creates both attribute models so neither starts null.
 */
using UnityEngine;
using ZStart.Core;
using ZStart.Core.Model;

/// <summary>
/// Corps up model.
/// </summary>
public class CorpsUpModel : ZDataBase
{
    public int buildType;
    public int buildGrade;
    public AttributeModel rely;
    public AttributeModel attribute;
    public string spritePath = string.Empty;

    public CorpsUpModel()
    {
        this.rely = new AttributeModel();
        this.attribute = new AttributeModel();
    }
}
