/*
 * Pickup trigger. When the local player's actor enters it, the key is flagged as collected in
 * GameManager and in local data. The stored card count goes up by one, capped at 3, the pickup is
 * shown in the game menu, and the object hides itself.
 */
using UnityEngine;
using _Scripts.UI;
using _Scripts.UI._UIBase;

public class Key : MonoBehaviour
{
    void OnTriggerEnter(Collider _Other)
    {
        var actor = _Other.gameObject.GetComponent<Actor>();
        if (actor && actor.actorType == E_ActorType.MyPlayer)
        {
            GameManager.Instance.isGetKey = true;
            LocalDataManager.SetLocalData(LocalDataType.GetKey, true);

            var cardNum = LocalDataManager.GetLocalData(LocalDataType.CardNum, 0);
            cardNum++;
            if (cardNum > 3)
            {
                cardNum = 3;
            }
            LocalDataManager.SetLocalData(LocalDataType.CardNum, cardNum);

            (ShellManager.Instance.activeMenu as GameMenu).ShowKey(transform.position, cardNum);
            gameObject.SetActive(false);
        }
    }
}
