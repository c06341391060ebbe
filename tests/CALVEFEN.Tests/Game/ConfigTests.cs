/*
 * Checks values parsed from the shipped config text assets: achievement progress, levels, waves,
 * spawners, PVP towers, Ld entries, guide levels, and localized text with dialogue. Most tables
 * are built straight from their asset's text with no engine frames run, so these tests depend on
 * the file contents rather than on game state.
 */
using System.Collections.Generic;
using System.Linq;
using CALVEFEN;
using UnityEngine;
using Xunit;

public class ConfigTests
{
	static string Text(string path)
	{
		// If the load gives null, the cast passes it on and reading text throws
		// NullReferenceException, which fails the test there.
		return ((TextAsset)Resources.Load(path, typeof(TextAsset))).text;
	}

	[Fact]
	public void Achievements_AdvanceReturnsTheGroupsTheConditionMatches()
	{
		AchievementData data = new AchievementData(Text("AchievementData"));

		// Assert.Equal compares lists in order, so the matched groups must come back in this
		// order.
		Assert.Equal(new List<int> { 1, 2 }, data.Advance(new KillConditon("Gunoneshot", "GA40", 1)));
		Assert.Equal(new List<int> { 1 }, data.Advance(new KillConditon("Gunoneshot", "AK47", 1)));
		Assert.Equal(new List<int> { 0 }, data.Advance(new CheckConditon("FullBlood")));
		// An unmatched condition must give an empty collection, not null.
		Assert.Empty(data.Advance(new CheckConditon("NoSuchCondition")));
		Assert.Equal(4, data.ListGroup[1].RecordList[1].DestCount);
	}

	[Fact]
	public void Configs_LoadFromTheShippedFiles()
	{
		LevelList.Level level = new LevelList(Text("LevelList")).FindLevel(101);
		Assert.Equal("Level1_1", level.Name);
		Assert.Equal(LevelMode.Defense, level.Mode);
		Assert.Equal(new List<int> { 1, 3 }, level.Conds);
		Assert.Equal(new List<int> { 300, 5 }, level.Cond_Values);

		WaveLevelList waves = new WaveLevelList(Text("WaveLevelList"));
		Assert.NotNull(waves.Levels[0].GetConditonByRound(2));
		Assert.Null(waves.Levels[0].GetConditonByRound(1));
		Assert.True(waves.CheckWeaponChange(1));
		Assert.False(waves.CheckWeaponChange(0));

		// "Level1_1".Replace("1_1", "1_3") gives "Level1_3".
		WaveSpawnerInfo.WaveSpawner spawner = new WaveSpawnerInfo(Text("WaveSpawnerInfo")).GetWaveSpawnerByName(level.Name.Replace("1_1", "1_3"));
		Assert.Equal(3, spawner.ListRoundInfo.Count);
		Assert.Equal(1.2f, spawner.ListRoundInfo[1].EnemyHpFactor);

		PVPConfig.TowerConfig tower = new PVPConfig(Text("PVPConfig")).TowersConfig[0];
		Assert.Equal("CannonTower", tower.Name);
		Assert.Equal(5, tower.MaxLevel);

		LdData ld = new LdData(Text("LdData"));
		// Level1_3 has no Ld entry, so its index is -1.
		Assert.Equal(-1, ld.FindLLdsIndexByLevel("Level1_3"));
		Ld pictures = ld.LevelLds[ld.FindLLdsIndexByLevel("Level1_1")].Lds[0];
		Assert.Equal(LdType.LdPic, (LdType)pictures.Type);
		Assert.False(pictures.Kill);
		Assert.Equal(-1, pictures.Event);

		Assert.Equal(10, new NewUserGuideLevel(Text("NewUserGuideLevel")).FindByName("PVP").Lev);
	}

	[Fact]
	public void Localization_GivesEachLanguagesTextAndTheKeyWhenMissing()
	{
		Localization english = new Localization("English");
		Localization chinese = new Localization("Chinese");
		Localization french = new Localization("French");

		Assert.Equal("Yes", english["Auto.MessageBox.Yes"]);
		Assert.Equal("是", chinese["Auto.MessageBox.Yes"]);
		Assert.Equal("Yes", french["Auto.MessageBox.Yes"]);
		// A missing key comes back as the key itself.
		Assert.Equal("No.Such.Key", english["No.Such.Key"]);

		DialogueData dialogue = new DialogueData("Level1_1", chinese);
		Assert.Equal(new[] { "Sunny", "Charles" }, dialogue.Content.Select(s => s.Person));
		Assert.Equal("瞄准头部。", dialogue.Content.Last().Words);
		// A level without dialogue gives null Content, not an empty list.
		Assert.Null(new DialogueData("Level1_2", english).Content);
	}
}
