/*
 * Draws the screen-space label for one level node. Each frame it projects its 3D mark point
 * through the game camera into UI coordinates, shrinking toward the top of the screen. SetIndex
 * picks a locked look with a reward preview, a clickable current level, or a completed level with
 * its score; only the current label starts a game.
 */
using UnityEngine;
using _Scripts.CsvDataUtil;
using _Scripts.UI;
using _Scripts.UI._UIBase;

public class NewRoadItem : MonoBehaviour 
{
    private float uiHeight;
    private float uiWidth;
    
    public UILabel labelNum;
    public UILabel labelScore;
    public UISprite spriteBall;
    public UISprite spriteRole;
    public UISprite spriteScene;

    public GameObject rewardObj;

    [System.NonSerialized]
    public Transform markPoint;

    public UITweener tweener;

    private GameObject roadObj;

    private bool isNow = false;

    /// <summary>
    /// Labels at y 400 or below are full size; above that they shrink linearly to 0.7 at y 1280.
    /// </summary>
    private float downDis = 400;
    public void SetMarkPoint( Transform point, float h, float w, GameObject obj)
    {
        uiHeight = h;
        uiWidth = w;
        markPoint = point;
        roadObj = obj;
        // Pressing the label scales the 3D node rather than the label itself.
        GetComponent<UIButtonScale>().tweenTarget = obj.transform;
    }


    private float scale;
    private float nowProgress;
    public void SetIndex(int index,int nowLevel, int score0, int score1)
    {
        isNow = false;
        labelNum.text = index.ToString();

        if (index > nowLevel)
        {
            labelNum.gameObject.SetActive(false);
            UpdateItem(index);
            labelScore.transform.parent.gameObject.SetActive(false);
        }
        else if (index == nowLevel)
        {
            isNow = true;
            labelNum.gameObject.SetActive(true);
            rewardObj.SetActive(false);
            labelScore.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            labelNum.gameObject.SetActive(true);
            labelScore.transform.parent.gameObject.SetActive(true);
            rewardObj.SetActive(false);
            labelScore.text = score0 + ":" + score1;
        }
        // Only the current label reacts to presses, matching the check in ClickAction.
        if (isNow)
        {
            GetComponent<UIButtonScale>().enabled = true;
        }
        else
        {
            GetComponent<UIButtonScale>().enabled = false;
        }
       
    }

    /// <summary>
    /// Shows at most one reward, the first one not owned in the order scene, role, ball; an id of 0
    /// means none.
    /// </summary>
    private void UpdateItem(int index)
    {
        int roleId = CsvUtils.GetLevelVideoRole(index);
        int sceneId = GameManager.Instance.GetSceneReward(index);
        int ballId = CsvUtils.GetLevelVideoBall(index);
        if (sceneId != 0 && !LocalDataManager.IsHaveInventory(E_InventoryType.Scene, sceneId))
        {
            spriteRole.spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(roleId);
            rewardObj.SetActive(true);
            spriteScene.spriteName = "UI_main_level_award_changjing" + sceneId;
            spriteScene.gameObject.SetActive(true);
            spriteBall.gameObject.SetActive(false);
            spriteRole.gameObject.SetActive(false);
        }
        else if (roleId != 0 && !LocalDataManager.IsHaveInventory(E_InventoryType.Role, roleId))
        {
            spriteRole.spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(roleId);
            rewardObj.SetActive(true);
            spriteBall.gameObject.SetActive(false);
            spriteScene.gameObject.SetActive(false);
            spriteRole.gameObject.SetActive(true);
        }
        else if (ballId != 0 && !LocalDataManager.IsHaveInventory(E_InventoryType.Ball, ballId))
        {
            rewardObj.SetActive(true);
            spriteBall.gameObject.SetActive(true);
            spriteRole.gameObject.SetActive(false);
            spriteScene.gameObject.SetActive(false);
        }
        else
        {
            rewardObj.SetActive(false);
        }
    }

    void LateUpdate()
    {
        // Viewport coordinates times the UI size give a position in infoRoot space, whose origin
        // is the bottom-left corner.
        Vector3 viewPos = ConvertObjToViewPos(markPoint.position);
        transform.localPosition = viewPos;

        Vector3 myPos = transform.localPosition;
        // y = 840 gives progress 1 - 440 / 880 = 0.5 and scale 0.85.
        nowProgress = 1-(Mathf.Clamp(myPos.y, downDis, 1280) - downDis) / (1280 - downDis);
        scale = 0.7f + nowProgress * 0.3f;
        transform.localScale = new Vector3(scale, scale, scale);
    }
    float xPos;
    float yPos;
    public Vector3 ConvertObjToViewPos(Vector3 worldPos)
    {
        Vector3 viewportPos = GameCamera.Instance.MainCamera.WorldToViewportPoint(worldPos);

        xPos = viewportPos.x * uiWidth;
        yPos = viewportPos.y * uiHeight;

        return new Vector3(xPos, yPos, 0);
    }

    public void ClickAction()
    {
        if (isNow)
        {
            (ShellManager.Instance.menuMap[E_MenuType.StartNewMenu] as StartNewMenu).StartAction();
        }
    }
}
