/*
 * Runs a paced slideshow of tutorial steps. OnShow(true) opens the tutorial panel, flags the game
 * as in a tutorial, rewinds to the first step and shows it. Each later NextStep call shows the
 * next step's image and text, but only if more than a second has passed since the last accepted
 * call. Once every step has been shown, it advances whichever forced guide step matches first and
 * closes the panel through OnShow(false). The image and text are held in EZData Property objects,
 * and Steps must be filled before the tutorial is shown.
 */
using UnityEngine;
using EZData;
using CALVEFEN;
using System.Collections.Generic;

public class TutorialContext : Context
{
	/// <summary>
	/// This is the position of the next step to display. OnShow(true) resets it to 0, and it equals
	/// Steps.Count once every step has been shown.
	/// </summary>
	private int m_nNextIndex;
	/// <summary>
	/// This holds the server time of the last accepted NextStep call and is the base for the
	/// one-second spacing check.
	/// </summary>
	private System.DateTime m_timeBegin;
	private readonly Property<Texture2D> _privateTutorialImageProperty = new Property<Texture2D>();
	private readonly Property<string> _privateDesctiptProperty = new Property<string>();
	private List<TutorialData.FirstOpenTutorial.TutorialStep> m_tutorialSteps = new List<TutorialData.FirstOpenTutorial.TutorialStep>();
	private string m_strPnl = string.Empty;
	
	/// <summary>
	/// The view model argument is not kept by this context.
	/// </summary>
	public TutorialContext(ViewModel viewModel)
	{
	}
	
	public Property<Texture2D> TutorialImageProperty
	{
		get { return _privateTutorialImageProperty; }
	}
	
	public Texture2D TutorialImage
	{
		get { return TutorialImageProperty.GetValue(); }
		set { TutorialImageProperty.SetValue(value); }
	}
	
	public Property<string> DesctiptProperty
	{
		get { return _privateDesctiptProperty; }
	}
	
	public string Desctipt
	{
		get { return DesctiptProperty.GetValue(); }
		set { DesctiptProperty.SetValue(value); }
	}

	/// <summary>
	/// The setter swaps the list without resetting m_nNextIndex, so it should run before
	/// OnShow(true).
	/// </summary>
	public List<TutorialData.FirstOpenTutorial.TutorialStep> Steps
	{
		get { return m_tutorialSteps; }
		set { m_tutorialSteps = value; }
	}
	
	public string StrPnl
	{
		get { return m_strPnl; }
		set { m_strPnl = value; }
	}

	public void OnShow(bool bShow)
	{
		GameApp.Instance.InTutorial = bShow;
		if (bShow)
		{
			GameUIAPI.ShowWindow("Panel-tutorial", null, true, true);
			m_nNextIndex = 0;
			// Backdating the start by one hour makes the check in NextStep pass, so the first step
			// appears immediately instead of being dropped.
			m_timeBegin = TimeManager.Instance.GetServerNow().AddHours(-1.0);
			NextStep();
		}
		else
		{
			GameUIAPI.ShowWindow("Panel-tutorial", null, true, false);
		}
	}
	
	public void NextStep()
	{
		// The gap must be strictly more than one second. A call 0.8 s after the last accepted one
		// is ignored and changes nothing.
		if ((TimeManager.Instance.GetServerNow() - m_timeBegin).TotalSeconds > 1)
		{
			m_timeBegin = TimeManager.Instance.GetServerNow();
			if (m_nNextIndex < m_tutorialSteps.Count)
			{
                // If the path does not load as a Texture2D, the "as" cast yields null, and that
                // null is what gets assigned.
                TutorialImage = Resources.Load(m_tutorialSteps[m_nNextIndex].Image) as Texture2D;
				Desctipt = m_tutorialSteps[m_nNextIndex].Desctipt;
				m_nNextIndex++;
			}
			else
			{
                // Only the first matching guide state in this chain is advanced. The panel is
                // closed afterwards whether or not any branch matched.
                if (GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.DOCK1_OUT))
                {
                    GuideComm.Instance.ForceStep(GUIDE_FORCE_STEP.DOCK1_OUT, 3);
                }
				else if (GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.DOCK2_OUT))
                {
                    GuideComm.Instance.ForceStep(GUIDE_FORCE_STEP.DOCK2_OUT, 3);
                }
				else if (GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.DOCK3_OUT))
                {
                    GuideComm.Instance.ForceStep(GUIDE_FORCE_STEP.DOCK3_OUT, 3);
                }
				else if (GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.DOCK4_OUT))
                {
                    GuideComm.Instance.ForceStep(GUIDE_FORCE_STEP.DOCK4_OUT, 3);
                }
				else if (GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.UPGRADE_WEAPON, 3) && ViewModel.Instance!=null && ViewModel.Instance.GetMenuByType(typeof(WarehouseMenu))!=null && ViewModel.Instance.GetMenuByType(typeof(WarehouseMenu)).IsShow)
                {                    
					// This branch is reached only when the upgrade-weapon guide is at step 3 and
					// the warehouse menu exists and is showing. It moves that guide to step 4.
					GuideComm.Instance.ForceStep(GUIDE_FORCE_STEP.UPGRADE_WEAPON, 4);
                }
				else if (GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.UPGRADE_WEAPON_BEGIN) && ViewModel.Instance!=null && ViewModel.Instance.GetMenuByType(typeof(WarehouseMenu))!=null && ViewModel.Instance.GetMenuByType(typeof(WarehouseMenu)).IsShow)
                {                    
					// The begin step is completed first, and then the upgrade guide jumps straight
					// to step 4.
					GuideComm.Instance.ForceStepNext(GUIDE_FORCE_STEP.UPGRADE_WEAPON_BEGIN);
					GuideComm.Instance.ForceStep(GUIDE_FORCE_STEP.UPGRADE_WEAPON, 4);
                }
				else if (GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.BUY_WEAPON, 2) 
					|| GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.BUY_WEAPON, 1))
                {
					// An id of 0 or less moves the guide on. For a positive id, owning the item
					// moves the guide on, and not owning it sets step 3.
					int id = GuideComm.Instance.GuideItemId(GUIDE_FORCE_STEP.BUY_WEAPON);
					if (id > 0)
					{
						if (GameApp.Instance.Profile.Items.FindItemByTypeID(id) != null)
						{
							GuideComm.Instance.ForceStepNext(GUIDE_FORCE_STEP.BUY_WEAPON);
						}
						else
						{
							GuideComm.Instance.ForceStep(GUIDE_FORCE_STEP.BUY_WEAPON, 3);
						}
					}
					else
					{
						GuideComm.Instance.ForceStepNext(GUIDE_FORCE_STEP.BUY_WEAPON);
					}
                }
				else if (GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.UPGRADE_TURRENT))
                {                    
					GuideComm.Instance.ForceStep(GUIDE_FORCE_STEP.UPGRADE_TURRENT, 4);
                }
				OnShow(false);
			}
		}
	}
}
