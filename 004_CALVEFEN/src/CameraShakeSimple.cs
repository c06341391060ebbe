/*
 * Shakes the camera around the pose saved when DoShake starts. Each frame places it at a random
 * point within ShakeIntensity of the saved position and nudges the saved rotation. The intensity
 * then drops by ShakeDecay until it is no longer positive.
 */
using UnityEngine;

public class CameraShakeSimple : CameraShakeBase
{
    // 震动原始位置和原始角度
    // 震动结束后会停在该位置
	Vector3 OriginalPos;
	Quaternion OriginalRot;

    public float m_testShakeIntensity = 0.3f;
    public float m_testShakeDecay = 0.02f;
    
    float ShakeIntensity = 0.3f;
    float ShakeDecay = 0.02f;
    
	void Start() 
	{
        m_Shaking = false;
	}
	
	public override void Update () 
	{
		if(m_Shaking)
		{
		    if (ShakeIntensity > 0)
		    {
			    // 震动后位置、角度
			    transform.position = OriginalPos + Random.insideUnitSphere * ShakeIntensity;
			    transform.rotation = new Quaternion(
				    OriginalRot.x + Random.Range(-ShakeIntensity,ShakeIntensity) * .2f,
				    OriginalRot.y + Random.Range(-ShakeIntensity,ShakeIntensity) * .2f,
				    OriginalRot.z + Random.Range(-ShakeIntensity,ShakeIntensity) * .2f,
				    OriginalRot.w + Random.Range(-ShakeIntensity,ShakeIntensity) * .2f);
			
                // 摇晃的范围越来越小
			    ShakeIntensity -= ShakeDecay;
                // 摇摄一般都是短暂的，以免头晕
		    }
			// The decay is per frame, not per second, so 0.3 with 0.02 lasts about 15 frames
			// whatever the frame rate.
			m_Shaking = (ShakeIntensity > 0);
		}
		
        base.Update();
	}
	
	public override void DoShakeTest()
	{
		DoShake( m_testShakeIntensity, m_testShakeDecay );
	}
	
	// DoShake() 原始状态基础上设摇摄状态
    // camera摆动结束的条件： ShakeIntensity 不再大于 0
	public void DoShake(float fIntensty, float fShakeDecay)
	{
        // Calls during a shake are ignored, so the saved pose stays the one taken before the shake
        // began.
        if (m_Shaking == true)
        {
            return;
        }
        
		OriginalPos = transform.position;
		OriginalRot = transform.rotation;
        
		ShakeIntensity = fIntensty;
		ShakeDecay = fShakeDecay;
		m_Shaking = true;
	}
}
