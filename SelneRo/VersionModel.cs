/*
 * Holds a version string, a player grade and a serialized list of bundle entries. AddBundle(type,
 * path, ver) builds an entry whose name and url are both the path and whose ID comes from a
 * running counter. The bundles property returns an array copy of the list, and the lookups scan
 * the list by ID or type.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using ZStart.Core;
using ZStart.Core.Enum;
using ZStart.Core.Model;

[Serializable]
public class VersionModel : ZDataBase
{
    public string version = string.Empty;
    public int playerGrade;
    [SerializeField]
    private List<BundleModel> _bundles;

    /// <summary>
    /// Not marked for serialization, so each new instance numbers its bundles from 0 in the order
    /// entries are added through the path overload.
    /// </summary>
    private int counter;
    public VersionModel()
    {
        _bundles = new List<BundleModel>();
    }

    public BundleModel[] bundles
    {
        get
        {
            // CheckRely returns true, so the getter always returns a new array; replacing slots in
            // it leaves the list unchanged, but its elements are the same objects.
            if (CheckRely())
            {
                return _bundles.ToArray();
            }
            Debug.LogError("miss bundle!!!!!");
            return null;
        }
    }

    private bool CheckRely()
    {
        return true;
    }

    public void AddBundle(BundleType type, string path,int ver)
    {
		// An empty path is ignored and uses no ID.
		if (string.IsNullOrEmpty(path))
		{
			return;
		}
        BundleModel model = new BundleModel();
        model.url = path;
        model.type = type;
        model.ID = counter++;
        model.name = path;
        // A negative ver wraps when cast to uint, so -1 becomes 4294967295.
        model.version = (uint)ver;
        AddBundle(model);
    }

    public void AddBundle(BundleModel model)
    {
        if (model == null)
        {
            return;
        }

        // The list is created again here if serialization left it null.
        if (_bundles == null)
        {
            _bundles = new List<BundleModel>();
        }
        _bundles.Add(model);
    }

    public BundleModel GetBundleByID(int id)
    {
        foreach (BundleModel model in _bundles)
        {
            if (model.ID == id)
            {
                return model;
            }
        }
        return null;
    }

    public BundleModel[] GetBundleByType(BundleType type)
    {
        // A type with no bundles gives an empty array, whereas GetBundleByID returns null on a
        // miss.
        List<BundleModel> list = new List<BundleModel>();
        foreach (BundleModel model in _bundles)
        {
            if (model.type == type)
            {
                list.Add(model);
            }
        }
        return list.ToArray();
    }
}
