using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A level of a dungeon map: its node, the enemy hero, the node's look and its stars. Pressing it
/// (Handler_Click) calls the listener.
/// </summary>
public class FBLevelComponent : GameComponent
{
    public Image heroImage;
    public Image nodeImage;
    public Image[] starImages;

    /// <summary>
    /// The world node of the level.
    /// </summary>
    public long id;

    private UnityAction<FBLevelComponent> callFun;

    public void AddListener(UnityAction<FBLevelComponent> callback)
    {
        callFun = callback;
    }

    public void UpdateInfo(long node, Sprite hero, Sprite nodeSprite)
    {
        id = node;
        heroImage.sprite = hero;
        nodeImage.sprite = nodeSprite;
    }

    /// <summary>
    /// The first star images show a won star, the rest an empty one; e.g. 2 stars of 3 give two
    /// won and one empty.
    /// </summary>
    public void UpdateStar(int star, Sprite won, Sprite empty)
    {
        for (int i = 0; i < starImages.Length; i++)
        {
            starImages[i].sprite = i < star ? won : empty;
        }
    }

    public void Handler_Click()
    {
        if (callFun != null) callFun(this);
    }
}
