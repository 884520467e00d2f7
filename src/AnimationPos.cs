/*
 * Positions a dunk or block move. The move number picks one of four curve groups, and each curve
 * gives distance travelled over time. Init stores each curve's value at its move's last frame,
 * InitDunk loads one move's timing and offsets, SetScaleAndDir scales the curve between the start
 * and aim points and works out a false start point, and GetDunkPos returns the position at a time.
 * The calls share fields through the single Instance, so that order must be kept.
 */
using UnityEngine;
using _Scripts.CsvDataUtil;

public class AnimationPos : MonoBehaviour {
    public AnimationCurve[] threeArry;
    public AnimationCurve[] fiveArry;
    public AnimationCurve[] threeGirlArry;
    public AnimationCurve[] fiveGirlArry;

    private float dunkLen;
    private Vector3 stPos;
    private Vector3 aimPos;
    private float scale;
    private Vector3 speedDir;
    /// <summary>
    /// Each entry is the matching curve's value at the move's full length, used to turn curve
    /// distance into a 0 to 1 fraction.
    /// </summary>
    private float[] threeDis;
    private float[] fiveDis;
    private float[] threeGirlDis;
    private float[] fiveGirlDis;

    /// <summary>
    /// touchPoint holds control frames from InitDunk; touchOffset holds one height and depth offset
    /// per control frame.
    /// </summary>
    private int[] touchPoint;
    private Vector3[] touchOffset;

    private Vector3 pos;
    public static AnimationPos Instance;
    private int curveIndex;
    private Vector3 offsetPos;
    
    private float preTime;
    private Vector3 preOffset;

    /// <summary>
    /// Set by SetScaleAndDir; GetDunkPos uses a local variable of the same name instead.
    /// </summary>
    private float ratio;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The start-to-aim distance divided by ratio, so that when the curve fraction reaches ratio
    /// the actor covers the real distance.
    /// </summary>
    private float lenX;
    private float lenZ;

    /// <summary>
    /// The false start point: aim minus the curve distance at the first control frame along
    /// speedDir.
    /// </summary>
    private float fakeX;
    private float fakeZ;

    private int type;

    public void Init()
    {
        // The curve at group index i belongs to dunk id group offset plus i plus 1, e.g.
        // five-group curve 2 uses dunk 9, so dunk id is always move number plus 1. Frame counts
        // are divided by 30 to get the curve's time.
        threeDis = new float[threeArry.Length];
        fiveDis = new float[fiveArry.Length];
        threeGirlDis = new float[threeGirlArry.Length];
        fiveGirlDis = new float[fiveGirlArry.Length];
        for (int i = 0; i < threeArry.Length; i++)
        {
            threeDis[i] = threeArry[i].Evaluate(CsvUtils.GetDunk(i + 1).dunkActFrame / 30.0f);
        }
        for (int i = 0; i < fiveArry.Length; i++)
        {
            fiveDis[i] = fiveArry[i].Evaluate(CsvUtils.GetDunk(i + 6 + 1).dunkActFrame / 30.0f);
        }
        for (int i = 0; i < threeGirlArry.Length; i++)
        {
            threeGirlDis[i] = threeGirlArry[i].Evaluate(CsvUtils.GetDunk(i + 16 + 1).dunkActFrame / 30.0f);
        }
        for (int i = 0; i < fiveGirlArry.Length; i++)
        {
            fiveGirlDis[i] = fiveGirlArry[i].Evaluate(CsvUtils.GetDunk(i + 18 + 1).dunkActFrame / 30.0f);
        }
    }
    /// <summary>
    /// 该反向预览Dunk/Block动作在不同距离下的表现
    /// </summary>
    public void TestAction(int tnum)
    {
        // Needs InitDunk first for touchPoint. It places the first actor on the z axis, the
        // curve's first-contact distance short of defPlayerPos.z minus 6.
        SelectCurve(tnum);
        float movL = HelpUtil.defPlayerPos.z - 6f;
        if (type == 1)
        {
            movL -= threeArry[curveIndex].Evaluate(touchPoint[0] / 30f);
        }
        else if (type == 2)
        {
            movL -= fiveArry[curveIndex].Evaluate(touchPoint[0] / 30f);
        }
        else if (type == 3)
        {
            movL -= threeGirlArry[curveIndex].Evaluate(touchPoint[0] / 30f);
        }
        else
        {
            movL -= fiveGirlArry[curveIndex].Evaluate(touchPoint[0] / 30f);
        }
        GameManager.Instance.actorList[0].transform.position = new Vector3(0, 0, movL);
    }

    /// <summary>
    /// 根据扣篮/封盖动作的类型和播放到的时间长度，插值位置
    /// </summary>
    public Vector3 GetDunkPos(int tnum, float currentTime)
    {
        // Example of the progress: a curve value of 1.5 at currentTime with 3 at the end gives
        // ratio 0.5.
        SelectCurve(tnum);
        //先计算出当前的进度
        float ratio = 0;
        float offsetLen = 0;
        if (type == 1)
        {
            offsetLen = threeArry[curveIndex].Evaluate(currentTime);
            ratio = offsetLen / threeDis[curveIndex];
        }
        else if (type == 2)
        {
            offsetLen = fiveArry[curveIndex].Evaluate(currentTime);
            ratio = offsetLen / fiveDis[curveIndex];
        }
        else if (type == 3)
        {
            offsetLen = threeGirlArry[curveIndex].Evaluate(currentTime);
            ratio = offsetLen / threeGirlDis[curveIndex];
        }
        else
        {
            offsetLen = fiveGirlArry[curveIndex].Evaluate(currentTime);
            ratio = offsetLen / fiveGirlDis[curveIndex];
        }
        //计算出当前的偏差量
        offsetPos = touchOffset[touchOffset.Length - 1];
        preTime = 0;
        preOffset = Vector3.zero;
        //有两个控制点表示起跳前 和 落地后都需要根据之前的运动趋势直行
        for (int i = 0; i <= touchPoint.Length; i++)
        {
            float tmpTime;
            Vector3 tmpOff;
            if (i < touchPoint.Length)
            {
                tmpTime = touchPoint[i] / 30.0f;
                tmpOff = touchOffset[i];
            }
            else
            {
                tmpTime = dunkLen;
                tmpOff = Vector3.zero;
            }
            if (currentTime > preTime && currentTime < tmpTime)
            {
                float ofR = (currentTime - preTime) / (tmpTime - preTime);
                offsetPos = preOffset + ofR * (tmpOff - preOffset);
                break;
            }
            preOffset = tmpOff;
            preTime = tmpTime;
        }
        //如果时间小于第一个控制点则按照起始点+距离比+偏移量方式计算
        if (currentTime < touchPoint[0] / 30.0f)
        {
            // Before first contact the actor moves from stPos by the scaled fraction. The z
            // offset, times three, pushes along speedDir, and the y offset, times three, gives the
            // height.
            pos.x = stPos.x + lenX * ratio + offsetPos.z * 3.0f * speedDir.x;
            pos.y = offsetPos.y * 3.0f;
            pos.z = stPos.z + lenZ * ratio + offsetPos.z * 3.0f * speedDir.z;
        }    
        else if (currentTime > touchPoint[touchPoint.Length - 1] / 30.0f)
        {
            //当时间大于最后一个控制点（基本需要右移一段）。
            pos.x = fakeX + offsetLen * speedDir.x;
            // After the last control frame the height is fixed at 0.5 and the actor keeps
            // travelling along speedDir from the false start.
            pos.y = 0.5f;
            pos.z = fakeZ + offsetLen * speedDir.z;
        }
        else
        {
            //在控制点之间插值的量
            pos.x = fakeX + offsetLen * speedDir.x + offsetPos.z * 3.0f * speedDir.x;
            pos.y = offsetPos.y * 3.0f;
            pos.z = fakeZ + offsetLen * speedDir.z + offsetPos.z * 3.0f * speedDir.z;
        }
        return pos;
    }

    /// <summary>
    /// 设置起始点和目标点，形成的缩放比，以及运动的方向、假起点基于碰撞点反推
    /// </summary>
    public void SetScaleAndDir(int num, float progress, Vector3 stPos, Vector3 aimPos)
    {
        // The num parameter is the move number, which SelectCurve turns into type and curveIndex.
        // Example: ratio 0.5 and an x gap of 2 give lenX 4, so GetDunkPos reaches aim.x when its
        // own ratio hits 0.5.
        ratio = GetRatio(num, progress);
        //得到新的x和z轴上的比值
        lenX = (aimPos.x - stPos.x) / ratio;
        lenZ = (aimPos.z - stPos.z) / ratio;
        this.stPos = stPos;
        this.aimPos = aimPos;
        //两个点构成的方向
        speedDir = (aimPos - stPos).normalized;
        //求得假起点
        SetFakeStart(num);
    }

    /// <summary>
    /// 根据动作的种类去设置假起点
    /// </summary>
    private void SetFakeStart(int tnum)
    {
        // This sets fakeX and fakeZ, not aimPos, and it needs speedDir and aimPos to be set
        // first.
        SelectCurve(tnum);
        if (type == 1)
        {
            //用第一个控制点计算出假起点
            float offR = threeArry[curveIndex].Evaluate(touchPoint[0] / 30f);
            fakeX = aimPos.x - offR * speedDir.x;
            fakeZ = aimPos.z - offR * speedDir.z;
        }
        else if (type == 2)
        {
            float offR = fiveArry[curveIndex].Evaluate(touchPoint[0] / 30f);
            fakeX = aimPos.x - offR * speedDir.x;
            fakeZ = aimPos.z - offR * speedDir.z;
        }
        else if (type == 3)
        {
            float offR = threeGirlArry[curveIndex].Evaluate(touchPoint[0] / 30f);
            fakeX = aimPos.x - offR * speedDir.x;
            fakeZ = aimPos.z - offR * speedDir.z;
        }
        else
        {
            float offR = fiveGirlArry[curveIndex].Evaluate(touchPoint[0] / 30f);
            fakeX = aimPos.x - offR * speedDir.x;
            fakeZ = aimPos.z - offR * speedDir.z;
        }
    }   

    /// <summary>
    /// 获得current位置在运动曲线上的比值
    /// </summary>
    private float GetRatio(int tnum, float progress)
    {
        // Divides the curve's value at progress by its full-length value, giving the fraction of
        // the move's distance covered.
        SelectCurve(tnum);
        if (type == 1)
        {
            return threeArry[curveIndex].Evaluate(progress) / threeDis[curveIndex];
        }
        else if (type == 2)
        {
            return fiveArry[curveIndex].Evaluate(progress) / fiveDis[curveIndex];
        }
        else if (type == 3)
        {
            return threeGirlArry[curveIndex].Evaluate(progress) / threeGirlDis[curveIndex];
        }
        else
        {
            return fiveGirlArry[curveIndex].Evaluate(progress) / fiveGirlDis[curveIndex];
        }
    }

    /// <summary>
    /// 根据ID初始化配置的扣篮数据
    /// </summary>
    public void InitDunk(int dunkId)
    {
        // Offsets are stored in hundredths, e.g. [50,120] gives (0,0.5,1.2). The first value is
        // the height and the second the depth, with x always 0. There must be at least one control
        // frame, because GetDunkPos reads the first and the last.
        dunkLen = CsvUtils.GetDunk(dunkId).dunkActFrame / 30.0f;
        touchPoint = CsvUtils.GetDunk(dunkId).touchFrame;
        touchOffset = new Vector3[touchPoint.Length];
        for (int i = 0; i < touchOffset.Length; i++)
        {
            touchOffset[i] = new Vector3(0, CsvUtils.GetDunk(dunkId).offsetNum[i][0] / 100.0f, CsvUtils.GetDunk(dunkId).offsetNum[i][1] / 100.0f);
        }
    }

    /// <summary>
    /// 根据曲线的编号获得对应的ID
    /// </summary>
    private void SelectCurve(int tnum)
    {
        // Maps a move number to its group and index: 0 to 5 give type 1, 6 to 15 type 2, 16 to 17
        // type 3, and 18 or more type 4. For example, 7 gives type 2, index 1, and 19 gives type
        // 4, index 1.
        type = 1;
        curveIndex = tnum;
        if (curveIndex >= 18)
        {
            type = 4;
            curveIndex = curveIndex - 18;
        }
        else if(curveIndex >= 16)
        {
            type = 3;
            curveIndex = curveIndex - 16; 
        }
        else if (curveIndex >= 6)
        {
            type = 2;
            curveIndex = curveIndex - 6;
        }
    }
}
