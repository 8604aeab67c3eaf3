/*
 * Records the object's position every frame into a list with the newest entry first. While
 * isRewinding is set, it plays the list back one entry per frame, from newest to oldest, and stops
 * the rewind once the list is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewindTimes : MonoBehaviour
{
    public bool isRewinding;

    List<Vector3> positions;

    void Start()
    {
        positions = new List<Vector3>();
    }

    void Update()
    {
        if (isRewinding)
            Rewind();
        else
            Record();
    }

    void Rewind()
    {
        if(positions.Count > 0)
        {
            transform.position = positions[0];
            positions.RemoveAt(0);
        }
        else
        {
            StopRewind();
        }
    }

    void Record()
    {
        // The cap is derived from fixedDeltaTime, while entries are added once per rendered frame.
        // With a fixedDeltaTime of 0.02 the bound is 250, so the list holds at most 251 entries
        // and the oldest one is dropped from the end.
        if (positions.Count > Mathf.Round(5f / Time.fixedDeltaTime))
            positions.RemoveAt(positions.Count - 1);

        positions.Insert(0, transform.position);
    }

    public void StartRewind()
    {
        isRewinding = true;
    }

    public void StopRewind()
    {
        isRewinding = false;
    }
}
