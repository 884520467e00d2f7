/*
 * Static queries over the loaded CSV tables (GameManager.InitCsv calls Load once with a new Csv).
 * Look-ups by id forward to Csv and return null for an unknown id. The rest is game logic over the
 * tables and the saved inventory:
 * - unlockType cells of BasicRole/BasicBall/BasicScene are [E_UnlockType, number]; type 7 (Money)
 *   means "buy for number", types 1..6 unlock once the stat reaches number (Rank: falls to it),
 *   0 means none of these (given at start, video, chest or the court loop).
 * - videoUnlock / levelUnlock hold the task level that offers the item (by video / as the level
 *   reward), chestUnlock the chest session (LocalDataType.CardShow) whose 9th card is the role.
 * - Dial and FinalPoint rows are chosen by their difficulty column, Shoot rows by id = difficulty.
 * - League scores and rewards come from LeagueNew: row = place (1..9), column = tier of the
 *   league level (1 bronze .. 7 challenger).
 * Rows are always scanned in ascending id order, so every rule but GetEnemyNum is deterministic.
 */
using System;
using System.Collections.Generic;
using _Scripts.CsvData;
using UnityEngine;

namespace _Scripts.CsvDataUtil
{
	public static class CsvUtils
	{
		static CsvData.Csv csv;

		public static void Load(CsvData.Csv data)
		{
			csv = data;
		}

		/// <summary>
		/// First launch: owns and selects Global's base role, ball and court (no "new" mark).
		/// </summary>
		public static void InitFirst()
		{
			Global global = GlobalCsv.Get();
			Grant(E_InventoryType.Role, global.baseRoleID);
			Grant(E_InventoryType.Ball, global.baseBallID);
			Grant(E_InventoryType.Scene, global.baseSceneID);
		}

		static void Grant(E_InventoryType type, int id)
		{
			LocalDataManager.SetInventoryFlag(type, id, false);
			LocalDataManager.SetInventoryId(type, id);
		}

		#region Look-ups by id

		public static BasicRole GetRole(int id)
		{
			return csv.GetBasicRole(id);
		}

		public static BasicBall GetBall(int id)
		{
			return csv.GetBasicBall(id);
		}

		public static Dunk GetDunk(int id)
		{
			return csv.GetDunk(id);
		}

		public static Rank GetRank(int id)
		{
			return csv.GetRank(id);
		}

		public static LeagueConfig GetLeagueConfig(int leagueLevel)
		{
			return csv.GetLeagueConfig(leagueLevel);
		}

		public static LeagueConfigNew GetLeagueConfigNew(int leagueLevel)
		{
			return csv.GetLeagueConfigNew(leagueLevel);
		}

		public static LevelChange GetLevelChange(int taskLevel)
		{
			return csv.GetLevelChange(taskLevel);
		}

		public static RoleAttri GetRoleAttri(int id)
		{
			return csv.GetRoleAttri(id);
		}

		public static RoleActionAttri GetRoleActionAttri(int id)
		{
			return csv.GetRoleActionAttri(id);
		}

		/// <summary>
		/// Resources path of the ball's trail effect prefab: Fx/&lt;resource&gt;Fx, e.g. Fx/Ball01Fx.
		/// </summary>
		public static string GetBallFxName(int ballId)
		{
			return "Fx/" + GetBall(ballId).resource + "Fx";
		}

		#endregion

		#region Inventory

		/// <summary>
		/// All ids of the type's table, ascending.
		/// </summary>
		public static List<int> GetInventoryKey(E_InventoryType type)
		{
			switch (type)
			{
				case E_InventoryType.Role:
					return Sorted(csv.KeysOfBasicRole());
				case E_InventoryType.Ball:
					return Sorted(csv.KeysOfBasicBall());
				default:
					return Sorted(csv.KeysOfBasicScene());
			}
		}

		/// <summary>
		/// E_UnlockType of the item (first element of its unlockType cell).
		/// </summary>
		public static int GetUnlockType(E_InventoryType type, int id)
		{
			return GetUnlock(type, id)[0];
		}

		/// <summary>
		/// Threshold or Money price of the item (second element of its unlockType cell).
		/// </summary>
		public static int GetUnlockNum(E_InventoryType type, int id)
		{
			return GetUnlock(type, id)[1];
		}

		static int[] GetUnlock(E_InventoryType type, int id)
		{
			switch (type)
			{
				case E_InventoryType.Role:
					return GetRole(id).unlockType;
				case E_InventoryType.Ball:
					return GetBall(id).unlockType;
				default:
					return csv.GetBasicScene(id).unlockType;
			}
		}

		/// <summary>
		/// True when some item of the type that is not owned can be paid with the saved Money now:
		/// a Money item (unlock type 7) whose price is at most Money, or, for balls, any locked ball
		/// when Money covers the random-unlock price (GetRandomNum).
		/// </summary>
		public static bool CanBuyInventory(E_InventoryType type)
		{
			int money = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
			List<int> keys = GetInventoryKey(type);
			for (int i = 0; i < keys.Count; i++)
			{
				if (LocalDataManager.IsHaveInventory(type, keys[i]))
				{
					continue;
				}
				if (GetUnlockType(type, keys[i]) == (int)E_UnlockType.Money && GetUnlockNum(type, keys[i]) <= money)
				{
					return true;
				}
				if (type == E_InventoryType.Ball && GetRandomNum() <= money)
				{
					return true;
				}
			}
			return false;
		}

		public static bool CanBuyInShop()
		{
			return CanBuyInventory(E_InventoryType.Role) || CanBuyInventory(E_InventoryType.Ball) || CanBuyInventory(E_InventoryType.Scene);
		}

		/// <summary>
		/// Price of the random ball unlock, as ShopItem.UnlockAction charges it:
		/// Global.unlockBall[number of owned balls].
		/// </summary>
		public static int GetRandomNum()
		{
			int owned = 0;
			List<int> keys = GetInventoryKey(E_InventoryType.Ball);
			for (int i = 0; i < keys.Count; i++)
			{
				if (LocalDataManager.IsHaveInventory(E_InventoryType.Ball, keys[i]))
				{
					owned++;
				}
			}
			return GlobalCsv.Get().unlockBall[owned];
		}

		/// <summary>
		/// Role (skin) of the opponent for the player's role: a random entry of enemySkin of the
		/// RoleGroup row for that role, never lastEnemyId.
		/// </summary>
		public static int GetEnemyNum(int playerRoleId, int lastEnemyId)
		{
			List<int> keys = Sorted(csv.KeysOfRoleGroup());
			RoleGroup group = csv.GetRoleGroup(keys.Find(id => csv.GetRoleGroup(id).role == playerRoleId));
			List<int> candidates = new List<int>(group.enemySkin).FindAll(id => id != lastEnemyId);
			return candidates[UnityEngine.Random.Range(0, candidates.Count)];
		}

		#endregion

		#region Task levels and the court loop

		/// <summary>
		/// Role offered by video after winning task level <paramref name="level"/>; 0 for none.
		/// </summary>
		public static int GetLevelVideoRole(int level)
		{
			return FindRole(role => level > 0 && role.videoUnlock == level, 0);
		}

		public static int GetLevelVideoBall(int level)
		{
			return FindBall(ball => level > 0 && ball.videoUnlock == level);
		}

		/// <summary>
		/// Role granted as the reward of task level <paramref name="level"/> (levelUnlock); 0 for none.
		/// </summary>
		public static int GetLevelRewardRole(int level)
		{
			return FindRole(role => level > 0 && role.levelUnlock == level, 0);
		}

		public static int GetLevelRewardBall(int level)
		{
			return FindBall(ball => level > 0 && ball.levelUnlock == level);
		}

		static int FindRole(Func<BasicRole, bool> match, int none)
		{
			List<int> keys = GetInventoryKey(E_InventoryType.Role);
			for (int i = 0; i < keys.Count; i++)
			{
				if (match(GetRole(keys[i])))
				{
					return keys[i];
				}
			}
			return none;
		}

		static int FindBall(Func<BasicBall, bool> match)
		{
			List<int> keys = GetInventoryKey(E_InventoryType.Ball);
			for (int i = 0; i < keys.Count; i++)
			{
				if (match(GetBall(keys[i])))
				{
					return keys[i];
				}
			}
			return 0;
		}

		/// <summary>
		/// Whether the road node of a task level shows a reward. A level ahead shows one while its
		/// court (GameManager.GetSceneReward), video role or video ball is not owned yet; a passed
		/// level shows one if it offered any of them.
		/// </summary>
		public static bool IsHaveReward(bool passed, int level)
		{
			int scene = GameManager.Instance.GetSceneReward(level);
			int role = GetLevelVideoRole(level);
			int ball = GetLevelVideoBall(level);
			if (passed)
			{
				return scene != 0 || role != 0 || ball != 0;
			}
			return (scene != 0 && !LocalDataManager.IsHaveInventory(E_InventoryType.Scene, scene))
				|| (role != 0 && !LocalDataManager.IsHaveInventory(E_InventoryType.Role, role))
				|| (ball != 0 && !LocalDataManager.IsHaveInventory(E_InventoryType.Ball, ball));
		}

		/// <summary>
		/// Role on the 9th card of chest session <paramref name="cardShow"/> (chestUnlock); -1 for none.
		/// </summary>
		public static int GetRoleByCardShow(int cardShow)
		{
			return FindRole(role => cardShow > 0 && role.chestUnlock == cardShow, -1);
		}

		/// <summary>
		/// The first court (ascending id) not owned yet; -1 when all are owned.
		/// </summary>
		public static int GetInitAdScene()
		{
			List<int> keys = GetInventoryKey(E_InventoryType.Scene);
			for (int i = 0; i < keys.Count; i++)
			{
				if (!LocalDataManager.IsHaveInventory(E_InventoryType.Scene, keys[i]))
				{
					return keys[i];
				}
			}
			return -1;
		}

		/// <summary>
		/// Levels needed for the court unlocked in loop <paramref name="sceneLoopNum"/>: the
		/// unlockNumber of the loop-th court (ascending id, courts with unlockNumber &gt; 0), the last
		/// one repeating past the end.
		/// </summary>
		public static int GetProgressMax(int sceneLoopNum)
		{
			List<int> steps = new List<int>();
			List<int> keys = GetInventoryKey(E_InventoryType.Scene);
			for (int i = 0; i < keys.Count; i++)
			{
				int n = csv.GetBasicScene(keys[i]).unlockNumber;
				if (n > 0)
				{
					steps.Add(n);
				}
			}
			return steps[Math.Clamp(sceneLoopNum, 0, steps.Count - 1)];
		}

		#endregion

		#region Rank and league

		/// <summary>
		/// The highest rank whose rankExp is at most <paramref name="exp"/>; the lowest rank below
		/// that. Never null.
		/// </summary>
		public static Rank GetRankByScore(int exp)
		{
			Rank best = null;
			Rank lowest = null;
			List<int> keys = Sorted(csv.KeysOfRank());
			for (int i = 0; i < keys.Count; i++)
			{
				Rank rank = csv.GetRank(keys[i]);
				if (lowest == null || rank.rankExp < lowest.rankExp)
				{
					lowest = rank;
				}
				if (rank.rankExp <= exp && (best == null || rank.rankExp > best.rankExp))
				{
					best = rank;
				}
			}
			return best ?? lowest;
		}

		/// <summary>
		/// Base score of the fake opponent at place <paramref name="rankIndex"/> (1..9) in league
		/// level 1..7; 0 outside the table.
		/// </summary>
		public static int GetLeagueScore(int leagueLevel, int rankIndex)
		{
			LeagueNew row = csv.GetLeagueNew(rankIndex);
			if (row == null)
			{
				return 0;
			}
			switch (leagueLevel)
			{
				case 1: return row.Scorebronze;
				case 2: return row.Scoresilver;
				case 3: return row.Scoregold;
				case 4: return row.Scoreplatinum;
				case 5: return row.Scorediamond;
				case 6: return row.Scoremaster;
				case 7: return row.Scorechallenger;
				default: return 0;
			}
		}

		/// <summary>
		/// Money for finishing at place <paramref name="rank"/> of league level 1..7 (the first
		/// place when only the level is given); 0 for no reward or outside the table.
		/// </summary>
		public static int GetLeagueReward(int leagueLevel, int rank = 1)
		{
			LeagueNew row = csv.GetLeagueNew(rank);
			if (row == null)
			{
				return 0;
			}
			switch (leagueLevel)
			{
				case 1: return row.rewardbronze;
				case 2: return row.rewardsilver;
				case 3: return row.rewardgold;
				case 4: return row.rewardplatinum;
				case 5: return row.rewarddiamond;
				case 6: return row.rewardmaster;
				case 7: return row.rewardchallenger;
				default: return 0;
			}
		}

		#endregion

		#region Match data

		/// <summary>
		/// Row of team <paramref name="teamId"/> (0 = the player's side, 1..5 = opponent level)
		/// for player <paramref name="teamPlayerId"/>; null when none.
		/// </summary>
		public static Team GetTeam(int teamId, int teamPlayerId)
		{
			List<int> keys = Sorted(csv.KeysOfTeam());
			int index = keys.FindIndex(id => csv.GetTeam(id).teamID == teamId && csv.GetTeam(id).teamPlayerID == teamPlayerId);
			return index < 0 ? null : csv.GetTeam(keys[index]);
		}

		public static Dial GetDial(int level)
		{
			List<int> keys = Sorted(csv.KeysOfDial());
			return csv.GetDial(keys.Find(id => csv.GetDial(id).difficulty == level));
		}

		public static FinalPoint GetFinalPoint(int level)
		{
			List<int> keys = Sorted(csv.KeysOfFinalPoint());
			return csv.GetFinalPoint(keys.Find(id => csv.GetFinalPoint(id).difficulty == level));
		}

		public static Shoot GetShoot(int level)
		{
			return csv.GetShoot(level);
		}

		/// <summary>
		/// The DunkLens row whose area (centre areaPosition = [x, z], areaWidth along x,
		/// areaLength along z) holds the ball's x and z, the lowest id first; when none does, the
		/// row with the nearest centre. Null only for an empty table.
		/// </summary>
		public static DunkLens GetDunkCamera(Vector3 ballPos)
		{
			DunkLens nearest = null;
			float nearestDis = float.MaxValue;
			List<int> keys = Sorted(csv.KeysOfDunkLens());
			for (int i = 0; i < keys.Count; i++)
			{
				DunkLens lens = csv.GetDunkLens(keys[i]);
				float dx = ballPos.x - lens.areaPosition[0];
				float dz = ballPos.z - lens.areaPosition[1];
				if (Math.Abs(dx) <= lens.areaWidth / 2f && Math.Abs(dz) <= lens.areaLength / 2f)
				{
					return lens;
				}
				float dis = dx * dx + dz * dz;
				if (dis < nearestDis)
				{
					nearestDis = dis;
					nearest = lens;
				}
			}
			return nearest;
		}

		#endregion

		static List<int> Sorted(IEnumerable<int> keys)
		{
			List<int> list = new List<int>(keys);
			list.Sort();
			return list;
		}
	}
}
