/*
 * Jitters the camera by random amounts along its world y and z axes. ShakeCam stores the range and
 * starts a coroutine that zeroes it after the given seconds. Update keeps shaking while the range
 * is above zero, then lets the base Update ease the camera back.
 */
using UnityEngine;
using System.Collections;

public class CameraShakeQuake : CameraShakeBase
{
    private float m_Duration;

    public float m_testShakeRange = 0.5f;
    public float m_testShakeDuration = 1f;
    
	void Start () 
	{
        m_Shaking = false;
	}
	
    // 每帧调用
    // 对 m_TransformPos 位置的camera 随机上下左右移动
	public override void Update () 
	{
        // This early return also skips base.Update, so no easing back happens in these frames.
        if (Level.Instance.Player == null || Level.Instance.Player.m_layerFps == null) return;

		if (m_Shaking)
        {
            // 每次随机上下摆动，一定时间后停止
            if (m_Duration > 0) 
            {
			    // The offset is uniform in [-range, range). The same value goes to both y and z,
			    // so the camera moves along a diagonal, and the offsets add up from frame to
			    // frame.
			    float RadomRange = Random.value * m_Duration * 2 - m_Duration;
			    
                Vector3 moveAmt = transform.position;
			    moveAmt.y += RadomRange;
			    moveAmt.z += RadomRange;
			    transform.position = moveAmt;
            }
			
			m_Shaking = (m_Duration > 0);  // 停止条件
		}
        
        base.Update();
	}
	
	public void ShakeCam(float amt, float duration)
	{
		m_Duration = amt;
		m_Shaking = true;
        
        // StartCoroutine cannot run on an inactive object, so the timer is only started when the
        // object is active.
        if( gameObject.activeInHierarchy == true )
        {
    		StartCoroutine( ShakeCamDuration( duration ) );
        }
	}
	
    // camera上下摆动持续时间(duration) 后停止
	IEnumerator ShakeCamDuration( float duration )
	{
        yield return new WaitForSeconds( duration );
		// Each call starts its own timer; whichever finishes first zeroes the range for any shake
		// then running.
		m_Duration = 0;
	}
	
    // 供编辑器调用摆动camera
    public override void DoShakeTest()
    {
        ShakeCam( m_testShakeRange, m_testShakeDuration );
        m_Shaking = true;
    }
}
