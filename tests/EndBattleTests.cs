using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class EndBattleTests
{
	static int Fragments() => TankConfig.allTankName.Sum(t => TankLocalityData.GetLocalityData(t).debrisAmount);

	static void Press(string button) => EventSystem.Click(GameObject.Find(button));

	[Fact]
	public void WoSceneShowsItsTestAwardsAsALossPaysThemOnceAndGoesToMatching()
	{
		Play.Start("wo");
		Play.Wait(1);
		var view = Play.Find<SettlementView>();
		Assert.True(view.loseRoot.activeSelf);
		Assert.False(view.winRoot.activeSelf);
		Assert.Equal(new[] { "100", "50", "1" }, view.awardItemList.Select(i => i.awardAmountLabel.text));
		Press("CommonGet");
		Press("CommonGet");
		Play.Wait(2);
		Assert.Equal(100, GamePlayerData.GetMoney());
		Assert.Equal(50, GamePlayerData.GetDiamond());
		Assert.Equal(1, Fragments());
		Assert.False(LevelPassDataClass.isPass);
		Assert.Equal("TestUI", SelfSceneManage.goScene);
		Assert.Equal("MatchingScene", Play.AskedScenes.Last());
	}
}
