using UnityEngine;

namespace CALVEFEN.Gui
{
    /// <summary>
    /// Follows one finger: the first touch found inside a rect, until it lifts. Positions are in
    /// GUI coordinates (y from the top of the screen).
    /// </summary>
    public class FingerTracer
    {
        private int m_fingerId = -1;
        private Vector2 m_position;

        public Vector2 TracePosition
        {
            get { return m_position; }
        }

        /// <summary>
        /// True while a finger is traced; TracePosition is then where it is now, which may have
        /// left rect.
        /// </summary>
        public bool UpdateTouchPos(Rect rect)
        {
            Touch[] touches = UnityEngine.Input.touches;
            foreach (Touch touch in touches)
            {
                if (touch.fingerId == m_fingerId)
                {
                    return Trace(touch);
                }
            }
            m_fingerId = -1;
            foreach (Touch touch in touches)
            {
                if (rect.Contains(ToGui(touch.position)))
                {
                    m_fingerId = touch.fingerId;
                    return Trace(touch);
                }
            }
            return false;
        }

        private bool Trace(Touch touch)
        {
            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                m_fingerId = -1;
                return false;
            }
            m_position = ToGui(touch.position);
            return true;
        }

        private static Vector2 ToGui(Vector2 screen)
        {
            return new Vector2(screen.x, Screen.height - screen.y);
        }
    }
}
