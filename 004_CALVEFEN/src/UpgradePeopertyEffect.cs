/*
 * Fans the object's child transforms out from a center point along an elliptical arc when the
 * object is enabled, tweening each child into place over 0.5 seconds. The layout chooses whether
 * the arc goes up or down and whether it opens to the left or the right. OnEnable sets a flag, and
 * the next Update that sees at least one child runs the effect once.
 */
using UnityEngine;

public class UpgradePeopertyEffect : MonoBehaviour
{
    public Transform center;
    public Layout layout;


    private bool Enable;
    /// <summary>
    /// Vertical spacing between successive children on the arc.
    /// </summary>
    private float offsetY = 50f;
    
    private float radiusX = 400f;
    private float radiusY = 400f;
    /// <summary>
    /// Vertical offset of the first child from the center. Each following child sits offsetY closer
    /// to the center's height.
    /// </summary>
    private float upY_Begin = 250f;

    /// <summary>
    /// The flag is cleared before Effect runs, so the fan-out happens once per enable. With no
    /// children the flag stays set, and the effect waits until children exist.
    /// </summary>
    public void Update()
    {
        if (Enable && transform.childCount > 0)
        {
            Enable = false;
            Effect();
        }
    }

    /// <summary>
    /// For child i, deltaY = 250 - 50*i and angle = asin(deltaY/400). x is placed
    /// radiusX*cos(angle) to the left or right of the center. Example: i=0 gives deltaY=250, angle
    /// ≈ 0.675 rad, cos ≈ 0.781, so x sits about 312 units from center; i=5 gives deltaY=0 and the
    /// full 400. Down layouts walk the children from last to first and mirror y below the center.
    /// </summary>
    private void Effect()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = IsUpType ? transform.GetChild(i): transform.GetChild(transform.childCount - i - 1);
            Vector3 to = child.localPosition;

            float deltaY = upY_Begin - offsetY * i;
            to.y = IsUpType ? center.localPosition.y + deltaY : center.localPosition.y - deltaY;
            float angle = Mathf.Asin((deltaY) / radiusY);

            to.x = IsLeftType ? center.localPosition.x - radiusX * Mathf.Cos(angle) : center.localPosition.x + radiusX * Mathf.Cos(angle);
            child.position = center.position;

            // Each child starts at the center, is activated, and then tweens to its computed local
            // position.
            child.localPosition = Vector3.zero;
            child.gameObject.SetActive(true);
            TweenPosition.Begin(child.gameObject, 0.5f, to);    
        }        
    }

    public enum Layout
    {
        LeftUp, RightUp, LeftDown, RightDown
    }

    private bool IsUpType
    {
        get{
           return (layout == Layout.LeftUp || layout == Layout.RightUp) ? true : false;
        }
    }

    private bool IsLeftType{

        get{
            return (layout == Layout.LeftUp || layout == Layout.LeftDown) ? true : false;
        }
    }
    

    void OnEnable()
    {
        Enable = true;
    }

}
