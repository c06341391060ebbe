using UnityEngine;
using System.Collections.Generic;
using CALVEFEN;

/// <summary>
/// Reaches the UI's windows (root panels) and widgets by name.
/// </summary>
public static class GameUIAPI
{
	/// <summary>
	/// The object named panelName under any root object of the scene, active or not; null when
	/// there is none.
	/// </summary>
	public static GameObject GetRootPanel(string panelName)
	{
		foreach (Transform t in Object.FindObjectsOfType<Transform>())
		{
			if (t.parent != null)
			{
				continue;
			}
			Transform panel = FindInChildren(t, panelName);
			if (panel != null)
			{
				return panel.gameObject;
			}
		}
		return null;
	}

	/// <summary>
	/// Shows or hides the window named windowName. The callers pass null for data and set the third
	/// argument per window; neither changes what is shown.
	/// </summary>
	public static void ShowWindow(string windowName, object data, bool bPopup, bool bShow)
	{
		GameObject window = GetRootPanel(windowName);
		if (window != null)
		{
			window.SetActive(bShow);
			if (bShow)
			{
				OnOpen(windowName);
			}
		}
	}

	/// <summary>
	/// The first opening of a menu window records it in the profile and shows the window's
	/// first-open tutorial pages, if it has any; later openings show none.
	/// </summary>
	private static void OnOpen(string windowName)
	{
		if (ViewModel.Instance == null || GameApp.Instance.Profile.OpenPanels.Contains(windowName))
		{
			return;
		}
		GameApp.Instance.Profile.OpenPanels.Add(windowName);
		List<TutorialData.FirstOpenTutorial.TutorialStep> steps = GameApp.Instance.TutorialData.GetFistOpenTutorialSteps(windowName);
		if (steps.Count > 0)
		{
			TutorialContext tutorial = ViewModel.Instance.Context.tutorialMenu;
			tutorial.StrPnl = windowName;
			tutorial.Steps = steps;
			tutorial.OnShow(true);
		}
	}

	private static Transform FindInChildren(Transform parent, string name)
	{
		foreach (Transform child in parent)
		{
			if (child.name == name)
			{
				return child;
			}
			Transform found = FindInChildren(child, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	public static void ShowWindow(string windowName, object data)
	{
		ShowWindow(windowName, data, true);
	}

	public static void ShowWindow(string windowName, object data, bool bShow)
	{
		ShowWindow(windowName, data, false, bShow);
	}

	/// <summary>
	/// The object named widgetName inside the window panelName; null when either is missing.
	/// </summary>
	public static GameObject GetWidget(string panelName, string widgetName)
	{
		GameObject panel = GetRootPanel(panelName);
		if (panel == null)
		{
			return null;
		}
		Transform widget = FindInChildren(panel.transform, widgetName);
		return widget != null ? widget.gameObject : null;
	}

	public static T GetWidgetCompent<T>(string panelName, string widgetName) where T : Component
	{
		GameObject widget = GetWidget(panelName, widgetName);
		return widget != null ? widget.GetComponent<T>() : null;
	}

	/// <summary>
	/// Shows exactly the listed windows and hides the other windows (the "Panel-" objects not inside
	/// another one) under the scene's root objects. Windows under an inactive object are reached
	/// too, as ViewModel.InitUI switches them with its NguiRootContext off.
	/// </summary>
	public static void ShowPanel(string[] panelNames)
	{
		foreach (Transform t in Object.FindObjectsOfType<Transform>())
		{
			if (t.parent == null)
			{
				ShowPanel(t, panelNames);
			}
		}
		foreach (string panelName in panelNames)
		{
			OnOpen(panelName);
		}
	}

	private static void ShowPanel(Transform parent, string[] panelNames)
	{
		foreach (Transform child in parent)
		{
			if (child.name.StartsWith("Panel-"))
			{
				child.gameObject.SetActive(System.Array.IndexOf(panelNames, child.name) >= 0);
			}
			else
			{
				ShowPanel(child, panelNames);
			}
		}
	}

	/// <summary>
	/// Scrolls the list widgetName of window panelName back to its start.
	/// </summary>
	public static void ResetDraggablePosition(string panelName, string widgetName)
	{
		UIDraggablePanel draggable = GetWidgetCompent<UIDraggablePanel>(panelName, widgetName);
		if (draggable != null)
		{
			draggable.SetDragAmount(0f, 0f, false);
		}
	}

	/// <summary>
	/// Sets how many cells the grid widgetName of window panelName puts on a line, and lays it out
	/// again.
	/// </summary>
	public static void SetGridMaxPerLine(string panelName, string widgetName, int maxPerLine)
	{
		UIGrid grid = GetWidgetCompent<UIGrid>(panelName, widgetName);
		if (grid != null)
		{
			grid.maxPerLine = maxPerLine;
			grid.Reposition();
		}
	}
}
