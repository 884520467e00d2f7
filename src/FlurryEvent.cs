using UnityEngine;
using UnityEngine.SceneManagement;

public class FlurryEvent
{
    public static readonly string Win="winCount";
    public static readonly string Lose="loseCount";
    public static readonly string Finish="finishCount";
    public static readonly string Start="startCount";
    public static readonly string WinBySelf="winBySelfCount";
    public static readonly string AD="adCount";
    public static readonly string EasyWin="easyToWinCount";
    public static readonly string Count="count";

    public static readonly string AdsInterstitial="adsInterstitial";
    public static readonly string VideoAds0="videoAdsAd30s";
    public static readonly string VideoAds1="videoAdsX5";
    public static readonly string VideoAds2="videoAdsVideo";
    public static readonly string VideoAds3="videoAdsScene";
    public static readonly string VideoAds4="videoAdsAddDia";
    public static readonly string VideoAds5="videoAdsAddKey";
    public static readonly string VideoSum="videoAdsSum";

    public static readonly string Device="device";
    public static readonly string Step="Step";
    public static readonly string Round="Round";

    public static readonly string League="league";

    public static readonly string LevelStart="LevelStart";
    public static readonly string LevelFail="LevelFail";
    public static readonly string LevelWin="LevelWin";

    public static readonly string Difficult="difficult_";

    public static readonly string PlayerNum="playerCount";
    public static readonly string LevelNum="levelCount";
    public static readonly string Day="day_";

    public static readonly string Button="Button";
    public static readonly string Unlock="Skin";
    public static readonly string Use="Use";
}
public class FlurryTitle
{
    public static readonly string MatchResult= "MatchResult";
    public static readonly string EachMatchResult= "EachMatchResult";
    public static readonly string DifficultResult= "DifficultResult";
    public static readonly string MatchResultTL= "MatchResult_Timelimited";

    public static readonly string Rank= "rankNum";

    public static readonly string Role = "RoleUnlockCount";
    public static readonly string Ball = "BallUnlockCount";
    public static readonly string Scene = "SceneUnlockCount";
    public static readonly string Match = "Match";
    public static readonly string Score = "Score";

    public static readonly string Difficult_Round= "Difficult_Round";

    public static readonly string Guide = "FNew_Guide";
    public static readonly string Device = "FNew_Device";
    public static readonly string AD_NEW = "FNew_Ads";
    public static readonly string Level= "FNew_Level";
    public static readonly string Difficulty= "FNew_Difficulty_";
    public static readonly string League = "FNew_League";
    public static readonly string Button="FNew_Button";
    public static readonly string Skin="FNew_Skin";
}
