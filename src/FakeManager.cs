/*
 * Renders preview models to textures for menus. A singleton is set in Awake. On first use, Create,
 * CreateReward, CreateCardObj or ShowScene makes three 512x512 render textures: two for the
 * renderBoxMenu cameras and one for rewardCamera. Models are loaded from Resources by the resource
 * name in the CSV role or ball tables, attached under a tsRoot anchor at zero local pose, and
 * given a stand animation. RewardPlay needs an earlier CreateReward with type 0, because it reads
 * nowRoleId. ShowScene and HideScene switch among four scene objects.
 */
using UnityEngine;
using _Scripts.CsvDataUtil;

public class FakeManager : MonoBehaviour
{
    public static FakeManager Instance;

    /// <summary>
    /// Index 0 and 1 anchor the two role models from Create; index 2 anchors the reward or card
    /// model.
    /// </summary>
    public Transform[] tsRoot;

    /// <summary>
    /// Null until InitTexture runs; holds one target texture for each of the first two
    /// renderBoxMenu cameras.
    /// </summary>
    [System.NonSerialized]
    public RenderTexture[] ModelArry;

    [System.NonSerialized]
    public RenderTexture ModelTex;

    public Camera rewardCamera;
    public Camera[] renderBoxMenu;
    /// <summary>
    /// Set by InitTexture so that the textures are built only once.
    /// </summary>
    bool IsInit;
    [System.NonSerialized]
    public GameObject roleObj0, roleObj1;
    /// <summary>
    /// Only the latest reward or card model is tracked here, and DestroyReward removes that one.
    /// </summary>
    GameObject rewardObj;
    /// <summary>
    /// Written only by CreateReward with type 0 and read by RewardPlay.
    /// </summary>
    int nowRoleId;

    /// <summary>
    /// Needs at least four entries, because ShowScene and HideScene loop over indices 0 to 3.
    /// </summary>
    public GameObject[] sceneObj;

    //对人物做调整的点
    Vector3[] rolePos = {new Vector3(0, -11, 16), new Vector3(0, -9, 17),
    new Vector3(0, -12, 19), new Vector3(0, -9, 18), new Vector3(0, -10, 14),
    new Vector3(0, -12, 17), new Vector3(0,-13,14),new Vector3(0,-12,17),
    new Vector3(0,-14,17),new Vector3(0,-14,20),new Vector3(0,-12,14), new Vector3(0,-12,15)};
   
    /// <summary>
    /// Takes role id minus 1. Indices 0 and 2 are swapped: id 1 gets rolePos[2] (0,-12,19) and id 3
    /// gets rolePos[0]. Any other index reads rolePos directly, so ids must be 1 to 12 or the
    /// lookup throws.
    /// </summary>
    Vector3 GetRolePos(int index)
    {

        switch (index)
        {
            case 0:
                return rolePos[2];
            case 2:
                return rolePos[0];
            default:
                return rolePos[index];
        }
        
    }
    void Awake()
    {
        Instance = this;
    }


    protected void OnDestroy()
    {
        // Skips cleanup when InitTexture never ran; otherwise it releases the two menu textures
        // and the reward texture.
        if (ModelArry == null) return;
        for (int i = 0; i < 2; i++)
        {
            if (ModelArry[i] != null && ModelArry[i].IsCreated())
                ModelArry[i].Release();
        }
        if (ModelTex != null && ModelTex.IsCreated())
            ModelTex.Release();
    }

    private void InitTexture()
    {
        // renderBoxMenu must hold at least two cameras. Each camera then draws into its texture,
        // and ResetAspect makes its aspect be computed again.
        IsInit = true;
        ModelArry = new RenderTexture[2];
        ModelArry[0] = new RenderTexture(512, 512, 24, RenderTextureFormat.ARGB32);
        ModelArry[1] = new RenderTexture(512, 512, 24, RenderTextureFormat.ARGB32);
        ModelTex = new RenderTexture(512, 512, 24, RenderTextureFormat.ARGB32);
        for (int i = 0; i < 2; i++)
        {
            ModelArry[i].isPowerOfTwo = false;
            ModelArry[i].useMipMap = false;
            renderBoxMenu[i].targetTexture = ModelArry[i];
            renderBoxMenu[i].ResetAspect();
        }

        ModelTex.isPowerOfTwo = false;
        ModelTex.useMipMap = false;
        rewardCamera.targetTexture = ModelTex;
        rewardCamera.ResetAspect();
    }

   public void Create(int id0, int id1)
    {
        if (!IsInit) InitTexture();
        // Checks only roleObj0, because the two models are always created and replaced as a pair.
        if (roleObj0 != null)
        {
            Destroy(roleObj0);
            Destroy(roleObj1);
        }
        roleObj0 = Instantiate(Resources.Load("Actor/" + CsvUtils.GetRole(id0).resource)) as GameObject;
        // The anchor is moved to the offset for this role, and the model then sits at the anchor's
        // origin.
        tsRoot[0].transform.localPosition=GetRolePos(id0 - 1);
        roleObj0.transform.parent = tsRoot[0];
        roleObj0.transform.localPosition = Vector3.zero;
        roleObj0.transform.localRotation = Quaternion.identity;
        int standAct = CsvUtils.GetRole(id0).standAct;
        // The state name is Stand plus standAct padded to two digits, for example 3 becomes "03".
        roleObj0.GetComponentInChildren<Animator>().Play(MyAnimationName.Stand + standAct.ToString("00"));

        roleObj1 = Instantiate(Resources.Load("Actor/" + CsvUtils.GetRole(id1).resource)) as GameObject;
        tsRoot[1].transform.localPosition= GetRolePos(id1 -1);
        roleObj1.transform.parent=tsRoot[1];
        roleObj1.transform.localPosition = Vector3.zero;
        roleObj1.transform.localRotation = Quaternion.identity;
        standAct = CsvUtils.GetRole(id1).standAct;
        roleObj1.GetComponentInChildren<Animator>().Play(MyAnimationName.Stand + standAct.ToString("00"));
    }

    /// <summary>
    /// 试穿界面创建
    /// </summary>
    public void CreateReward(int id,int type)
    {
        if (!IsInit) InitTexture();
        if (type == 0)
        {
            nowRoleId = id;
            rewardObj = Instantiate(Resources.Load("Actor/" + CsvUtils.GetRole(id).resource)) as GameObject;
            // Role previews put the anchor at (0,-9,28), and balls put it at (0,0,24).
            tsRoot[2].transform.localPosition = new Vector3(0, -9, 28);
            rewardObj.transform.parent = tsRoot[2];
            rewardObj.transform.localPosition = Vector3.zero;
            rewardObj.transform.localRotation = Quaternion.identity;
            // The stand pose is taken from the role HelpUtil.RoleAdId, not from id.
            int standAct = CsvUtils.GetRole(HelpUtil.RoleAdId).standAct;
            rewardObj.GetComponentInChildren<Animator>().Play(MyAnimationName.Stand + standAct.ToString("00"));
        }
        else
        {
            rewardObj = Instantiate(Resources.Load("Ball/" + CsvUtils.GetBall(id).resource)) as GameObject;
            // Kinematic, so physics does not move the preview ball.
            rewardObj.GetComponent<Rigidbody>().isKinematic = true;
            tsRoot[2].transform.localPosition = new Vector3(0, 0, 24);
            rewardObj.transform.parent = tsRoot[2];
            rewardObj.transform.localPosition = Vector3.zero;
            rewardObj.transform.localRotation = Quaternion.identity;
        }
    }


    public void CreateCardObj(int id)
    {
        if (!IsInit) InitTexture();
        // Does not change nowRoleId, so a later RewardPlay still uses the last role from
        // CreateReward.
        rewardObj = Instantiate(Resources.Load("Actor/" + CsvUtils.GetRole(id).resource)) as GameObject;
        tsRoot[2].transform.localPosition = GetRolePos(id - 1);
        rewardObj.transform.parent = tsRoot[2];
        rewardObj.transform.localPosition = Vector3.zero;
        rewardObj.transform.localRotation = Quaternion.identity;
        int standAct = CsvUtils.GetRole(id).standAct;
        rewardObj.GetComponentInChildren<Animator>().Play(MyAnimationName.Stand + standAct.ToString("00"));
    }
    
    public void RewardPlay()
    {
        // The integer Range excludes its maximum, so every cheerAct entry can be picked; an empty
        // cheerAct makes the read of index 0 throw.
        int index = UnityEngine.Random.Range(0, CsvUtils.GetRole(nowRoleId).cheerAct.Length);
        int actId = CsvUtils.GetRole(nowRoleId).cheerAct[index];
        rewardObj.GetComponentInChildren<Animator>().Play(MyAnimationName.Win + actId.ToString("00"));
    }

    public void DestroyReward()
    {
        if (rewardObj != null)
        {
            Destroy(rewardObj);
        }
    }
    /// <summary>
    /// 召唤场景
    /// </summary>
    /// <param name="id">id=场景id</param>
    public void ShowScene(int id)
    {
        if (!IsInit) InitTexture();
        for (int i = 0; i < 4; i++)
        {
            // id starts at 1: id 2 shows sceneObj[1] and hides the rest. An id outside 1 to 4
            // hides all four.
            if (i == id - 1)
            {
                sceneObj[i].SetActive(true);

            }
            else
            {
                sceneObj[i].SetActive(false);
            }
        }
    }
    public void HideScene()
    {
        for (int i = 0; i < 4; i++)
        {
            sceneObj[i].SetActive(false);
        }
    }

    public void ShowSceneAnim()
    {

    }

    public void HideSceneAnim()
    {

    }

}
