/*
 * Holds shared constants and static helpers for gameplay and UI. The constants cover tick-based
 * refresh intervals, court positions, layer numbers, actor scales, and rank-logo tables indexed by
 * rank level 0 to 6. The helpers walk transform hierarchies, map rank levels to sprite names and
 * sizes, turn RGB arrays into colors, and sort a shooter's distance from a team position into a
 * shot zone. IsCanShot reports that zone through the shared shotIndex field, not through its
 * return value, so callers read shotIndex right after a true result.
 */
using UnityEngine;
using _Scripts;
using _Scripts.UI._UIBase;
using _Scripts.CsvDataUtil;

public static class HelpUtil
{
    public static float sizeX = 180;
    public static float sizeY = 510f;

    public static float AimX = 35f;
    public static float AimY = 405f;

    /// <summary>
    /// Durations use units in which secTime (10,000,000) is one second, so minTime is 60 s,
    /// hourTime 3,600 s and dayTime 86,400 s.
    /// </summary>
    public static long rankRefreshTime = 216000000000; //6h
    public static long videoRefreshTime = 18000000000; //30分钟
    public static long leagueRefreshTime = 2592000000000; //3天
    public static long minTime = 600000000;
    public static long hourTime = 36000000000;
    public static long dayTime = 864000000000;

    public static int leagueNum = 19;
    public static int leagueNumNew = 9;

    public static int flagNum = 20;
    public static int iconNum = 20;
    public static long secTime = 10000000;

    /// <summary>
    /// Opposite ends along z. IsCanShot measures player-team actors from defPlayerPos and all
    /// others from defEnemyPos.
    /// </summary>
    public static Vector3 defPlayerPos = new Vector3(0, 0f, 485);
    public static Vector3 defEnemyPos = new Vector3(0, 0f, -485);

    public static float radius = 6f; // 球的半径
    public static int ballLayer = 10;
    public static int actorLayer = 8;

    public static int keyRecyleNum = 2; //key回收间隔场数

    public static int standRdTime0 = 8; //球员待机动画随机时间间隔
    public static int standRdTime1 = 12;

    public static Vector3 defRolePos = new Vector3(0, 0.5f, 0);
    public static Vector3 defBallPos = new Vector3(0, 10, 5);

    public static Vector3 shopScenePos = new Vector3(0, 104f, 193);
    public static Vector3 shopSceneRot = new Vector3(40, 180, 0);

    public static int RoleAdId = 3;
    public static int BallAdId = 3;

    //球员角色加载
    //球员动态大小
    private static Vector3 smallScale = new Vector3(3, 3, 3);
    private static Vector3 BigScale = new Vector3(3.2f, 3.2f, 3.2f);

    //段位图片适应
    private static int[] rankLogoHeight = new int[7] {94, 94, 90, 90, 94, 94, 110 };
    /// <summary>
    /// Both tables hold seven entries, for levels 0 to 6. GetRankLogoHeight and GetRankLogoScale
    /// index them directly, so any other level throws IndexOutOfRangeException.
    /// </summary>
    private static float[] rankLogoScale = new float[7] { 0.35f, 0.35f, 0.35f, 0.3f, 0.3f, 0.27f, 0.25f };

    //遍历transform
    static public void SetGravityRecursively(Transform transform, bool active)
    {
        // Depth-first over every descendant, leaving the root itself unchanged. Enabling gravity
        // also makes each body non-kinematic, enables its collider and zeroes its velocities.
        // Disabling does the reverse and leaves the velocities as they are.
        for (int i = 0; i < transform.childCount; ++i)
        {
            var obj = transform.GetChild(i).GetComponent<Rigidbody>();
            if (obj != null)
            {
                obj.useGravity = active;
                obj.isKinematic = !active;
                obj.GetComponent<Collider>().enabled = active;
                if (active)
                {
                    obj.velocity = Vector3.zero;
                    obj.angularVelocity = Vector3.zero;
                }
            }
            if (transform.GetChild(i).childCount > 0)
            {
                SetGravityRecursively(transform.GetChild(i), active);
            }
        }
    }

    //遍历隐藏物体
    static public Transform FindHideChildGameObject(Transform parent,string childName)
    {
        // Depth-first search that checks the parent first, then each child subtree in order. It
        // returns the first transform with that name at any depth, or null when none matches.
        if (parent.name == childName)
        {
            return parent;
        }
        if (parent.childCount < 1)
        {
            return null;
        }
        Transform transform = null;

        for (int i = 0, l = parent.childCount; i < l; ++i)
        {
            Transform child = FindHideChildGameObject(parent.GetChild(i), childName);
            if (child != null)
            {
                transform = child;
                break;
            }
        }

        return transform;
    }

    /// <summary>
    /// 获取字符串中数字
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    static public int GetStrNum(string str)
    {
        // Strips every non-digit and parses what remains, e.g. "lv12a3" gives 123. A minus sign is
        // stripped too, and a string with no digits leaves an empty string, so int.Parse throws
        // FormatException.
        return int.Parse(System.Text.RegularExpressions.Regex.Replace(str, "[^0-9]+", string.Empty));
    }
    //球员角色加载
    static public Vector3 GetActorScale(int type)
    {
        // Type 1 gets the larger scale; every other value gets the smaller one.
        if (type == 1)
        {
            return BigScale;
        }
        return smallScale;
    }

    //rankImage适应
    static public void GetRankLogoName(UISprite sprite, int level)
    {
        // Levels outside 0 to 6 keep this default sprite name.
        string tempStr = "duanweilanqiu";
        switch (level)
        {
            case 0:
                tempStr = "qingtongduanwei";
                break;
            case 1:
                tempStr = "baiyinduanwei";
                break;
            case 2:
                tempStr = "huangjinduanwei";
                break;
            case 3:
                tempStr = "baijinduanwei";
                break;
            case 4:
                tempStr = "zuanshiduanwei";
                break;
            case 5:
                tempStr = "dashiduanwei";
                break;
            case 6:
                tempStr = "wangzheduanwei";
                break;
            default:
                break;
        }
        sprite.atlas = ShellManager.Instance.newAtlas;
        sprite.spriteName = tempStr;
    }

    static public string GetRankLogoNameInDialog(int level)
    {
        // Same mapping as GetRankLogoName, but returned with a prefix instead of being applied to
        // a sprite.
        string tempStr = "duanweilanqiu";
        switch (level)
        {
            case 0:
                tempStr = "qingtongduanwei";
                break;
            case 1:
                tempStr = "baiyinduanwei";
                break;
            case 2:
                tempStr = "huangjinduanwei";
                break;
            case 3:
                tempStr = "baijinduanwei";
                break;
            case 4:
                tempStr = "zuanshiduanwei";
                break;
            case 5:
                tempStr = "dashiduanwei";
                break;
            case 6:
                tempStr = "wangzheduanwei";
                break;
            default:
                break;
        }
        return "UI_rank_" + tempStr;
    }

    //rankLogo和rankName name对应
    static public int GetRankLogoHeight(int level)
    {
        return rankLogoHeight[level];
    }

    static public float GetRankLogoScale(int level)
    {
        return rankLogoScale[level];
    }

    //根据int[]成Color
    static public Color GetColor(int[] rgb)
    {
        // Expects at least three components from 0 to 255, e.g. {255, 128, 0} gives (1, 0.502, 0)
        // with alpha 1.
        return new Color(rgb[0] / 255f, rgb[1] / 255f, rgb[2] / 255f);
    }

    static public string GetLevel(int level, string str)
    {
        // Appends a Roman numeral: 0 gives I, 1 gives II, and any other value, negatives included,
        // gives III. For example, (1, "Gold") returns "Gold II".
        switch (level)
        {
            case 0:
                str += " I";
                break;
            case 1:
                str += " II";
                break;
            default:
                str += " III";
                break;
        }
        return str;
    }

    /// <summary>
    /// Set by IsCanShot to the zone index on success, and left unchanged when it returns false.
    /// </summary>
    public static int shotIndex = 0;

    static public bool IsCanShot(Actor actor)
    {
        // The smallest radius is checked first, so shootArea should shrink from index 0 to 2. With
        // radii 300, 200 and 100, a distance of 150 gives zone 1, and 350 returns false.
        float dis = actor.teamType == E_TeamType.Player ? Vector3.Distance(actor.transform.position, defPlayerPos) : Vector3.Distance(actor.transform.position, defEnemyPos);
        if (dis < GlobalCsv.Get().shootArea[2])
        {
            shotIndex = 2;
        }
        else if (dis < GlobalCsv.Get().shootArea[1])
        {
            shotIndex = 1;
        }
        else if (dis < GlobalCsv.Get().shootArea[0])
        {
            shotIndex = 0;
        }
        else {
            return false;
        }
        return true;
    }

/// <summary>
/// 判断两个向量方向
/// </summary>
/// <param name="dirA"></param>
/// <param name="dirB"></param>
/// <returns></returns>
    public static bool isRight(Vector3 dirA, Vector3 dirB)
    {
        // Uses the y of the cross product. For vectors in the XZ plane, true means dirB turns
        // clockwise from dirA seen from above: forward (0,0,1) then right (1,0,0) gives y = 1.
        // Parallel or opposite vectors give false.
        if (Vector3.Cross(dirA, dirB).y > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
