/*
 * Shows a single confirm dialog with a text and an optional callback that runs on confirm. The
 * text, callback and open flag are static, so they outlive the page object. Show forwards to the
 * live Instance, and a page initialized while the flag is set reopens itself with the kept text
 * and callback.
 */
using UnityEngine;
using System;

public class ConfirmMenu : MenuPage
{
    #region functions
    public static ConfirmMenu Instance;
    public UILabel m_label;
    private TweenAlpha m_alpha;
    private static System.Action m_callBack;
    private static bool m_bOpen = false;
    private static string m_text;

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
    }

    /// <summary>
    /// Does nothing when no page has been initialized or the page was destroyed.
    /// </summary>
    public static void Show(string text, System.Action callBack = null)
    {
        if (Instance != null)
        {
            Instance.OnShow(text, callBack);
        }
    }

    public void OnShow(string text, System.Action callBack)
    {
        m_bOpen = true;
        gameObject.SetActive(true);
        m_alpha.Play();
        m_callBack = callBack;
        m_text = text;
    }

    public void OnConfirm()
    {
        m_bOpen = false;
        // The dialog is hidden before the callback runs, so a callback that opens the dialog again
        // is not undone.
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

    public void OnCannel()
    {
        m_bOpen = false;
        gameObject.SetActive(false);
    }

    #endregion
    #endregion
}
