/*
 * Builds in-memory lookups of game configuration tables from CSV text assets loaded through
 * Unity's Resources system. Constructing a Csv loads every table at once, in a fixed order, into
 * private dictionaries keyed by each row's first column. After construction nothing in the class
 * writes to them again. Each table has a matching row class of public fields, a Get method that
 * returns the row for a key or null, and a Keys method that exposes the key set. Single values are
 * parsed directly here, while array-valued cells go through ParseUtil.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using _Scripts.CsvDataUtil;
using UnityEngine;

namespace _Scripts.CsvData
{
	/// <summary>
	/// Holds every loaded table for the life of the instance. All work happens in the constructor,
	/// so creating a second Csv rereads and reparses every asset rather than sharing the first
	/// one's rows.
	/// </summary>
	public class Csv
	{
		/// <summary>
		/// One dictionary per table, keyed by the value in the row's column 0. The fields are
		/// readonly, so the dictionary objects are fixed, but the load methods fill their contents
		/// during construction.
		/// </summary>
		readonly Dictionary< int , BasicBall > _BasicBall = new Dictionary< int , BasicBall >();
		readonly Dictionary< int , BasicRole > _BasicRole = new Dictionary< int , BasicRole >();
		readonly Dictionary< int , BasicScene > _BasicScene = new Dictionary< int , BasicScene >();
		readonly Dictionary< int , Dial > _Dial = new Dictionary< int , Dial >();
		readonly Dictionary< int , Dunk > _Dunk = new Dictionary< int , Dunk >();
		readonly Dictionary< int , DunkLens > _DunkLens = new Dictionary< int , DunkLens >();
		readonly Dictionary< int , FinalPoint > _FinalPoint = new Dictionary< int , FinalPoint >();
		/// <summary>
		/// The only table keyed by float. Its key is the role_fireSpeed value from column 0, not an
		/// id, so lookups need that exact parsed float.
		/// </summary>
		readonly Dictionary< float , Global > _Global = new Dictionary< float , Global >();
		readonly Dictionary< int , League > _League = new Dictionary< int , League >();
		readonly Dictionary< int , LeagueConfig > _LeagueConfig = new Dictionary< int , LeagueConfig >();
		readonly Dictionary< int , LeagueConfigNew > _LeagueConfigNew = new Dictionary< int , LeagueConfigNew >();
		readonly Dictionary< int , LeagueNew > _LeagueNew = new Dictionary< int , LeagueNew >();
		readonly Dictionary< int , LevelChange > _LevelChange = new Dictionary< int , LevelChange >();
		readonly Dictionary< int , Rank > _Rank = new Dictionary< int , Rank >();
		readonly Dictionary< int , RoleActionAttri > _RoleActionAttri = new Dictionary< int , RoleActionAttri >();
		readonly Dictionary< int , RoleAttri > _RoleAttri = new Dictionary< int , RoleAttri >();
		readonly Dictionary< int , RoleGroup > _RoleGroup = new Dictionary< int , RoleGroup >();
		readonly Dictionary< int , Shoot > _Shoot = new Dictionary< int , Shoot >();
		readonly Dictionary< int , Team > _Team = new Dictionary< int , Team >();

		/// <summary>
		/// Loads all nineteen tables synchronously. A failure in any load method, such as a missing
		/// asset, a bad number or a duplicate key, throws out of the constructor and leaves no
		/// instance. One broken file therefore stops every table from being available.
		/// </summary>
		public Csv()
		{
			// No load method reads another table, so this order only decides which file's error
			// surfaces first.
			loadBasicBall();
			loadBasicRole();
			loadBasicScene();
			loadDial();
			loadDunk();
			loadDunkLens();
			loadFinalPoint();
			loadGlobal();
			loadLeague();
			loadLeagueConfig();
			loadLeagueConfigNew();
			loadLeagueNew();
			loadLevelChange();
			loadRank();
			loadRoleActionAttri();
			loadRoleAttri();
			loadRoleGroup();
			loadShoot();
			loadTeam();
		}


		/// <summary>
		/// TryGetValue leaves data at its default when the id is absent, so an unknown id returns
		/// null rather than throwing, and callers must check for null. The returned object is the
		/// stored instance, so changing its fields changes what every later caller sees.
		/// </summary>
		public BasicBall GetBasicBall(int id)
		{
			_BasicBall.TryGetValue(id, out var data);
			return data;
		}
		/// <summary>
		/// Returns the dictionary's live key view, not a copy. It stays constant because no rows
		/// are added after construction, and calling GetBasicBall for each key in it visits every
		/// row.
		/// </summary>
		public Dictionary<int,BasicBall>.KeyCollection KeysOfBasicBall()
		{
			return _BasicBall.Keys;
		}
		/// <summary>
		/// Every load method below follows this same pattern; only the asset name, row class and
		/// column mapping differ.
		/// </summary>
		private void loadBasicBall()
		{
			// Resources.Load returns null when no TextAsset exists at this path, and the next line
			// then throws a NullReferenceException.
			var textAsset = Resources.Load<TextAsset>("data/BasicBall");
			// TrimEnd drops trailing line breaks and spaces. Without it, a file ending in a
			// newline would produce an empty final row, which int.Parse would reject.
			var text = textAsset.text.TrimEnd();
			// Line feeds are deleted and lines are split on carriage returns, so CRLF and bare CR
			// endings both work, but a file using only LF becomes a single line and loads no rows.
			// Example: "h1\r\nh2\r\nh3\r\n5,ball,...\r\n" loses its final break to TrimEnd and its
			// LFs to Replace, then splits into four lines, of which index 3 is the one data row.
			var lines = text.Replace("\n", string.Empty).Split('\r');
			// The first three lines are header rows and are skipped. A file with three or fewer
			// lines, including an empty one, leaves the table empty without error.
			for(var i = 3; i < lines.Length; ++i)
			{
				var data = new BasicBall();
				var line = lines[i];
				// A plain comma split with no quote handling, so a cell containing a comma shifts
				// every later column. Extra trailing columns are ignored, while a short row throws
				// IndexOutOfRangeException.
				var cols = line.Split(',');
				// int.Parse uses the current culture and throws FormatException on an empty or
				// non-numeric cell. A blank line between data rows therefore also fails here.
				data.id = int.Parse(cols[0]);
				data.resource = cols[1];
				// ParseUtil turns this single cell into an int array. Any separator it relies on
				// cannot be a comma, because the row has already been split on commas.
				data.unlockType = ParseUtil.ParseInt2(cols[2]);
				data.levelUnlock = int.Parse(cols[3]);
				data.videoUnlock = int.Parse(cols[4]);
				// Add throws ArgumentException when two rows share an id, instead of letting the
				// later row overwrite the earlier one.
				_BasicBall.Add(data.id , data);
			}
		}
		public BasicRole GetBasicRole(int id)
		{
			_BasicRole.TryGetValue(id, out var data);
			return data;
		}
		public Dictionary<int,BasicRole>.KeyCollection KeysOfBasicRole()
		{
			return _BasicRole.Keys;
		}
		/// <summary>
		/// Reads twelve columns. unlockType, cheerAct, dunkAct and colorValue are arrays from
		/// ParseUtil; the rest are single ints or the raw resource string.
		/// </summary>
		private void loadBasicRole()
		{
			var textAsset = Resources.Load<TextAsset>("data/BasicRole");
			var text = textAsset.text.TrimEnd();
			var lines = text.Replace("\n", string.Empty).Split('\r');
			for(var i = 3; i < lines.Length; ++i)
			{
				var data = new BasicRole();
				var line = lines[i];
				var cols = line.Split(',');
				data.id = int.Parse(cols[0]);
				// Stored exactly as written, including any surrounding spaces, because individual
				// cells are never trimmed.
				data.resource = cols[1];
				data.modelType = int.Parse(cols[2]);
				data.unlockType = ParseUtil.ParseInt2(cols[3]);
				data.levelUnlock = int.Parse(cols[4]);
				data.videoUnlock = int.Parse(cols[5]);
				data.chestUnlock = int.Parse(cols[6]);
				data.cheerAct = ParseUtil.ParseInt2(cols[7]);
				data.dunkAct = ParseUtil.ParseInt2(cols[8]);
				data.standAct = int.Parse(cols[9]);
				data.colorGroup = int.Parse(cols[10]);
				data.colorValue = ParseUtil.ParseInt2(cols[11]);
				_BasicRole.Add(data.id , data);
			}
		}
		public BasicScene GetBasicScene(int id)
		{
			_BasicScene.TryGetValue(id, out var data);
			return data;
		}
		public Dictionary<int,BasicScene>.KeyCollection KeysOfBasicScene()
		{
			return _BasicScene.Keys;
		}
		private void loadBasicScene()
		{
			var textAsset = Resources.Load<TextAsset>("data/BasicScene");
			var text = textAsset.text.TrimEnd();
			var lines = text.Replace("\n", string.Empty).Split('\r');
			for(var i = 3; i < lines.Length; ++i)
			{
				var data = new BasicScene();
				var line = lines[i];
				var cols = line.Split(',');
				data.id = int.Parse(cols[0]);
				data.resource = cols[1];
				data.unlockType = ParseUtil.ParseInt2(cols[2]);
				data.unlockNumber = int.Parse(cols[3]);
				_BasicScene.Add(data.id , data);
			}
		}
		public Dial GetDial(int id)
		{
			_Dial.TryGetValue(id, out var data);
			return data;
		}
		public Dictionary<int,Dial>.KeyCollection KeysOfDial()
		{
			return _Dial.Keys;
		}
		/// <summary>
		/// Every column here is an int. Example: the row "5,1,10,20,12,18" stores id 5, difficulty
		/// 1, good_begin 10, good_end 20, perfect_begin 12 and perfect_end 18, kept as read without
		/// comparing or reordering the begin and end values.
		/// </summary>
		private void loadDial()
		{
			var textAsset = Resources.Load<TextAsset>("data/Dial");
			var text = textAsset.text.TrimEnd();
			var lines = text.Replace("\n", string.Empty).Split('\r');
			for(var i = 3; i < lines.Length; ++i)
			{
				var data = new Dial();
				var line = lines[i];
				var cols = line.Split(',');
				data.id = int.Parse(cols[0]);
				data.difficulty = int.Parse(cols[1]);
				data.good_begin = int.Parse(cols[2]);
				data.good_end = int.Parse(cols[3]);
				data.perfect_begin = int.Parse(cols[4]);
				data.perfect_end = int.Parse(cols[5]);
				_Dial.Add(data.id , data);
			}
		}
		public Dunk GetDunk(int id)
		{
			_Dunk.TryGetValue(id, out var data);
			return data;
		}
		public Dictionary<int,Dunk>.KeyCollection KeysOfDunk()
		{
			return _Dunk.Keys;
		}
		private void loadDunk()
		{
			var textAsset = Resources.Load<TextAsset>("data/Dunk");
			var text = textAsset.text.TrimEnd();
			var lines = text.Replace("\n", string.Empty).Split('\r');
			for(var i = 3; i < lines.Length; ++i)
			{
				var data = new Dunk();
				var line = lines[i];
				var cols = line.Split(',');
				data.id = int.Parse(cols[0]);
				data.dunkActFrame = int.Parse(cols[1]);
				data.basketActID = int.Parse(cols[2]);
				data.basketActFrame = int.Parse(cols[3]);
				data.dunkLensFrameGroup = ParseUtil.ParseInt2(cols[4]);
				// The target field types decide the shape ParseUtil must return: ParseFloat2 gives
				// a float array, and ParseInt3 and ParseFloat3 give arrays of arrays.
				data.dunkLensSpeed = ParseUtil.ParseFloat2(cols[5]);
				data.touchFrame = ParseUtil.ParseInt2(cols[6]);
				// offsetNum is an array of int arrays, so this one cell carries two levels of
				// nesting.
				data.offsetNum = ParseUtil.ParseInt3(cols[7]);
				_Dunk.Add(data.id , data);
			}
		}
		public DunkLens GetDunkLens(int id)
		{
			_DunkLens.TryGetValue(id, out var data);
			return data;
		}
		public Dictionary<int,DunkLens>.KeyCollection KeysOfDunkLens()
		{
			return _DunkLens.Keys;
		}
		private void loadDunkLens()
		{
			var textAsset = Resources.Load<TextAsset>("data/DunkLens");
			var text = textAsset.text.TrimEnd();
			var lines = text.Replace("\n", string.Empty).Split('\r');
			for(var i = 3; i < lines.Length; ++i)
			{
				var data = new DunkLens();
				var line = lines[i];
				var cols = line.Split(',');
				data.id = int.Parse(cols[0]);
				data.areaPosition = ParseUtil.ParseFloat2(cols[1]);
				// Floats use the invariant culture, so a '.' decimal point reads the same under
				// every device locale. A ',' decimal could not work here anyway, since the comma
				// split would already have cut the cell in two.
				data.areaLength = float.Parse(cols[2], CultureInfo.InvariantCulture);
				data.areaWidth = float.Parse(cols[3], CultureInfo.InvariantCulture);
				// lensPosition and lensRotation are jagged float arrays, each built from one cell.
				data.lensPosition = ParseUtil.ParseFloat3(cols[4]);
				data.lensRotation = ParseUtil.ParseFloat3(cols[5]);
				data.field = int.Parse(cols[6]);
				data.frame1Num = ParseUtil.ParseFloat2(cols[7]);
				data.frame2Num = ParseUtil.ParseFloat2(cols[8]);
				data.frame3Num = ParseUtil.ParseFloat2(cols[9]);
				data.frame4Num = ParseUtil.ParseFloat2(cols[10]);
				_DunkLens.Add(data.id , data);
			}
		}
		public FinalPoint GetFinalPoint(int id)
		{
			_FinalPoint.TryGetValue(id, out var data);
			return data;
		}
		public Dictionary<int,FinalPoint>.KeyCollection KeysOfFinalPoint()
		{
			return _FinalPoint.Keys;
		}
		private void loadFinalPoint()
		{
			var textAsset = Resources.Load<TextAsset>("data/FinalPoint");
			var text = textAsset.text.TrimEnd();
			var lines = text.Replace("\n", string.Empty).Split('\r');
			for(var i = 3; i < lines.Length; ++i)
			{
				var data = new FinalPoint();
				var line = lines[i];
				var cols = line.Split(',');
				data.id = int.Parse(cols[0]);
				data.difficulty = int.Parse(cols[1]);
				data.final_point = int.Parse(cols[2]);
				_FinalPoint.Add(data.id , data);
			}
		}
		/// <summary>
		/// The argument must equal the parsed column 0 value exactly. For example, a row starting
		/// with 1.5 is found by GetGlobal(1.5f), while a value produced by arithmetic may differ in
		/// its last bits and return null.
		/// </summary>
		public Global GetGlobal(float id)
		{
			_Global.TryGetValue(id, out var data);
			return data;
		}
		/// <summary>
		/// These keys are fire-speed floats, not row ids.
		/// </summary>
		public Dictionary<float,Global>.KeyCollection KeysOfGlobal()
		{
			return _Global.Keys;
		}
		/// <summary>
		/// Global has no id column: column 0, role_fireSpeed, doubles as the key.
		/// </summary>
		private void loadGlobal()
		{
			var textAsset = Resources.Load<TextAsset>("data/Global");
			var text = textAsset.text.TrimEnd();
			var lines = text.Replace("\n", string.Empty).Split('\r');
			for(var i = 3; i < lines.Length; ++i)
			{
				var data = new Global();
				var line = lines[i];
				var cols = line.Split(',');
				data.role_fireSpeed = float.Parse(cols[0], CultureInfo.InvariantCulture);
				data.role_attriID = int.Parse(cols[1]);
				data.baseRoleID = int.Parse(cols[2]);
				data.baseBallID = int.Parse(cols[3]);
				data.baseSceneID = int.Parse(cols[4]);
				data.dunkAreaNum = ParseUtil.ParseInt2(cols[5]);
				data.diaCountAD = int.Parse(cols[6]);
				data.unlockBall = ParseUtil.ParseInt2(cols[7]);
				data.diaChest = ParseUtil.ParseInt2(cols[8]);
				data.diaProgress = int.Parse(cols[9]);
				data.tableTime = ParseUtil.ParseFloat2(cols[10]);
				data.shootArea = ParseUtil.ParseInt2(cols[11]);
				// Two rows with the same fire speed throw here, because that value is the key.
				_Global.Add(data.role_fireSpeed , data);
			}
		}
		public League GetLeague(int id)
		{
			_League.TryGetValue(id, out var data);
			return data;
		}
		public Dictionary<int,League>.KeyCollection KeysOfLeague()
		{
			return _League.Keys;
		}
		/// <summary>
		/// League and LeagueNew read the same fifteen-column layout: the id, seven Score columns,
		/// then seven reward columns in the same tier order.
		/// </summary>
		private void loadLeague()
		{
			var textAsset = Resources.Load<TextAsset>("data/League");
			var text = textAsset.text.TrimEnd();
			var lines = text.Replace("\n", string.Empty).Split('\r');
			for(var i = 3; i < lines.Length; ++i)
			{
				var data = new League();
				var line = lines[i];
				var cols = line.Split(',');
				data.id = int.Parse(cols[0]);
				data.Scorebronze = int.Parse(cols[1]);
				data.Scoresilver = int.Parse(cols[2]);
				data.Scoregold = int.Parse(cols[3]);
				data.Scoreplatinum = int.Parse(cols[4]);
				data.Scorediamond = int.Parse(cols[5]);
				data.Scoremaster = int.Parse(cols[6]);
				data.Scorechallenger = int.Parse(cols[7]);
				data.rewardbronze = int.Parse(cols[8]);
				data.rewardsilver = int.Parse(cols[9]);
				data.rewardgold = int.Parse(cols[10]);
				data.rewardplatinum = int.Parse(cols[11]);
				data.rewarddiamond = int.Parse(cols[12]);
				data.rewardmaster = int.Parse(cols[13]);
				data.rewardchallenger = int.Parse(cols[14]);
				_League.Add(data.id , data);
			}
		}
		public LeagueConfig GetLeagueConfig(int id)
		{
			_LeagueConfig.TryGetValue(id, out var data);
			return data;
		}
		public Dictionary<int,LeagueConfig>.KeyCollection KeysOfLeagueConfig()
		{
			return _LeagueConfig.Keys;
		}
		/// <summary>
		/// LeagueConfig and LeagueConfigNew share stepName, growCycle, upperlimit and the win and
		/// lose rewards, but at different column positions. Only this table has the separate zone
		/// and integral columns.
		/// </summary>
		private void loadLeagueConfig()
		{
			var textAsset = Resources.Load<TextAsset>("data/LeagueConfig");
			var text = textAsset.text.TrimEnd();
			var lines = text.Replace("\n", string.Empty).Split('\r');
			for(var i = 3; i < lines.Length; ++i)
			{
				var data = new LeagueConfig();
				var line = lines[i];
				var cols = line.Split(',');
				data.id = int.Parse(cols[0]);
				// stepName is kept as raw text, so any cell content is accepted.
				data.stepName = cols[1];
				data.promotionZone = int.Parse(cols[2]);
				data.relegationZone = int.Parse(cols[3]);
				data.degradedZone = int.Parse(cols[4]);
				data.growCycle = int.Parse(cols[5]);
				data.promotionIntegral = int.Parse(cols[6]);
				data.relegationIntegral = int.Parse(cols[7]);
				data.degradedIntegral = int.Parse(cols[8]);
				data.upperlimit = int.Parse(cols[9]);
				data.winreward = int.Parse(cols[10]);
				data.losereward = int.Parse(cols[11]);
				_LeagueConfig.Add(data.id , data);
			}
		}
		public LeagueConfigNew GetLeagueConfigNew(int id)
		{
			_LeagueConfigNew.TryGetValue(id, out var data);
			return data;
		}
		public Dictionary<int,LeagueConfigNew>.KeyCollection KeysOfLeagueConfigNew()
		{
			return _LeagueConfigNew.Keys;
		}
		private void loadLeagueConfigNew()
		{
			var textAsset = Resources.Load<TextAsset>("data/LeagueConfigNew");
			var text = textAsset.text.TrimEnd();
			var lines = text.Replace("\n", string.Empty).Split('\r');
			for(var i = 3; i < lines.Length; ++i)
			{
				var data = new LeagueConfigNew();
				var line = lines[i];
				var cols = line.Split(',');
				data.id = int.Parse(cols[0]);
				data.stepName = cols[1];
				data.growCycle = int.Parse(cols[2]);
				data.integral = int.Parse(cols[3]);
				data.upperlimit = int.Parse(cols[4]);
				data.winreward = int.Parse(cols[5]);
				data.losereward = int.Parse(cols[6]);
				_LeagueConfigNew.Add(data.id , data);
			}
		}
		public LeagueNew GetLeagueNew(int id)
		{
			_LeagueNew.TryGetValue(id, out var data);
			return data;
		}
		public Dictionary<int,LeagueNew>.KeyCollection KeysOfLeagueNew()
		{
			return _LeagueNew.Keys;
		}
		private void loadLeagueNew()
		{
			var textAsset = Resources.Load<TextAsset>("data/LeagueNew");
			var text = textAsset.text.TrimEnd();
			var lines = text.Replace("\n", string.Empty).Split('\r');
			for(var i = 3; i < lines.Length; ++i)
			{
				var data = new LeagueNew();
				var line = lines[i];
				var cols = line.Split(',');
				data.id = int.Parse(cols[0]);
				data.Scorebronze = int.Parse(cols[1]);
				data.Scoresilver = int.Parse(cols[2]);
				data.Scoregold = int.Parse(cols[3]);
				data.Scoreplatinum = int.Parse(cols[4]);
				data.Scorediamond = int.Parse(cols[5]);
				data.Scoremaster = int.Parse(cols[6]);
				data.Scorechallenger = int.Parse(cols[7]);
				data.rewardbronze = int.Parse(cols[8]);
				data.rewardsilver = int.Parse(cols[9]);
				data.rewardgold = int.Parse(cols[10]);
				data.rewardplatinum = int.Parse(cols[11]);
				data.rewarddiamond = int.Parse(cols[12]);
				data.rewardmaster = int.Parse(cols[13]);
				data.rewardchallenger = int.Parse(cols[14]);
				// Rows go into a separate dictionary from League even when ids overlap, so
				// GetLeague and GetLeagueNew can return different rows for the same id.
				_LeagueNew.Add(data.id , data);
			}
		}
		public LevelChange GetLevelChange(int id)
		{
			_LevelChange.TryGetValue(id, out var data);
			return data;
		}
		public Dictionary<int,LevelChange>.KeyCollection KeysOfLevelChange()
		{
			return _LevelChange.Keys;
		}
		/// <summary>
		/// Five int columns: the id followed by gradient1 through gradient4 in order.
		/// </summary>
		private void loadLevelChange()
		{
			var textAsset = Resources.Load<TextAsset>("data/LevelChange");
			var text = textAsset.text.TrimEnd();
			var lines = text.Replace("\n", string.Empty).Split('\r');
			for(var i = 3; i < lines.Length; ++i)
			{
				var data = new LevelChange();
				var line = lines[i];
				var cols = line.Split(',');
				data.id = int.Parse(cols[0]);
				data.gradient1 = int.Parse(cols[1]);
				data.gradient2 = int.Parse(cols[2]);
				data.gradient3 = int.Parse(cols[3]);
				data.gradient4 = int.Parse(cols[4]);
				_LevelChange.Add(data.id , data);
			}
		}
		public Rank GetRank(int id)
		{
			_Rank.TryGetValue(id, out var data);
			return data;
		}
		public Dictionary<int,Rank>.KeyCollection KeysOfRank()
		{
			return _Rank.Keys;
		}
		/// <summary>
		/// Mixes one text column, stepName at index 1, with eight int columns.
		/// </summary>
		private void loadRank()
		{
			var textAsset = Resources.Load<TextAsset>("data/Rank");
			var text = textAsset.text.TrimEnd();
			var lines = text.Replace("\n", string.Empty).Split('\r');
			for(var i = 3; i < lines.Length; ++i)
			{
				var data = new Rank();
				var line = lines[i];
				var cols = line.Split(',');
				data.id = int.Parse(cols[0]);
				data.stepName = cols[1];
				data.stepLv = int.Parse(cols[2]);
				data.rankExp = int.Parse(cols[3]);
				data.rankAdd = int.Parse(cols[4]);
				data.award = int.Parse(cols[5]);
				data.roundWin = int.Parse(cols[6]);
				data.roundLose = int.Parse(cols[7]);
				data.roundAdd = int.Parse(cols[8]);
				_Rank.Add(data.id , data);
			}
		}
		public RoleActionAttri GetRoleActionAttri(int id)
		{
			_RoleActionAttri.TryGetValue(id, out var data);
			return data;
		}
		public Dictionary<int,RoleActionAttri>.KeyCollection KeysOfRoleActionAttri()
		{
			return _RoleActionAttri.Keys;
		}
		/// <summary>
		/// Every column after id is a float parsed with the invariant culture, so this table can
		/// hold fractional values that the int columns elsewhere would reject.
		/// </summary>
		private void loadRoleActionAttri()
		{
			var textAsset = Resources.Load<TextAsset>("data/RoleActionAttri");
			var text = textAsset.text.TrimEnd();
			var lines = text.Replace("\n", string.Empty).Split('\r');
			for(var i = 3; i < lines.Length; ++i)
			{
				var data = new RoleActionAttri();
				var line = lines[i];
				var cols = line.Split(',');
				data.id = int.Parse(cols[0]);
				data.m_TurnBackRetime = float.Parse(cols[1], CultureInfo.InvariantCulture);
				data.m_BallOffMin = float.Parse(cols[2], CultureInfo.InvariantCulture);
				data.m_BallOffMax = float.Parse(cols[3], CultureInfo.InvariantCulture);
				data.m_ToBallRetime = float.Parse(cols[4], CultureInfo.InvariantCulture);
				data.m_TouchDownOffMin = float.Parse(cols[5], CultureInfo.InvariantCulture);
				data.m_TouchDownOffMax = float.Parse(cols[6], CultureInfo.InvariantCulture);
				data.m_ToNearRetime = float.Parse(cols[7], CultureInfo.InvariantCulture);
				data.m_RushStopDistance = float.Parse(cols[8], CultureInfo.InvariantCulture);
				data.m_DodgeRetime = float.Parse(cols[9], CultureInfo.InvariantCulture);
				data.m_CheckDistance = float.Parse(cols[10], CultureInfo.InvariantCulture);
				_RoleActionAttri.Add(data.id , data);
			}
		}
		public RoleAttri GetRoleAttri(int id)
		{
			_RoleAttri.TryGetValue(id, out var data);
			return data;
		}
		public Dictionary<int,RoleAttri>.KeyCollection KeysOfRoleAttri()
		{
			return _RoleAttri.Keys;
		}
		/// <summary>
		/// Sixteen columns: the id followed by fifteen floats, each read with the invariant culture
		/// and assigned in declaration order.
		/// </summary>
		private void loadRoleAttri()
		{
			var textAsset = Resources.Load<TextAsset>("data/RoleAttri");
			var text = textAsset.text.TrimEnd();
			var lines = text.Replace("\n", string.Empty).Split('\r');
			for(var i = 3; i < lines.Length; ++i)
			{
				var data = new RoleAttri();
				var line = lines[i];
				var cols = line.Split(',');
				data.id = int.Parse(cols[0]);
				data.m_LightHitStr = float.Parse(cols[1], CultureInfo.InvariantCulture);
				data.m_HeavyHitStr = float.Parse(cols[2], CultureInfo.InvariantCulture);
				data.m_MaxSpeed = float.Parse(cols[3], CultureInfo.InvariantCulture);
				data.m_MaxSpeedWithBall = float.Parse(cols[4], CultureInfo.InvariantCulture);
				data.m_TurnSpeedMin = float.Parse(cols[5], CultureInfo.InvariantCulture);
				data.m_TurnSpeedMax = float.Parse(cols[6], CultureInfo.InvariantCulture);
				data.m_TurnSpeedWithBall = float.Parse(cols[7], CultureInfo.InvariantCulture);
				data.m_Decel = float.Parse(cols[8], CultureInfo.InvariantCulture);
				data.m_Accel = float.Parse(cols[9], CultureInfo.InvariantCulture);
				data.m_AccelWithBall = float.Parse(cols[10], CultureInfo.InvariantCulture);
				data.m_HitTime = float.Parse(cols[11], CultureInfo.InvariantCulture);
				data.m_HitFlyTime = float.Parse(cols[12], CultureInfo.InvariantCulture);
				data.m_DodgeTime = float.Parse(cols[13], CultureInfo.InvariantCulture);
				data.m_IdleSpeed = float.Parse(cols[14], CultureInfo.InvariantCulture);
				data.m_SprintSpeed = float.Parse(cols[15], CultureInfo.InvariantCulture);
				_RoleAttri.Add(data.id , data);
			}
		}
		public RoleGroup GetRoleGroup(int id)
		{
			_RoleGroup.TryGetValue(id, out var data);
			return data;
		}
		public Dictionary<int,RoleGroup>.KeyCollection KeysOfRoleGroup()
		{
			return _RoleGroup.Keys;
		}
		/// <summary>
		/// start and end are stored as read, and the loader never compares them.
		/// </summary>
		private void loadRoleGroup()
		{
			var textAsset = Resources.Load<TextAsset>("data/RoleGroup");
			var text = textAsset.text.TrimEnd();
			var lines = text.Replace("\n", string.Empty).Split('\r');
			for(var i = 3; i < lines.Length; ++i)
			{
				var data = new RoleGroup();
				var line = lines[i];
				var cols = line.Split(',');
				data.id = int.Parse(cols[0]);
				data.role = int.Parse(cols[1]);
				data.start = int.Parse(cols[2]);
				data.end = int.Parse(cols[3]);
				// enemySkin is an int array produced by ParseUtil from this one cell.
				data.enemySkin = ParseUtil.ParseInt2(cols[4]);
				_RoleGroup.Add(data.id , data);
			}
		}
		public Shoot GetShoot(int id)
		{
			_Shoot.TryGetValue(id, out var data);
			return data;
		}
		public Dictionary<int,Shoot>.KeyCollection KeysOfShoot()
		{
			return _Shoot.Keys;
		}
		/// <summary>
		/// The smallest layout, with three int columns. The dial value stays a plain int and is not
		/// resolved against the Dial table here.
		/// </summary>
		private void loadShoot()
		{
			var textAsset = Resources.Load<TextAsset>("data/Shoot");
			var text = textAsset.text.TrimEnd();
			var lines = text.Replace("\n", string.Empty).Split('\r');
			for(var i = 3; i < lines.Length; ++i)
			{
				var data = new Shoot();
				var line = lines[i];
				var cols = line.Split(',');
				data.id = int.Parse(cols[0]);
				data.frame_hit_rate = int.Parse(cols[1]);
				data.dial = int.Parse(cols[2]);
				_Shoot.Add(data.id , data);
			}
		}
		public Team GetTeam(int id)
		{
			_Team.TryGetValue(id, out var data);
			return data;
		}
		public Dictionary<int,Team>.KeyCollection KeysOfTeam()
		{
			return _Team.Keys;
		}
		/// <summary>
		/// attriID and actionAttriID are stored as plain ints and never looked up in RoleAttri or
		/// RoleActionAttri. A dangling id only shows up later, when a caller's Get returns null.
		/// </summary>
		private void loadTeam()
		{
			var textAsset = Resources.Load<TextAsset>("data/Team");
			var text = textAsset.text.TrimEnd();
			var lines = text.Replace("\n", string.Empty).Split('\r');
			for(var i = 3; i < lines.Length; ++i)
			{
				var data = new Team();
				var line = lines[i];
				var cols = line.Split(',');
				data.id = int.Parse(cols[0]);
				data.teamID = int.Parse(cols[1]);
				data.teamPlayerID = int.Parse(cols[2]);
				data.aiGroup = ParseUtil.ParseInt2(cols[3]);
				data.attriID = int.Parse(cols[4]);
				data.actionAttriID = int.Parse(cols[5]);
				_Team.Add(data.id , data);
			}
		}


	}

	/// <summary>
	/// The row classes are plain public-field holders with no constructors or validation; their
	/// values come only from the matching load method.
	/// </summary>
	public class BasicBall
	{
		public int id;
		public string resource;
		public int[] unlockType;
		public int levelUnlock;
		public int videoUnlock;
	}
	public class BasicRole
	{
		public int id;
		public string resource;
		public int modelType;
		public int[] unlockType;
		public int levelUnlock;
		public int videoUnlock;
		public int chestUnlock;
		public int[] cheerAct;
		public int[] dunkAct;
		public int standAct;
		public int colorGroup;
		public int[] colorValue;
	}
	public class BasicScene
	{
		public int id;
		public string resource;
		public int[] unlockType;
		public int unlockNumber;
	}
	public class Dial
	{
		public int id;
		public int difficulty;
		public int good_begin;
		public int good_end;
		public int perfect_begin;
		public int perfect_end;
	}
	/// <summary>
	/// Mixes flat arrays with offsetNum, the only nested int array among these tables.
	/// </summary>
	public class Dunk
	{
		public int id;
		public int dunkActFrame;
		public int basketActID;
		public int basketActFrame;
		public int[] dunkLensFrameGroup;
		public float[] dunkLensSpeed;
		public int[] touchFrame;
		public int[][] offsetNum;
	}
	/// <summary>
	/// lensPosition and lensRotation are the nested float arrays. frame1Num through frame4Num are
	/// four flat float arrays read from consecutive columns.
	/// </summary>
	public class DunkLens
	{
		public int id;
		public float[] areaPosition;
		public float areaLength;
		public float areaWidth;
		public float[][] lensPosition;
		public float[][] lensRotation;
		public int field;
		public float[] frame1Num;
		public float[] frame2Num;
		public float[] frame3Num;
		public float[] frame4Num;
	}
	public class FinalPoint
	{
		public int id;
		public int difficulty;
		public int final_point;
	}
	/// <summary>
	/// Has no id field; its role_fireSpeed value serves as the dictionary key.
	/// </summary>
	public class Global
	{
		public float role_fireSpeed;
		public int role_attriID;
		public int baseRoleID;
		public int baseBallID;
		public int baseSceneID;
		public int[] dunkAreaNum;
		public int diaCountAD;
		public int[] unlockBall;
		public int[] diaChest;
		public int diaProgress;
		public float[] tableTime;
		public int[] shootArea;
	}
	/// <summary>
	/// Has the same fields in the same order as LeagueNew, but is a separate type.
	/// </summary>
	public class League
	{
		public int id;
		public int Scorebronze;
		public int Scoresilver;
		public int Scoregold;
		public int Scoreplatinum;
		public int Scorediamond;
		public int Scoremaster;
		public int Scorechallenger;
		public int rewardbronze;
		public int rewardsilver;
		public int rewardgold;
		public int rewardplatinum;
		public int rewarddiamond;
		public int rewardmaster;
		public int rewardchallenger;
	}
	public class LeagueConfig
	{
		public int id;
		public string stepName;
		public int promotionZone;
		public int relegationZone;
		public int degradedZone;
		public int growCycle;
		public int promotionIntegral;
		public int relegationIntegral;
		public int degradedIntegral;
		public int upperlimit;
		public int winreward;
		public int losereward;
	}
	public class LeagueConfigNew
	{
		public int id;
		public string stepName;
		public int growCycle;
		public int integral;
		public int upperlimit;
		public int winreward;
		public int losereward;
	}
	public class LeagueNew
	{
		public int id;
		public int Scorebronze;
		public int Scoresilver;
		public int Scoregold;
		public int Scoreplatinum;
		public int Scorediamond;
		public int Scoremaster;
		public int Scorechallenger;
		public int rewardbronze;
		public int rewardsilver;
		public int rewardgold;
		public int rewardplatinum;
		public int rewarddiamond;
		public int rewardmaster;
		public int rewardchallenger;
	}
	public class LevelChange
	{
		public int id;
		public int gradient1;
		public int gradient2;
		public int gradient3;
		public int gradient4;
	}
	public class Rank
	{
		public int id;
		public string stepName;
		public int stepLv;
		public int rankExp;
		public int rankAdd;
		public int award;
		public int roundWin;
		public int roundLose;
		public int roundAdd;
	}
	/// <summary>
	/// The ten float fields follow columns 1 to 10 in declaration order.
	/// </summary>
	public class RoleActionAttri
	{
		public int id;
		public float m_TurnBackRetime;
		public float m_BallOffMin;
		public float m_BallOffMax;
		public float m_ToBallRetime;
		public float m_TouchDownOffMin;
		public float m_TouchDownOffMax;
		public float m_ToNearRetime;
		public float m_RushStopDistance;
		public float m_DodgeRetime;
		public float m_CheckDistance;
	}
	/// <summary>
	/// The fifteen float fields follow columns 1 to 15 in declaration order, matching
	/// loadRoleAttri.
	/// </summary>
	public class RoleAttri
	{
		public int id;
		public float m_LightHitStr;
		public float m_HeavyHitStr;
		public float m_MaxSpeed;
		public float m_MaxSpeedWithBall;
		public float m_TurnSpeedMin;
		public float m_TurnSpeedMax;
		public float m_TurnSpeedWithBall;
		public float m_Decel;
		public float m_Accel;
		public float m_AccelWithBall;
		public float m_HitTime;
		public float m_HitFlyTime;
		public float m_DodgeTime;
		public float m_IdleSpeed;
		public float m_SprintSpeed;
	}
	public class RoleGroup
	{
		public int id;
		public int role;
		public int start;
		public int end;
		public int[] enemySkin;
	}
	public class Shoot
	{
		public int id;
		public int frame_hit_rate;
		public int dial;
	}
	/// <summary>
	/// The fields match the six columns read by loadTeam; aiGroup is the only array.
	/// </summary>
	public class Team
	{
		public int id;
		public int teamID;
		public int teamPlayerID;
		public int[] aiGroup;
		public int attriID;
		public int actionAttriID;
	}

}
