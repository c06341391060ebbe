/*
 * Holds the UI pieces for world-space bars and markers. ProgressBar turns a value and a maximum
 * into a clamped percentage for its material and a row index into a texture strip, and can blink
 * its renderer when the value is low. UISlot turns to face the current camera every frame and on
 * camera changes, and finds its ProgressBar under a BloodBar child. UITurretClose shows a close
 * marker only while the player's tactics view is deleting turrets.
 */
using UnityEngine;

public class ProgressBar: MonoBehaviour
{

    /// <summary>
    /// Number of rows in the texture strip; Recalculate divides by it.
    /// </summary>
    public int m_levelCount;
    public Texture m_image;
	
    private float m_maxValue;
    private float m_value;
    private float m_percent;
    private int m_level;
    private float m_levelHeight;
    private Rect m_uv;

    /// <summary>
    /// Flashing is on only when this and m_flashTime are both above 0; the defaults of -1 leave it
    /// off.
    /// </summary>
    public float m_flashThreshold = -1.0f;
    public float m_flashTime = -1.0f;
    private float m_flashTimer;
    
	void Start()
    {
		if(!m_image)
		{
        	m_image = renderer.material.mainTexture;
		}
		m_uv.x = 0.0f;
		m_uv.width = 1.0f;
    }

    void Update()
    {
        if (m_flashThreshold > 0.0f && m_flashTime > 0.0f)
        {
            if (m_percent <= m_flashThreshold)
            {
                m_flashTimer += Time.deltaTime;
                // While at or below the threshold, the renderer toggles once every m_flashTime
                // seconds.
                if (m_flashTimer > m_flashTime)
                {
                    renderer.enabled = !renderer.enabled;
                    m_flashTimer = 0.0f;
                }
            }
            else renderer.enabled = true;
        }
        // The shader percentage is pushed only while the renderer is shown.
        if (renderer.enabled)
            renderer.material.SetFloat("_Percentage", m_percent);

    }
    
    private void Recalculate()
    {
        m_percent = Mathf.Clamp01( m_value / m_maxValue );
        // With 4 levels and a value of 30 out of 100, percent is 0.3, level is 1 and uv.y is 0.25;
        // a full bar gives level 4.
        m_level = (int)(m_percent / (1.0f / m_levelCount));
        m_levelHeight = 1.0f / m_levelCount; 
        m_uv.y = Level * m_levelHeight;
        m_uv.height = m_levelHeight;
    }
    

    public float MaxValue
    {
        get { return m_maxValue; }
        set
        {
            m_maxValue = value;
            Recalculate();
        }
    }

    public float Value
    {
        get { return m_value; }
        set
        {
            m_value = value;
            Recalculate();
        }
    }

    private int Level { get { return m_level; } }

    public Rect UVRect { get { return m_uv; } }
    public Texture Image { get { return m_image; } }
} 

public class UIEliteEnemy : MonoBehaviour
{
    public EliteEnemyTip EliteEnemyTip { get; set; }
}

public class UISlot : MonoBehaviour
{
	private void Awake()
	{
		// Subscribing to the static camera event here and unsubscribing in OnDestroy keeps the
		// handler from firing on a destroyed slot.
		Level.OnCameraChange += CameraChange;
	}
	
	private void OnDestroy()
	{
		Level.OnCameraChange -= CameraChange;
	}
	
	private void CameraChange(Camera last, Camera now)
	{		
		// Facing along the reverse of the camera's forward keeps the slot parallel to the screen.
		Vector3 f = -now.transform.forward;
		transform.rotation = Quaternion.LookRotation(f);
	}
	
	
	private void Update()
    {
		if(Level.Instance.CurrentCamera == null)
		{
			return;
		}
		
		Vector3 f = -Level.Instance.CurrentCamera.transform.forward;
		transform.rotation = Quaternion.LookRotation(f);
    }

    /// <summary>
    /// Spawn in t's front of viewDirection.
    /// </summary>
    public void PlaceToFront(Transform t, Vector3 viewDirection)
    {
		// Need render
		if(!t.renderer)
		{
			return;
		}
		
		Bounds tb = t.renderer.bounds;
		
        viewDirection.y = 0.0f;
        viewDirection.Normalize();

        // Moves the slot against the flattened view direction by the larger horizontal half extent
        // of t's bounds; extents of 0.5 in x and 0.8 in z move it 0.8.
        transform.position += -viewDirection * Mathf.Max(tb.extents.x, tb.extents.z);
    }
	
	public ProgressBar Bar
	{
		get
		{
			// Looked up on each access; returns null when there is no BloodBar child.
			Transform t = transform.Find("BloodBar");
			if(!t)
			{
				return null;
			}
			return t.GetComponent<ProgressBar>();
		}
	}
}

public class UITurretClose : MonoBehaviour
{
    private Transform m_objClose;

    public bool bNeedShow = false;

    private void Awake()
    {
        m_objClose = transform.Find("Cube-Close");
    }

    private void Start()
    {
        m_objClose.gameObject.SetActive(false);
    }

    private void Update()
    {
        // While bNeedShow is false, the marker is left as it is and does not turn toward the
        // camera.
        if (!bNeedShow)
        {
            return;
        }

        if (null == Level.Instance)
        {
            return;
        }

        // The marker is active only in the DeleteTurret state.
        if (Level.Instance.Player.m_layerTacticsView.CurrentState == PlayerController.TacticsViewLayer.State.DeleteTurret)
        {
            m_objClose.gameObject.SetActive(true);
        }
        else
        {
            m_objClose.gameObject.SetActive(false);
        }

        if (Level.Instance.CurrentCamera == null)
        {
            return;
        }

        Vector3 f = -Level.Instance.CurrentCamera.transform.forward;
        transform.rotation = Quaternion.LookRotation(f);
    }
}
