/*
 * Reveals the objects in seriesList one after another, each after its own delay counted from the
 * previous reveal. The first three slots are skipped while the score menu's matching star sprite
 * equals "StageSartBG".
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ui连续显示
/// </summary>
public class UIMissionActive : MonoBehaviour 
{
	private float timeBegin;
	private int activeIndex = 0;

	public List<SeriesObject> seriesList = new List<SeriesObject>();
	private void Awake()
	{
		//隐藏所有连续显示的ui
		foreach (SeriesObject sob in seriesList)
		{
			sob.go.SetActive(false);
		}
		
		timeBegin = Time.time;

		ViewModel viewModel = GameApp.Instance.GetViewModel();
		if (viewModel)
		{
			scoreMenuUI = viewModel.Context.scoreMenu;
		}
	}
	
	private ScoreMenuContext scoreMenuUI;
	private void Update() 
	{
		if (activeIndex >= seriesList.Count)
		{
			return;
		}

		// Skips can cascade within one frame. If star sprites 1 and 2 both match, the index goes
		// from 0 to 2, and the skipped objects stay hidden.
		if (scoreMenuUI.StarSprite1== "StageSartBG" && activeIndex == 0)
		{
			activeIndex++;
		}
		if (scoreMenuUI.StarSprite2 == "StageSartBG" && activeIndex == 1)
		{
			activeIndex++;
		}
		if (scoreMenuUI.StarSprite3 == "StageSartBG" && activeIndex == 2)
		{
			activeIndex++;
		}
		if (activeIndex >= seriesList.Count)
		{
			return;
		}
		            
		float time = Time.time - timeBegin;
		SeriesObject seriesObject = seriesList[activeIndex];
		if (seriesObject.delayTime <= time)
		{
			seriesObject.go.SetActive(true);
			timeBegin = Time.time;
			activeIndex++;
		}		
	}
	
	[System.Serializable]
	public class SeriesObject
	{
		public GameObject go;
		public float delayTime;
	}
}
