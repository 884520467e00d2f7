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

            var num = LocalDataManager.GetLocalData(LocalDataType.CardNum, 0);
            num++;
            if (num > 3)
            {
                num = 3;
            }
            LocalDataManager.SetLocalData(LocalDataType.CardNum, num);

            (ShellManager.Instance.activeMenu as GameMenu).ShowKey(transform.position, num);
            gameObject.SetActive(false);
        }
    }
}
