/*
 * Shows a reconnect overlay and pauses the level and its joystick while it is up. Update counts
 * whole seconds since Show on the real-time clock, so the count keeps running while the game is
 * paused. The overlay hides as soon as DataNetwork reports a connection. After 15 seconds it gives
 * up, logging out and turning off auto-connect.
 */
using UnityEngine;

public class ReconnectMenu : MenuPage
{
    #region functions
    public static ReconnectMenu Instance;
    public UILabel m_label;
    private TweenAlpha m_alpha;
    private float m_time = 0;
    private float m_count = 0;
    private bool m_show = false;

    public override void Initialize(ViewModel viewModel)
    {
        Initialize();
    }

    public override void Initialize(ViewModelInGame viewModel)
    {
        Initialize();
    }

    void Initialize()
    {
        Instance = this;

        m_alpha = GetComponent<TweenAlpha>();
        if(m_show)
        {
            Show();
        }
    }

    #region interface

    public void Show()
    {
        // Repeated calls while the overlay is shown do not restart the count.
        if(m_show)
        {
            return;
        }
        gameObject.SetActive(true);
        m_show = true;
        m_time = Time.realtimeSinceStartup;
        m_count = 0;
        m_alpha.Play();
        PauseGame(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        m_show = false;
        m_alpha.Play(false);
        PauseGame(false);
    }

    public void Update()
    {
        if(!m_show)
        {
            return;
        }
        // This check runs before m_count is refreshed, so the give-up happens on the frame after
        // the count reaches 15.
        if(m_count >= 15)
        {
            Hide();
            SDKManager.Instance.TryLogout();
            DataNetworkManager.Instance.AutoConnect = false;
            return;
        }
        m_count = (int)(Time.realtimeSinceStartup - m_time);
        m_label.text = string.Format(GameApp.Instance.LocalizationEx["Reconnect.Text"], m_count);
        if(Singleton<DataNetwork>.Instance.IsConnected)
        {
            Hide();
        }
    }

    private void PauseGame(bool pause)
    {
        if(Level.Instance != null)
        {
            Level.Instance.Player.UpdateJoyStick(!pause, !pause);
            Level.Instance.Pause(pause);
        }
    }

    #endregion
    #endregion
}
