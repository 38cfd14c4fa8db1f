/*
 * Times bulk operations with Time.realtimeSinceStartup and prints the results, also in edit mode.
 * Each Test method loops counter times (10000 by default) over one kind of work, such as creating
 * GameObjects, instantiating a prefab or starting System.Timers.Timer objects. Only TestGameObject
 * is wired to the on-screen button. TestTimerFor walks the list built by TestTimer, so that call
 * must come first with the same counter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ZStart.Core;
using ZStart.Core.Enum;
using ZStart.Core.Manager;
using ZStart.Core.Model;

/// <summary>
/// 数据测试/
/// </summary>
[ExecuteInEditMode]
public class DataTest : MonoBehaviour
{
    public Transform selfPlayer;
    public Transform rivalPlayer;

    public Transform parent;
    public Transform prefab;

    List<ZDataBase> testList;
    List<System.Timers.Timer> timerList;
    /// <summary>
    /// One-shot switch: set it in the Inspector and the next Update clears it and refreshes
    /// buttons.
    /// </summary>
    public bool isUpdate = false;
    public Button[] buttons;
    public int counter = 10000;

    void Start()
    {
    }

    void Update()
    {
        if (isUpdate)
        {
            isUpdate = false;
            // The true argument includes inactive children in the search.
            buttons = transform.GetComponentsInChildren<Button>(true);
        }
    }

    void TestModel()
    {
        float start_time = Time.realtimeSinceStartup;
        testList = new List<ZDataBase>();
        for (int i = 0; i < counter; i++)
        {
        }
        float end_time = Time.realtimeSinceStartup;

        float used = end_time - start_time;
        // The printed end time is a fresh reading taken after used was computed, so it can be
        // slightly later than end_time.
        print("counter = " + counter + " $$$ start time = " + start_time + " ||| end time == " + Time.realtimeSinceStartup + " time used == " + used);
    }

    void TestTimer()
    {
        float start_time = Time.realtimeSinceStartup;

        timerList = new List<System.Timers.Timer>();
        for (int i = 0; i < counter; i++)
        {
            System.Timers.Timer timer = new System.Timers.Timer();
            // Each timer gets a 1 ms interval and is started; it keeps running until TestTimerFor
            // stops it.
            timer.Interval = 1;
            timer.Start();
            timerList.Add(timer);
        }

        float end_time = Time.realtimeSinceStartup;

        float used = end_time - start_time;
        print("counter = " + counter + " $$$ start time = " + start_time + " ||| end time == " + Time.realtimeSinceStartup + " time used == " + used);
    }

    void TestTimerFor()
    {
        float start_time = Time.realtimeSinceStartup;

        for (int i = 0; i < counter; i++)
        {
            // Indexes up to counter, so timerList must already hold at least counter timers from
            // an earlier TestTimer call.
            timerList[i].Stop();
        }

        float end_time = Time.realtimeSinceStartup;

        float used = end_time - start_time;
        print("counter = " + counter + " $$$ start time = " + start_time + " ||| end time == " + Time.realtimeSinceStartup + " time used == " + used);
    }

    void TestModelFor()
    {
        float start_time = Time.realtimeSinceStartup;

        for (int i = 0; i < counter; i++)
        {
            testList[i].name = "test" + i;
        }

        float end_time = Time.realtimeSinceStartup;

        float used = end_time - start_time;
        print("counter = " + counter + " $$$ start time = " + start_time + " ||| end time == " + Time.realtimeSinceStartup + " time used == " + used);

    }

    void TestGameObject()
    {
        float start_time = Time.realtimeSinceStartup;
        Debug.Log("TestGameObject == " + start_time);
        for (int i = 0; i < counter; i++)
        {
            // Creates empty objects named ID:0, ID:1 and so on, all under parent.
            GameObject monster = new GameObject("ID:" + i);
            monster.transform.parent = parent;
        }
        // The logged diff is the number of seconds spent creating counter objects.
        Debug.Log("TestGameObject == " + Time.realtimeSinceStartup + " --- diff = " + (Time.realtimeSinceStartup - start_time));
    }

    void TestPrefab()
    {
        float start_time = Time.realtimeSinceStartup;
        Debug.Log("TestPrefab == " + start_time);
        for (int i = 0; i < counter; i++)
        {
            // Same measurement as TestGameObject but cloning prefab, giving a cost that can be set
            // against creating empty objects.
            Transform monster = Instantiate(prefab);
            monster.parent = parent;
        }
        Debug.Log("TestPrefab == " + Time.realtimeSinceStartup + " --- diff = " + (Time.realtimeSinceStartup - start_time));
    }

    void OnGUI()
    {
        if (GUI.Button(new Rect(0, 0, 50, 30), "Test"))
        {
            TestGameObject();
        }
    }

}
