/*
 * Tracks the touches on screen each frame, gives each one a role, and lets other code read the
 * drag offset and position for a role. Update walks Input.touches. A touch that begins over a UI
 * object tagged "ChangeWeaponBtn" or "fireBtn" becomes a UI or fire finger, and any other new
 * touch becomes a yaw finger and also drives a double-tap timer. Moved and Stationary touches
 * refresh their record, and Ended or Canceled touches drop it. GetMoveOffset and GetPosition read
 * the same list, so they report whatever the latest Update stored. GetInstance finds or creates
 * the single shared component.
 */
using UnityEngine;
using System.Collections.Generic;


//一次触屏的追踪信息

public class FingerManager : MonoBehaviour {

    public enum FINGER_TAG
    {
        finger_move,            //用来移动的手指
        finger_yaw,            //用来旋转的手指
        finger_fire,            //开的手指
        finger_gameUI
    }


	/// <summary>
	/// One record per tracked touch; m_offset holds the movement since the previous UpdateFinger
	/// call for that finger.
	/// </summary>
	public class TracingFinger
	{
		public int 			    	m_fingerId;			//id: 对应UnityEngine.Touch.fingerId 
		public FINGER_TAG		    	m_eFingerTag;		//用途: 左手移动镜头， 右手旋转镜头
		public Vector2				m_offset;			//触点偏移量
		public Vector2				m_position;		//触点位置
	}

	public float  m_RotationNormalFactor = 0.3f; //旋转系数
	public float m_RotationFireFactor = 0.3f; //点火时旋转系数
    /// <summary>
    /// Time of the last unpaired tap; 0 means no tap is waiting for a second one.
    /// </summary>
    float m_ClickTime = 0.0f;

    /// <summary>
    /// Holds at most one record per fingerId, because AddFinger checks for an existing id before
    /// adding.
    /// </summary>
    private List<TracingFinger>	m_lstFingers = new List<TracingFinger>();
    public static int count = 0;

    public float m_DoubleClickIntenval = 0.3f;
    private Vector2 m_posPreClick = Vector3.zero;
    public float m_fDoubleClickTouchDist = 100f;
		

    
    private static FingerManager m_Instance = null;
    public static FingerManager GetInstance()
    {
        // Looks for a component already in the scene before creating a new GameObject, so callers
        // share the existing one.
        if (m_Instance == null)
        {
            m_Instance = FindObjectOfType<FingerManager>();
            if (m_Instance == null)
            {
                m_Instance = new GameObject("FingerManager").AddComponent<FingerManager>();
            }
        }
        return m_Instance;

    }
	// Use this for initialization
	void Start () {
		// Only claims the slot if GetInstance has not already filled it.
		if(m_Instance ==null)
		{
			m_Instance = this;
		}
        
	}

    void OnDestroy()
    {
        Clear();
        m_Instance = null;
    }

    public void UpdateFinger(int fingerId, Vector2 pos)
    {
        int index = m_lstFingers.FindIndex((TracingFinger tf) => { return tf.m_fingerId == fingerId;});
        if(index >= 0)
        {
            // The offset is the new position minus the stored one, e.g. (100,50) moving to
            // (110,45) gives (10,-5). Ids that are not tracked are ignored.
            m_lstFingers[index].m_offset = pos - m_lstFingers[index].m_position;
            m_lstFingers[index].m_position = pos;
        }
    }
     

    //添加手指
    public void AddFinger(int fingerId, FINGER_TAG eFinger)
    {
        // Reads the position from this frame's touches; if the id is not touching now, nothing is
        // added.
        foreach (Touch touch in Input.touches)
        {
            if (touch.fingerId == fingerId)
            {
                AddFinger(fingerId, eFinger, touch.position);
                break;
            }
        }
    }
	public void AddFinger(int fingerId, FINGER_TAG eFinger, Vector2 pos)
	{
        int index = m_lstFingers.FindIndex((TracingFinger tf) => { return tf.m_fingerId == fingerId; });
        if(index >= 0)
        {
            // For an id that is already tracked, only a yaw finger is re-tagged; any other role
            // keeps its tag and the call does nothing.
            if (m_lstFingers[index].m_eFingerTag == FINGER_TAG.finger_yaw)
            {
                m_lstFingers[index].m_eFingerTag = eFinger;
            }
            return;
        }

		// A new record starts with a zero offset.
		m_lstFingers.Add(new TracingFinger(){m_fingerId = fingerId, m_eFingerTag = eFinger, m_position = pos});	
	}

    //删除手指
    public void DelFinger(int fingerId)
    {
        int index = m_lstFingers.FindIndex((TracingFinger tf) => { return tf.m_fingerId == fingerId; });
        if (index >= 0)
        {
            m_lstFingers.RemoveAt(index);
        }
    }

    //清空
    public void Clear()
    {
        m_lstFingers.Clear();
    }

	Touch? FindFinger(int fingerId)
	{
		foreach (Touch touch in Input.touches) 
		{
			if (touch.fingerId == fingerId) 
			{
				return touch;
			}
		}
        // Returns null when the id is not among this frame's touches.
        return null;
	}

    //找一个正在触摸中的手指
    public Touch? FindRunningFinger(int fingerId)
    {
        Touch? touch = FindFinger(fingerId);
        if(touch != null)
        {
            // A touch that is ending this frame counts as not running, just like one that is
            // absent.
            if(touch.Value.phase == TouchPhase.Ended ||
               touch.Value.phase == TouchPhase.Canceled)
            {
                return null;
            }
        }

        return touch;
    }

	//遍历当前玩家的所有手指， 同时也会删除离开的手指
	public void Update()
	{

        // With no touches at all, every record is dropped, including any whose Ended phase was
        // never seen.
        if(Input.touches.Length <= 0)
        {
            Clear();
        }
        foreach (Touch finger in Input.touches)
        {
            switch (finger.phase)
            {
                case TouchPhase.Began:
                    RaycastHit hit;
                    // Raycasts from the touch position through UICamera; the hit object's tag
                    // decides the role.
                    bool isHit = UICamera.Raycast(finger.position, out hit);
                    if (isHit && hit.transform.tag == "ChangeWeaponBtn")
                    {
                        AddFinger(finger.fingerId, FINGER_TAG.finger_gameUI, finger.position);
                    }
                    else if (isHit && hit.transform.tag == "fireBtn")
                    {
                        AddFinger(finger.fingerId, FINGER_TAG.finger_fire, finger.position);
                    }
                    else
                    {

                        // Double-tap timer: the first tap stores its time and position. A second
                        // tap within m_fDoubleClickTouchDist (100) and m_DoubleClickIntenval (0.3
                        // s) resets the timer to 0. Otherwise that tap starts a new wait. For
                        // example, taps 0.2 s and 40 units apart pair up, while taps 0.5 s apart
                        // do not.
                        if(m_ClickTime == 0)
                        {
                            m_posPreClick = finger.position;
                            m_ClickTime = Time.time;
                        }
                        else
                        {
                            float distance = Vector2.Distance(m_posPreClick, finger.position);
                            if (distance <= m_fDoubleClickTouchDist && (Time.time - m_ClickTime) < m_DoubleClickIntenval)
                            {
                                m_ClickTime = 0;
                            }
                            else
                            {
                                m_posPreClick = finger.position;
                                m_ClickTime = Time.time;
                            }
                        }
                        // The touch is added as a yaw finger whatever the double-tap check
                        // decided.
                        AddFinger(finger.fingerId, FINGER_TAG.finger_yaw, finger.position);
                    }
                    break;

                  

                case TouchPhase.Moved:
                      
                // Stationary uses the same path with an unchanged position, so that finger's
                // offset drops to zero.
                case TouchPhase.Stationary:
                    UpdateFinger(finger.fingerId, finger.position);
                    break;

                case TouchPhase.Ended:
                case TouchPhase.Canceled:
                    DelFinger(finger.fingerId);
                    break;
            }
        }
	}


	//计算正在使用的手指的偏移距离
	//eTag为手指类型， 目前可以获取两根手指，1. 左手移动镜头 2. 右手旋转镜头
	public Vector2 GetMoveOffset(FINGER_TAG eTag)
	{
		Vector2 offset = new Vector2 (0, 0);

        switch(eTag)
        {
            case FINGER_TAG.finger_move:        //射击控制器是不一样的
            case FINGER_TAG.finger_fire:
                // Takes the first finger with this tag. Only the fire offset is scaled, e.g.
                // (10,-5) × 0.3 gives (3,-1.5); a move offset is returned unscaled.
                int index = m_lstFingers.FindIndex((TracingFinger tf) => { return tf.m_eFingerTag == eTag; });
                if (index >= 0)
                {
                    offset = m_lstFingers[index].m_offset;
                }

                if (eTag == FINGER_TAG.finger_fire)
                {
                    offset *= m_RotationFireFactor;
                }
                break;


            case FINGER_TAG.finger_yaw:
                int yaw_index = m_lstFingers.FindIndex((TracingFinger tf) => { return tf.m_eFingerTag == eTag; });
                if(yaw_index>=0)
                {
                    offset = m_lstFingers[yaw_index].m_offset;
                    offset *= m_RotationNormalFactor;
                }
                else 
                {
                    // With no yaw finger, a fire finger's movement drives rotation, scaled by the
                    // fire factor instead of the normal one.
                    yaw_index = m_lstFingers.FindIndex((TracingFinger tf) => { return tf.m_eFingerTag == FINGER_TAG.finger_fire; });
                    if (yaw_index >= 0)
                    {
                        offset = m_lstFingers[yaw_index].m_offset;
                        offset *= m_RotationFireFactor;
                    }
                }
                break;

            default:
                break;
        }



		return new Vector2(offset.x, offset.y);
	}


	public Vector2 GetPosition(FINGER_TAG eTag)
	{
		Vector2 pos = new Vector2 (0, 0);
		
		// Returns (0,0) when no finger has this tag, which matches a real touch at the screen
		// origin.
		int index = m_lstFingers.FindIndex((TracingFinger tf) => { return tf.m_eFingerTag == eTag;});
        if(index >= 0)
        {
            pos = m_lstFingers[index].m_position;
        }



		return new Vector2(pos.x, pos.y);
	}

}
