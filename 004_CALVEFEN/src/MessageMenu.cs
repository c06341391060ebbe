/*
 * Shows a message dialog with a title, a text and an optional callback that runs on confirm. The
 * title, text, callback and open flag are static and survive the page object. The static Show
 * reaches the page through Instance, and Update copies the stored strings into both labels every
 * frame.
 */
using UnityEngine;
using System;

public class MessageMenu : MenuPage
{
    #region functions
    public static MessageMenu Instance;
    public UILabel m_label;
    public UILabel m_labelTitle;
    private TweenAlpha m_alpha;
    private static System.Action m_callBack;
    private static bool m_bOpen = false;
    private static string m_text;
    private static string m_textTitle;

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
        if(m_bOpen)
        {
            Show(m_text, m_callBack);
        }
    }

    #region interface

    public void Update()
    {
        m_label.text = m_text;
        m_labelTitle.text = m_textTitle;
    }

    /// <summary>
    /// The title falls back to MESSAGE when none is given; without a live Instance the call is
    /// dropped.
    /// </summary>
    public static void Show(string text, System.Action callBack = null, string title = "MESSAGE")
    {
        if (Instance != null)
        {
            Instance.OnShow(text, callBack, title);
        }
    }

    public void OnShow(string text, System.Action callBack, string title)
    {
        m_bOpen = true;
        gameObject.SetActive(true);
        m_alpha.Play();
        m_callBack = callBack;
        m_text = text;
        m_textTitle = title;
    }

    public void OnConfirm()
    {
        m_bOpen = false;
        // Because the dialog is deactivated first, a callback that shows another message leaves
        // that message visible.
        gameObject.SetActive(false);
        if (m_callBack != null)
        {
            m_callBack();
        }
    }

    protected void OnDestroy()
    {
        Instance = null;
    }

    #endregion
    #endregion
}
