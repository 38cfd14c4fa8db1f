/*
 * Spawns number copies of either imagePrefab or spritePrefab under this object when isUpdate is
 * ticked in the Inspector, also in edit mode, after removing every existing child.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Image与Sprite效果比对/
/// </summary>
[ExecuteInEditMode]
public class ImageSpriteTest : MonoBehaviour
{
    public Transform imagePrefab;
    public Transform spritePrefab;

    public bool isUpdate = false;
    public bool isImage = false;
    public int number = 200;

    void Update()
    {
        if (isUpdate)
        {
            UpdateObjects();
            isUpdate = false;
        }
    }

    /// <summary>
    /// 更新数量/
    /// </summary>
    public void UpdateObjects()
    {
        Transform[] removeTRF = GetComponentsInChildren<Transform>();
        for (int i = 0; i < removeTRF.Length; i++)
        {
            // Destroying a parent also destroys its children, so later array entries can already
            // compare equal to null; this object itself is in the array and is skipped.
            if (removeTRF[i] != null && removeTRF[i] != transform) DestroyImmediate(removeTRF[i].gameObject);
        }

        if (isImage)
        {
            for (int i = 0; i < number; i++)
            {
                Transform instance = Instantiate(imagePrefab);
                // Passing false keeps the prefab's local position, rotation and scale under the
                // new parent.
                instance.SetParent(transform, false);
            }
        }
        else
        {
            for (int i = 0; i < number; i++)
            {
                Transform instance = Instantiate(spritePrefab);
                instance.SetParent(transform, false);
            }

        }
    }
}
