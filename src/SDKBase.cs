/*
 * Default backend whose methods do nothing, except Pay and ShowAd. These two report success at
 * once through SDKMgr's own payCallBck and adCallBck, not through the listener SDKMgr stored, so
 * SDKMgr must have awoken first.
 */
using UnityEngine;

public class SDKBase
{
    public virtual void Init(int flag)
    {

    }
    public virtual void Login()
    {

    }

    public virtual void LogOut()
    {

    }

    /// <summary>
    /// 充值
    /// </summary>
    /// <param name="orderId">订单id</param>
    public virtual void Pay(string orderId)
    {
        SDKMgr.Instance.payCallBck.OnSuccess(orderId);
    }

    /// <summary>
    /// 发送打点事件
    /// </summary>
    /// <param name="eventString"></param>
    public virtual void SendEvent(string eventString)
    {
         
    }

    /// <summary>
    /// 游戏中心
    /// </summary>
    public virtual void GameCenter()
    {

    }

    public virtual void ShowAd(int type, int index)
    {
        SDKMgr.Instance.adCallBck.OnSuccess(index.ToString());

    }

}
