/*
 * Moves this object toward a destination by linear interpolation in a coroutine and raises an
 * event when it gets within 0.1 units. The destination comes from a fixed offset, a distance along
 * the forward axis, or an indexed from-to entry with its own speed and event; only the last mode
 * uses the index argument.
 */
using UnityEngine;
using UnityEngine.Events;

using System.Collections;
using System.Collections.Generic;


public class MoveAndDoActionAtEnd : MonoBehaviour
{
	public List<MoveAndDoActionData> m_moves;
    public bool m_isLookAtTarget;

    public bool m_useRelativeDestinationOffset;
    public Vector3 m_relativeDestinationOffset;

    public bool m_useForwardDirection;
    public float m_distance;

    public float m_speed;

    public UnityEvent onEndPositionReachedEvent;


	/// <summary>
	/// Set after the first forward move, so later forward moves restart from the position saved as
	/// initPos.
	/// </summary>
	bool isRepeated;
	Vector3 initPos;

	public void MakeMove(int index)
	{
        if(m_useRelativeDestinationOffset)
        {
            // Offset mode moves from wherever the object is now, so repeated calls keep stepping
            // further.
            Vector3 destination = m_relativeDestinationOffset + transform.position;
            StartCoroutine(MakeMoveCoroutine(transform.position, destination));
            return;
        }

		if(m_useForwardDirection)
		{
			if(isRepeated)
			{
				transform.position = initPos;
			}

			Vector3 destination = transform.position + transform.forward * m_distance;
			StartCoroutine(MakeMoveCoroutine(transform.position, destination));
			isRepeated = true;
		}
		else
		{
			// Indexed mode snaps to the entry's start before moving.
			transform.position = m_moves[index].m_from;
			StartCoroutine(MakeMoveCoroutine(index));
		}
	}

	IEnumerator MakeMoveCoroutine(Vector3 from, Vector3 to)
    {
		initPos = from;
        float timer = 0;
        while (Vector3.Distance(transform.position, to) > 0.1f)
        {
            Vector3 newPos = Vector3.Lerp(from, to, timer);
            if(m_isLookAtTarget)
            {
                transform.LookAt(to);
            }
            transform.position = newPos;
            // The timer is the interpolation fraction: with m_speed 0.5 it reaches 1 after about 2
            // seconds.
            timer = Mathf.Clamp01(timer + Time.deltaTime * m_speed);
            yield return new WaitForFixedUpdate();
        }

		onEndPositionReachedEvent.Invoke();
	}

	IEnumerator MakeMoveCoroutine(int index)
    {
        float timer = 0;
        while (Vector3.Distance(transform.position, m_moves[index].m_to) > 0.1f)
        {
            Vector3 newPos = Vector3.Lerp(m_moves[index].m_from, m_moves[index].m_to, timer);
            if(m_isLookAtTarget)
            {
                transform.LookAt(m_moves[index].m_to);
            }
            transform.position = newPos;
            timer = Mathf.Clamp01(timer + Time.deltaTime * m_moves[index].m_speed);
            yield return new WaitForFixedUpdate();
        }

		m_moves[index].onEndPositionReachedEvent.Invoke();
	}
    
    [System.Serializable]
	public class MoveAndDoActionData
	{
        public Vector3 m_from;
        public Vector3 m_to;
        public float m_speed;
        public UnityEvent onEndPositionReachedEvent;
	}
}
