/*
 * Moves the object by the animated root bone's horizontal displacement while a chosen clip plays.
 * It pins the bone's local x and z to 0 so the mesh doesn't drift away from the object. LateUpdate
 * measures the delta after animation has run, and the next Update applies it, turned by the
 * object's rotation.
 */
using UnityEngine;

public class RootMotion : MonoBehaviour
{
    private Animation m_anim;
    private Transform m_rootBone;
    private Vector3 m_lastRootPos;
    private Vector3 m_rootMotion;
    
    public string m_motionMove;

    private void Start()
    {
        // Needs a child named Mesh that has an Animation, and a SkinnedMeshRenderer with a root
        // bone.
        m_anim = transform.Find("Mesh").animation;
        SkinnedMeshRenderer skin = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
        m_rootBone = skin.rootBone;
        m_rootMotion = Vector3.zero;
        m_lastRootPos = m_rootBone.localPosition;
    }

    private void Update()
    {
        Vector3 worldMove = transform.TransformDirection(m_rootMotion);
        transform.Translate(worldMove, Space.World);
    }

    // LateUpdate在骨骼更新后,所以放在LateUpdate中计算位移,由于LateUpdate较靠后;
    // 因此这些值将在下一帧每次update时马上起作用;
    private void LateUpdate()
    {
        Vector3 thisRootPos = m_rootBone.localPosition;
        // If the bone was at x 0.05 and the animation now puts it at 0.10, the motion is 0.05, and
        // 0.10 stays as the baseline even though the bone is reset to 0.
        m_rootMotion = thisRootPos - m_lastRootPos;
        m_lastRootPos = thisRootPos;

        thisRootPos.x = 0.0f;
        thisRootPos.z = 0.0f;
        m_rootMotion.y = 0.0f;
        m_rootBone.localPosition = thisRootPos;

        // While any other clip plays, the baseline is reset and movement stops.
        if (!m_anim.IsPlaying(m_motionMove))
        {
            m_lastRootPos = m_rootBone.localPosition;
            m_rootMotion = Vector3.zero;
        }
    }

    public void Reset(string motionMove)
    {
		m_motionMove = motionMove;
        m_lastRootPos = m_rootBone.localPosition;
        m_rootMotion = Vector3.zero;
    }
}
