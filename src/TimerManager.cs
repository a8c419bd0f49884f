/*
 * Runs one Timer made with 3: two logging handlers join its tick event, Update advances it by each
 * frame's time, and OnDestroy detaches them.
 */
using UnityEngine;

public class TimerManager : MonoBehaviour
{
    Timer test;
    void Start()
    {
        test = new Timer(3);
        test.tick += Test;
        test.tick += Test2;
        test.Start();
    }

    void Update()
    {
        test.Update(Time.deltaTime);
    }

    void OnDestroy()
    {
        // Skips detaching when Start never created the timer.
        if (test == null)
        {
            return;
        }
        test.tick -= Test;
        test.tick -= Test2;
    }

    void Test()
    {
        Debuger.Log("1");
    }

    void Test2()
    {
        Debuger.Log("2");
    }
}
