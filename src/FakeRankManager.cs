using System;
using System.Collections.Generic;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using UnityEngine;
using _Scripts.UI._UIBase;

public class FakeRankManager:MonoBehaviour
{
    public TextAsset asset;
    [NonSerialized]
    public int oldRank;
    string[] playerName;
    int playerId;
    int primeNum = 99991;
    int factNum = 3919;
    List<RankNode> nodeList = new List<RankNode>();
    int preTime = -1;
    int preScore = -1;

    public void Init()
    {
        playerName = asset.text.Split(',');
        playerId = LocalDataManager.GetLocalData(LocalDataType.RankFirst);
        int ticks = (int)(DateTime.Now.Ticks / HelpUtil.rankRefreshTime)-LocalDataManager.GetLocalData(LocalDataType.RankTime);
        GetRankList(ticks);
    }

    public string GetNameById(int id)
    {
        int index = LocalDataManager.GetLocalData(LocalDataType.RankNameIndex);
        if (id <= playerName.Length)
        {
            return playerName[(id + index)% playerName.Length];
        }
        if (id == playerId)
        {
            return LocalDataManager.GetLocalData(LocalDataType.PlayerName, "玩家");
        }
        return "Guest_" + GetNameNum(id);
    }

    public string GetFakeName(int index,int id)
    {
        int nameIndex = LocalDataManager.GetLocalData(LocalDataType.RankNameIndex);
        return playerName[(id + nameIndex*index)% playerName.Length];
    }

    public int GetFakeFlag(int index,int id)
    {
        int nameIndex = LocalDataManager.GetLocalData(LocalDataType.RankNameIndex);
        return (id + nameIndex*index)%HelpUtil.flagNum;
    }

    public int GetFakeIcon(int index,int id)
    {
        int nameIndex = LocalDataManager.GetLocalData(LocalDataType.RankNameIndex);
        return (id + nameIndex * index) % HelpUtil.iconNum;
    }

    string GetNameNum(int id)
    {
        return (id * factNum % primeNum).ToString("00000");
    }

    string randomName;
    [NonSerialized]
    public bool isInitName;
    [NonSerialized]
    public int rankId;
    public string GetRandomName()
    {
        if (!isInitName)
        {
            isInitName = true;
            Rank rank = CsvUtils.GetRankByScore(LocalDataManager.GetLocalData(LocalDataType.Exp));
            rankId = rank.id + UnityEngine.Random.Range(-3, 4);
            rankId = Mathf.Clamp(rankId, 1, 21);
            randomName = playerName[UnityEngine.Random.Range(0, playerName.Length)];
            return randomName;
        }
        else
        {
            return randomName;
        }
    }

    public string GetRdName()
    {
        return playerName[UnityEngine.Random.Range(0, playerName.Length)];
    }

    public string GetRoleIcon(int roleId)
    {
        switch (roleId)
        {
            case 1:
                roleId = 3;
                break;
            case 3:
                roleId = 1;
                break;
        }
        int index = roleId + 6;//人物图标从第七张开始
        return "touxiang" + index;
    }

    public string getIconById(int id)
    {
        int i = 1;
        int index = (id * i) % 20;
        if (id == playerId)
        {
            return GetRoleIcon(LocalDataManager.GetInventoryId(E_InventoryType.Role));
        }
        else if (index == 0)
        {
            return "gongongtouxiang";
        }
        else
        {
            return "touxiang" + index;
        }
    }

    public List<RankNode> GetRankList(int time)
    {
        int score = LocalDataManager.GetLocalData(LocalDataType.Exp);//得到玩家积分
        if (preTime != time)
        {
            nodeList.Clear();
            for (int i = 1; i <= 10000; i++)
            {
                int num=0;
                if (i != LocalDataManager.GetLocalData(LocalDataType.RankFirst))
                {
                    num = GetNum(i, time);    
                }
                else
                {
                    num = LocalDataManager.GetLocalData(LocalDataType.Exp);
                }
                RankNode node = new RankNode();
                node.score = num;
                node.id = i;
                nodeList.Add(node);
            }
        }
        else
        {
            if (preScore == score)
            {
                return nodeList;
            }
            else
            {
                for (int i = 0; i < nodeList.Count; i++)
                {
                    if (nodeList[i].id == playerId)
                    {
                        nodeList.RemoveAt(i);
                        RankNode node = new RankNode();
                        node.score = score;
                        node.id = playerId;
                        nodeList.Add(node);
                        break;
                    }
                }
            }
        }
        nodeList.Sort((node1, node2) =>
        {
            return node1.score != node2.score ? node2.score - node1.score : node1.id - node2.id;
        });
        preTime = time;
        preScore = score;
        return nodeList;
    }
    int[] fakeArry = new int[] {-5,6,-9,12,11,-4,-1,9,5,-2,-8,8,13,0,-10,14,-6,10,2,7,-7,4,1,-3,15,3};
    int GetNum(int rank,int time)
    {
        if (time < 0)
        {
            time = 0;
        }
        //基础积分增长
        int num = (int)(0.00003f * rank * rank - 0.6f * rank + 3000);
        if (time >= 30)
        {
            num += (int)(time / 30 * 30 * 2.5f);
            time %= 30;
        }
        for (int i = 0; i < time; i++)
        {
            num += fakeArry[(rank+time)%fakeArry.Length];//放大调整，确保不会被追没
        }
        return num;
    }

    public int GetPlayerRank()
    {
        for (int i = 0; i < nodeList.Count; i++)
        {
            if (nodeList[i].id == playerId)
            {
                return i + 1;
            }
        }
        return 1;
    }

    void GetFakeRandArry()
    {
        List<int> listNum = new List<int>();
        string str;
        for (int i = -10; i <= 15; i++)
        {
            listNum.Add(i);
        }
        for (int i = 0; i < 1000; i++)
        {
            int index1 = UnityEngine.Random.Range(0, listNum.Count);
            int index2 = UnityEngine.Random.Range(0, listNum.Count);
            int num = listNum[index1];
            listNum[index1] = listNum[index2];
            listNum[index2] = num;
        }
        str = string.Empty;
        for (int i = 0; i < listNum.Count; i++)
        {
            str += listNum[i] + ",";
        }
        Debug.Log(str);
    }

    #region 排位赛相关

    public void InitLeague()
    {
        long leagueRefreshTime = HelpUtil.leagueRefreshTime;
        long leagueTime = LocalDataManager.GetLocalDataLong(LocalDataType.LeagueTime);
        if ((leagueTime / leagueRefreshTime) == (DateTime.Now.Ticks / leagueRefreshTime))
        {
            return;
        }
        else
        {
            if (leagueTime != 0)
            {
                int leagueLevel = LocalDataManager.GetLocalData(LocalDataType.LeagueLevel,1);
                int rank = GetLeagueRank();
                int goldNew = CsvUtils.GetLeagueReward(leagueLevel, rank);
                LocalDataManager.SetLocalData(LocalDataType.LeagueLevel,1);        
                if (goldNew > 0)
                {
                    ShellManager.Instance.ShowDialogRankRewardNew(true, leagueLevel, goldNew);
                }
            }else
            {
                LocalDataManager.SetLocalData(LocalDataType.LeagueLevel, 1);
            }
            Platform.FlurryLogEventMap(FlurryTitle.League, FlurryEvent.PlayerNum, "1");
            Platform.FlurryLogEventMap(FlurryTitle.League, FlurryEvent.Day + "1", "1");
            LocalDataManager.SetLocalDataLong(LocalDataType.LeagueTime, DateTime.Now.Ticks);
            LocalDataManager.SetLocalData(LocalDataType.LeagueExp,0);
            //重新生成数据
            int[] newFlag = new int[HelpUtil.leagueNumNew];
            int[] newName = new int[HelpUtil.leagueNumNew];
            int[] newIcon = new int[HelpUtil.leagueNumNew];

            for (int i = 0; i < HelpUtil.leagueNumNew; i++)
            {
                newFlag[i] = UnityEngine.Random.Range(0, HelpUtil.flagNum);
                newName[i] = UnityEngine.Random.Range(0, playerName.Length);
                newIcon[i] = UnityEngine.Random.Range(0, HelpUtil.iconNum);
            }
            LocalDataManager.SetIntArray(LocalDataType.LeagueFlag, newFlag);
            LocalDataManager.SetIntArray(LocalDataType.LeagueName, newName);
            LocalDataManager.SetIntArray(LocalDataType.LeagueIcon, newIcon);
        }
    }


    public void InitNewLeague()
    {
        int leagueLevel = LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 1);
        if (leagueLevel != 7)//传说排位赛已结束
        {
            int n = Mathf.Clamp(leagueLevel + 1, 1, 7);
            Platform.FlurryLogEventMap(FlurryTitle.League, FlurryEvent.PlayerNum, n.ToString());
            long oldTime = LocalDataManager.GetLocalDataLong(LocalDataType.LeagueTime);
            int newTime = (int)(DateTime.Now.Ticks / HelpUtil.dayTime - oldTime / HelpUtil.dayTime + 1);
            newTime = Mathf.Clamp(newTime, 1, 3);
            Platform.FlurryLogEventMap(FlurryTitle.League, FlurryEvent.Day + newTime, n.ToString());
            //刷新难度
            LocalDataManager.SetLocalData(LocalDataType.LeagueLevel, n);
            LocalDataManager.SetLocalData(LocalDataType.LeagueExp, 0);
            //重新生成数据
            int[] newFlag = new int[HelpUtil.leagueNumNew];
            int[] newName = new int[HelpUtil.leagueNumNew];
            int[] newIcon = new int[HelpUtil.leagueNumNew];

            for (int i = 0; i < HelpUtil.leagueNumNew; i++)
            {
                newFlag[i] = UnityEngine.Random.Range(0, HelpUtil.flagNum);
                newName[i] = UnityEngine.Random.Range(0, playerName.Length);
                newIcon[i] = UnityEngine.Random.Range(0, HelpUtil.iconNum);
            }
            LocalDataManager.SetIntArray(LocalDataType.LeagueFlag, newFlag);
            LocalDataManager.SetIntArray(LocalDataType.LeagueName, newName);
            LocalDataManager.SetIntArray(LocalDataType.LeagueIcon, newIcon);
        }
    }

    //获取排行名次
    public int GetLeagueRank()
    {
        int leagueNum = HelpUtil.leagueNumNew;
        int leagueLevel = LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 1);
        int leagueScore = LocalDataManager.GetLocalData(LocalDataType.LeagueExp);
        for (int i = 1; i <= leagueNum; i++)
        {
            int score = GetCurrentLeagueScore(i);
            if (leagueScore >= score)
            {
                return i;
            }
        }
        return leagueNum + 1;
    }
    public int GetCurrentLeagueScore(int index)
    {
        long LeagueTime = LocalDataManager.GetLocalDataLong(LocalDataType.LeagueTime);
        int leagueLevel = LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 1);
        LeagueConfigNew leagueConfig = CsvUtils.GetLeagueConfigNew(leagueLevel);
        int newScore = CsvUtils.GetLeagueScore(leagueLevel, index);
        int outTime = (int)((DateTime.Now.Ticks - LeagueTime)/ HelpUtil.hourTime / leagueConfig.growCycle);
        int outScore = 0;
        outScore = outTime * leagueConfig.integral;
        outScore = Mathf.Min(outScore,leagueConfig.upperlimit);
        return newScore + outScore;
    }
    public int GetOtherLeagueScore(int level,int index)
    {
        long LeagueTime = LocalDataManager.GetLocalDataLong(LocalDataType.LeagueTime);
        LeagueConfigNew leagueConfig = CsvUtils.GetLeagueConfigNew(level);
        int newScore = CsvUtils.GetLeagueScore(level, index);
        int outTime = (int)((DateTime.Now.Ticks - LeagueTime)/ HelpUtil.hourTime / leagueConfig.growCycle);
        int outScore = 0;
        outScore = outTime * leagueConfig.integral;
        outScore = Mathf.Min(outScore, leagueConfig.upperlimit);
        return newScore + outScore;
    }
    public int GetNextLeagueRank()   {
        int leagueLevel = LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 1);
        LeagueConfig leagueConfig = CsvUtils.GetLeagueConfig(leagueLevel);
        int currentRank = GetLeagueRank();
        if (currentRank <= leagueConfig.promotionZone)
        {
           return leagueLevel+1;
        }else if (currentRank <= leagueConfig.promotionZone+leagueConfig.relegationZone)
        {
            return leagueLevel;
        }else
        {
            return leagueLevel-1;
        }
    }
    #endregion
}
