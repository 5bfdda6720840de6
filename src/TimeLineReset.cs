/*
 * Stops a PlayableDirector, rewinds it to zero and sets it to play on awake.
 */
using UnityEngine;
using UnityEngine.Playables;

public class TimeLineReset : MonoBehaviour
{
    public PlayableDirector m_director;

    public void ResetTimeline()
    {
        m_director.Stop();
        m_director.time = 0;
        m_director.playOnAwake = true;
    }
}
