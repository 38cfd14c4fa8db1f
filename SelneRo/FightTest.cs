/*
 * Draws a test panel with one button per entry in heroList and four toggles along the bottom for
 * the isSelf, isDie, isBeatBack and isFirst flags. Number keys 4, 5 and 6 each pass a fixed ID to
 * DoRoundEnd. Start waits one frame before creating the list and setting isStart, and OnGUI draws
 * nothing until then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ZStart.Core;
using ZStart.Core.Controller;
using ZStart.Core.Enum;
using ZStart.Core.Manager;
using ZStart.Core.Model;

/// <summary>
/// 战斗测试/
/// </summary>
public class FightTest : MonoBehaviour
{
    public Transform selfPlayer;
    public Transform rivalPlayer;

    public bool isSelf = false;
    public bool isDie = false;
    public bool isBeatBack = false;
    public bool isFirst = false;

    List<PropModel> heroList;
    bool isStart = false;

    IEnumerator Start()
    {
        yield return null;

        heroList = new List<PropModel>();

        isStart = true;
    }

    void UpdateSkill(long hero)
    {
    }

    void UpdateHero(long hero)
    {
    }

    bool HasHero(long hero, List<PropModel> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            // Linear search by ID; it returns false for an empty list.
            if (list[i].ID == hero) return true;
        }
        return false;
    }

    void Update()
    {
        #region key control

        ProcessInput();

        #endregion
    }

    void OnGUI()
    {
        if (!isStart) return;

        for (int i = 0; i < heroList.Count; i++)
        {
            // Buttons stack downward 40 pixels apart starting at y = 40; a click passes that
            // hero's ID to UpdateSkill and then to UpdateHero.
            if (GUI.Button(new Rect(10, (i + 1) * 40, 80, 30), "" + heroList[i].name))
            {
                UpdateSkill(heroList[i].ID);
                UpdateHero(heroList[i].ID);
            }
        }

        // Each toggle's label shows the flag's current value, and the row sits 50 pixels above the
        // bottom of the screen.
        if (GUI.Button(new Rect(100, Screen.height - 50, 90, 30), "切换角色 " + isSelf))
        {
            isSelf = !isSelf;
        }
        if (GUI.Button(new Rect(200, Screen.height - 50, 90, 30), "切换死亡 " + isDie))
        {
            isDie = !isDie;
        }
        if (GUI.Button(new Rect(300, Screen.height - 50, 90, 30), "切换反击 " + isBeatBack))
        {
            isBeatBack = !isBeatBack;
        }
        if (GUI.Button(new Rect(400, Screen.height - 50, 90, 30), "切换先攻 " + isFirst))
        {
            isFirst = !isFirst;
        }


    }

    void ProcessInput()
    {
        // GetKeyUp fires once on release, so holding a key triggers DoRoundEnd only once.
        if (Input.GetKeyUp(KeyCode.Alpha4))
        {
            DoRoundEnd(70004001);
        }
        if (Input.GetKeyUp(KeyCode.Alpha5))
        {
            DoRoundEnd(70005104);
        }
        if (Input.GetKeyUp(KeyCode.Alpha6))
        {
            DoRoundEnd(70006004);
        }
    }

    void DoInit()
    {
    }

    void DoRoundEnd(int prop)
    {
    }

}
