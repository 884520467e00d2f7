/*
 * Draws one level marker on the road map in one of three states and previews the reward for levels
 * not yet passed. SetIndex chooses the state by comparing the marker's level with the current
 * level, and UpdateItem picks which reward icon, if any, to show.
 */
using UnityEngine;
using _Scripts.CsvDataUtil;

public class RoadItem : MonoBehaviour
{
    public GameObject grayObj;
    public GameObject oldObj;
    public GameObject normalObj;

    public UILabel labelNumGray;
    public UILabel labelNumWhite;
    public UILabel labelScore;

    public UISprite spriteBall;
    public UISprite spriteRole;
    public UISprite spriteScene;

    public GameObject bgObj;

    public GameObject winObj;
    public GameObject loseObj;

    public void SetIndex(int index, int nowLevel, int score0, int score1)
    {
        // Level 0 and below have no marker, so the object is hidden.
        if(index <= 0)
        {
            this.gameObject.SetActive(false);
            return;
        }
        else
        {
            // All three state objects are hidden first, so only the chosen one remains.
            grayObj.SetActive(false);
            normalObj.SetActive(false);
            oldObj.SetActive(false);

            this.gameObject.SetActive(true);

            // Future levels show a gray number and the current level a white one; both preview
            // rewards.
            if (index > nowLevel)
            {
                labelNumGray.text = index.ToString();
                grayObj.SetActive(true);
                UpdateItem(index);
            }
            else if(index == nowLevel)
            {
                labelNumWhite.text = index.ToString();
                normalObj.SetActive(true);
                UpdateItem(index);
            }
            else
            {
                // Passed levels drop the reward badge and show the stored score pair as "a:b".
                bgObj.SetActive(false);
                oldObj.SetActive(true);
                labelScore.text = score0 + ":" + score1;
            }
        }
    }

    void UpdateItem(int index)
    {
        int roleResource = CsvUtils.GetLevelVideoRole(index);
        int sceneResource = GameManager.Instance.GetSceneReward(index);
        int ballResource = CsvUtils.GetLevelVideoBall(index);

        // The priority is scene, then role, then ball, and each shows only if its id is nonzero
        // and not yet owned. For example, a level granting an owned scene and an unowned role
        // shows the role.
        if(sceneResource != 0 && !LocalDataManager.IsHaveInventory(E_InventoryType.Scene, sceneResource))
        {
            spriteRole.spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(roleResource);

            bgObj.SetActive(true);
            // The scene id is appended to the sprite name.
            spriteScene.spriteName = "UI_main_level_award_changjing" + sceneResource;
            spriteScene.gameObject.SetActive(true);
            spriteBall.gameObject.SetActive(false);
            spriteRole.gameObject.SetActive(false);
        }
        else if(roleResource != 0 && !LocalDataManager.IsHaveInventory(E_InventoryType.Role, roleResource))
        {
            spriteRole.spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(roleResource);

            bgObj.SetActive(true);
            spriteBall.gameObject.SetActive(false);
            spriteScene.gameObject.SetActive(false);
            spriteRole.gameObject.SetActive(true);
        }
        else if(ballResource != 0 && !LocalDataManager.IsHaveInventory(E_InventoryType.Ball, ballResource))
        {
            bgObj.SetActive(true);
            spriteBall.gameObject.SetActive(true);
            spriteRole.gameObject.SetActive(false);
            spriteScene.gameObject.SetActive(false);
        }
        else
        {
            // When there is nothing to earn, the badge is hidden.
            bgObj.SetActive(false);
        }
    }
}
