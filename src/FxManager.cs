/*
 * Pools and toggles match effects: dunk and shot effects for each team, a sprint fire that follows
 * the first actor, five reusable hit sparks and ten spawn effects on spawn points. InitFx must run
 * first. It subscribes to the highest-action event and, when quality allows effects, loads every
 * effect from Resources. Otherwise it sets isBan, and every show and hide call then does nothing.
 * Shown effects switch themselves off through Invoke, a coroutine or the fire countdown in Update.
 */
using UnityEngine;
using System.Collections;

public class FxManager : MonoBehaviour
{
    private GameObject fireFx;
    private GameObject[] dunkFx;
    private GameObject[] shotFx;
    private GameObject[] bumpFx;
    public GameObject[] fxObj;
    /// <summary>
    /// Next bumpFx slot to reuse; it wraps to 0 after bumpMax, so a sixth spark within one second
    /// reuses the first.
    /// </summary>
    private int bumpNum = 0;
    private int bumpMax = 5;
    /// <summary>
    /// True when QualityManager disables effects; the effect arrays are then never created, so
    /// every method checks this before touching them.
    /// </summary>
    private bool isBan = false;

    /// <summary>
    /// Seconds left before the fire hides itself; -1 means no countdown is running.
    /// </summary>
    private float fireTime = -1;

    private bool initFire = false;

    /// <summary>
    /// Attaches the fire to the first actor only once, at zero offset and unit scale; RemoveFire
    /// detaches it and clears the flag, so the next ShowFire attaches it again.
    /// </summary>
    private void InitFire()
    {
        if (!initFire)
        {
            initFire = true;
            fireFx.transform.parent = GameManager.Instance.actorList[0].transform;
            fireFx.transform.localPosition = Vector3.zero;
            fireFx.transform.localScale = Vector3.one;
        }
    }

    //绝杀动画
    private void HighAction(Actor actor)
    {
        if (!isBan)
        {
            // Index 0 is the player's team and index 1 the other team; the shot effects use the
            // same split.
            if (actor.teamType == E_TeamType.Player)
            {
                dunkFx[0].SetActive(true);
            }
            else
            {
                dunkFx[1].SetActive(true);
            }
            // After one second, both teams' effects are hidden, whichever one was shown.
            Invoke("HideDunkFx", 1);
        }
    }

    private void HideDunkFx()
    {
        if (!isBan)
        {
            for (int i = 0; i < 2; i++)
            {
                dunkFx[i].SetActive(false);
            }
        }
    }

    //蓝框动画
    public void ShotAction(Actor actor)
    {
        if (!isBan)
        {
            if (actor.teamType == E_TeamType.Player)
            {
                shotFx[0].SetActive(true);
            }
            else
            {
                shotFx[1].SetActive(true);
            }
            Invoke("HideShotFx", 1);
        }
    }

    private void HideShotFx()
    {
        if (!isBan)
        {
            for (int i = 0; i < 2; i++)
            {
                shotFx[i].SetActive(false);
            }
        }
    }

    //火焰效果
    public void RemoveFire()
    {
        if (fireFx != null)
        {
            fireFx.transform.parent = null;
            initFire = false;
        }
    }

    public void InitFx()
    {
        GameManager.Instance.OnHighestAction += HighAction;

        if (QualityManager.isShowFx())
        {
            isBan = false;
        }
        else
        {
            isBan = true;
        }

        if (!isBan)
        {
            dunkFx=new GameObject[2];
            shotFx=new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                dunkFx[i] = Instantiate(Resources.Load("Fx/effect_dunk01")) as GameObject;//绝杀
                shotFx[i] = Instantiate(Resources.Load("Fx/effect_LanKuang")) as GameObject;//绝杀前

                dunkFx[i].transform.parent = transform;
                shotFx[i].transform.parent = transform;

                Vector3 pos = i == 0 ? HelpUtil.defPlayerPos : HelpUtil.defPlayerPos;
                // Both effects of each pair sit at the default player position, raised to local
                // height 50.
                pos.y = 50;
                dunkFx[i].transform.localPosition = pos;
                dunkFx[i].transform.localScale = Vector3.one;
                dunkFx[i].SetActive(false);

                shotFx[i].transform.localPosition = pos;
                shotFx[i].transform.localScale = Vector3.one;
                shotFx[i].SetActive(false);
            }
            //火焰特效
            var fire = Resources.Load("Fx/effect_sprintFire01") as GameObject;
            fireFx = Instantiate(fire);
            fireFx.SetActive(false);

            //碰撞效果
            var bump= Resources.Load("Fx/effect_hit01") as GameObject;
            bumpFx=new GameObject[bumpMax];
            for (int i = 0; i < bumpMax; i++)
            {
                bumpFx[i] = Instantiate(bump);
                bumpFx[i].transform.parent = transform;
                bumpFx[i].transform.localPosition = Vector3.zero;
                bumpFx[i].transform.localScale = Vector3.one;
                bumpFx[i].SetActive(false);
            }

            //出生特效
            fxObj = new GameObject[10];
            for (int i = 0; i < 10; i++)
            {
                fxObj[i] = Instantiate(Resources.Load("Fx/effect_born01")) as GameObject;
                // Each spawn effect hangs half a unit above the spawn point with the same index,
                // so fxObj indices follow PointManager's point indices.
                fxObj[i].transform.parent = PointManager.Instance.point[i];
                fxObj[i].transform.localPosition = new Vector3(0, 0.5f, 0);
                fxObj[i].transform.localScale = Vector3.one;
                fxObj[i].SetActive(false);
            }

        }
    }
    
    //碰撞动画
    public void ShowBump(Vector3 pos)
    {
        if (!isBan)
        {
            // The coroutine gets the index captured here, before bumpNum advances, so it hides
            // this exact slot one second later.
            bumpFx[bumpNum].transform.localPosition = pos;
            bumpFx[bumpNum].SetActive(true);
            StartCoroutine(HideBump(bumpNum));
            bumpNum++;
            if (bumpNum == bumpMax)
            {
                bumpNum = 0;
            }
        }
    }

    private IEnumerator HideBump(int num)
    {
        yield return new WaitForSeconds(1);
        bumpFx[num].SetActive(false);
    }
    //火焰效果
    public void ShowFire()
    {
        if (!isBan)
        {
            InitFire();
            fireFx.SetActive(true);
            // Each call restarts the three-second countdown, so repeated calls keep the fire lit.
            fireTime = 3;
        }
    }

    public void HideFire()
    {
        if (!isBan)
        {
            fireFx.SetActive(false);
            fireTime = -1;
        }
    }

    private void Update()
    {
        if (!isBan)
        {
            // Counts down only while fireTime is not negative; once it drops below zero the fire
            // hides, and the countdown stops because the value stays negative.
            if (fireTime >= 0)
            {
                fireTime -= Time.deltaTime;
                if (fireTime < 0)
                {
                    fireFx.SetActive(false);
                }
            }       
        }
    }
    // 出生特效
    public void ShowBornFx(int num)
    {
        if (!isBan)
        {
            // Maps the caller's number to a spawn-point index before indexing fxObj.
            num = PointManager.Instance.GetCurrentId(num);
            fxObj[num].SetActive(true);
            StartCoroutine(HideBornFx(num));
        }
    }

    public void HideBornInFx(int num)
    {
        if (!isBan)
        {
            num = PointManager.Instance.GetCurrentId(num);
            fxObj[num].SetActive(false);
        }
    }

    private IEnumerator HideBornFx(int num)
    {
        yield return new WaitForSeconds(2.5f);
        fxObj[num].SetActive(false);
    }

    /// <summary>
    /// Only hides the fire; the other effects time out by themselves.
    /// </summary>
    public void Reset()
    {
        HideFire();
    }

}
