/*
 * Issue 6: the int read of saved values (LocalDataManager.GetLocalData(LocalDataType) returns int)
 * and the ad request path SDKMgr.ShowAd -> SdkForAndroid (not Android here, so SDKBase's
 * behaviour) -> AdCallBck -> AdManager.VideoCloseCallback.
 */
using UnityEngine;
using Xunit;

public class SdkTests
{
    /// <summary>A league win pays LeagueConfigNew.winreward (15 in silver) per point.</summary>
    [Fact]
    public void LeagueWinAddsToTheSavedMoneyAndLeagueExp()
    {
        Play.Start();
        LocalDataManager.SetLocalData(LocalDataType.LeagueLevel, 2);
        LocalDataManager.SetLocalData(LocalDataType.Money, 50);
        LocalDataManager.SetLocalData(LocalDataType.LeagueExp, 4);

        GameManager.Instance.statusManager.ResultLeague(true, 3);

        Assert.Equal(95, LocalDataManager.GetLocalData(LocalDataType.Money));
        Assert.Equal(7, LocalDataManager.GetLocalData(LocalDataType.LeagueExp));
        Assert.Equal(45, GameManager.Instance.leagueRewardNum);
    }

    [Fact]
    public void RewardedVideoRunsItsRewardOnceThroughSdkForAndroid()
    {
        Play.Start();
        LocalDataManager.SetLocalData(LocalDataType.TaskLevel, 4);
        int rewards = 0;

        AdManager.Instance.ShowVideoAd(() => rewards++);

        Assert.Equal(1, rewards);
        Assert.Null(AdManager._action);
        Assert.Contains("Track AdsPlayRet {adsid=1, playret=0, Level_num=4}", Play.Log.ToString());
        Assert.Empty(StandIn.Exceptions);
    }
}
