/*
 * Turns on a list of objects one after another, each after its delayTime, counted on the real-time
 * clock from the previous activation. With delays of 0.5 and 1, the first object appears 0.5
 * seconds after Reset and the second 1 second after that.
 */
using System.Collections.Generic;
using UnityEngine;

public class UISeriesActive : MonoBehaviour
{
    [System.Serializable]
    public class SeriesObject
    {
        public GameObject go;

        public float delayTime;
    }

    public bool m_resetOnEnable = false;

    public List<SeriesObject> m_seriesList = new List<SeriesObject>();

    private float m_timeBegin;
    private int m_activeIndex = 0;

    void Awake()
    {
        Reset();
    }

    void Reset()
    {
        foreach(var so in m_seriesList)
        {
            so.go.SetActive(false);
        }

        m_timeBegin = Time.realtimeSinceStartup;
        m_activeIndex = 0;
    }

    void OnEnable()
    {
        if (m_resetOnEnable) {
            Reset();
        }
    }

    void Update()
    {
        if (m_activeIndex >= m_seriesList.Count) {
            return;
        }

        var curTime = Time.realtimeSinceStartup;
        var passTime = curTime - m_timeBegin;

        var so = m_seriesList[m_activeIndex];

        // Only one object is checked per frame, so entries with zero delay still activate one per
        // frame.
        if (so.delayTime <= passTime) {
            so.go.SetActive(true);

            m_timeBegin = Time.realtimeSinceStartup;
            m_activeIndex++;
        }
    }
}
