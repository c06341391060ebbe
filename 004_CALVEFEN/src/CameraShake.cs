/*
 * Moves the camera in a decaying sine pattern. Shake stores the amplitude, duration and frequency
 * and sets the shared m_Shaking flag. Each Update then offsets the transform until the amplitude
 * runs out, after which the base Update eases the camera back toward m_TransformPos.
 */
using UnityEngine;

public class CameraShake : CameraShakeBase
{
    float TimeSinceCameraShakeStart;    // 开始摇晃的时间
    float CameraShakeDamperRate;        // 摇晃减弱的比例: magnitude/duration
    float CameraShakeMagnitude;         // 震动幅度($m_testmagnitude)
    float CameraShakeDuration;          // 持续时间($m_testduration) 
    float CameraShakeFrequencyMultiplier; // 频率($m_testfreqMult)


    public float m_testmagnitude = 0.8f;
    public float m_testduration = 1f;
    public float m_testfreqMult = 10;

    void Start()
    {
        m_Shaking = false;
        TimeSinceCameraShakeStart = 0.0f;
        CameraShakeDamperRate = 0.0f;
        CameraShakeMagnitude = 0.0f;
        CameraShakeDuration = 0.0f;
        CameraShakeFrequencyMultiplier = 1.0f;
    }
    // 每帧调用
    public override void Update()
    {
        if (m_Shaking)
        {
            TimeSinceCameraShakeStart -= Time.smoothDeltaTime; // 计算时间间隔
            // The amplitude falls by magnitude/duration per second, so it reaches zero after about
            // duration seconds. With 0.8 and 1, about 0.0133 is removed per frame at 60 fps, and
            // the shake ends near frame 60.
            CameraShakeMagnitude -= Time.smoothDeltaTime * CameraShakeDamperRate; // 减弱比例*时间间隔就是有时间衰减的震动幅度

            // 震动幅度减小到0，或时间超过摇摄时间（摇摄一般都是短暂的，以免头晕），则停止摇摄
            if (CameraShakeMagnitude <= 0.0f || TimeSinceCameraShakeStart > CameraShakeDuration)
            {
                m_Shaking = false;
            }
            else
            {
                // The x and y offsets use rates of 35 and 50 times the multiplier, so the two axes
                // drift out of phase instead of moving along one line.
                float xFactoredMagnitude = Mathf.Sin(TimeSinceCameraShakeStart * 35 * CameraShakeFrequencyMultiplier) * CameraShakeMagnitude;
                float yFactoredMagnitude = Mathf.Sin(TimeSinceCameraShakeStart * 50 * CameraShakeFrequencyMultiplier) * CameraShakeMagnitude;

                // Translate moves relative to the current position, so each frame's offset adds to
                // the last. The camera is not pulled back until m_Shaking is false.
                transform.Translate(xFactoredMagnitude, yFactoredMagnitude, 0.0f);
            }
        }        // end if (m_Shaking)

        base.Update();
    }


    public override void DoShakeTest()
    {
        // 震动幅度0.8f, 持续时间1f, 频率10f, 延迟0f
        Shake(m_testmagnitude, m_testduration, m_testfreqMult, 0.0f);
    }


    public void Shake(float magnitude, float duration, float freqMult, float delay)
    {
        // 已经开始摇摄了
        if (m_Shaking == true)
        {
            return;
        }


        // A zero or negative duration or magnitude leaves all state unchanged. Duration must be
        // positive because it divides the magnitude to give the damping rate.
        if (duration > 0.0f && magnitude > 0.0f)
        {
            if (delay > 0.0f)
            {
                return;
            }

            if (!m_Shaking)
            {
                m_Shaking = true;
            }

            TimeSinceCameraShakeStart = 0.0f;
            CameraShakeDamperRate = magnitude / duration;
            CameraShakeMagnitude = magnitude;
            CameraShakeDuration = duration;
            CameraShakeFrequencyMultiplier = freqMult;
        }
    }
}
