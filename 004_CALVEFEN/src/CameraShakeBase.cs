using UnityEngine;

/// <summary>
/// Between shakes it eases the camera back toward m_TransformPos at a rate of 10 times deltaTime
/// each frame.
/// </summary>
public class CameraShakeBase : MonoBehaviour 
{
    public Transform m_TransformPos;
    
    protected bool m_Shaking;

	void Start() 
	{
        m_Shaking = false;
	}
	
    // 每帧摄像机都回归原始位
    // camera摆动结束的条件： 震动幅度减小到0，或时间超过摇摄时间（摇摄一般都是短暂的，以免头晕）   
	public virtual void Update () 
	{
        if ( !m_Shaking && m_TransformPos != null ) 
        {
            transform.localPosition = Vector3.Lerp( transform.localPosition, m_TransformPos.localPosition, Time.deltaTime * 10 );
        }
	}
	
    // Note: DoShakeTest() interface will be called from UnityInspectorExtends ( 编辑器中 )
    public virtual void DoShakeTest()
    {
        
    }
}
