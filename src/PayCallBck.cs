/*
 * Payment listener that only logs cancellations. Success and failure have no effect.
 */
using UnityEngine;

public class PayCallBck : SDKMgr.AndroidEventListener
{
    public void OnSuccess(string uid)
    {
        uid.Equals("0");
    }

    public void OnCancel()
    {
        Debug.Log("PayCallBck.OnCancel ");
    }

    public void OnFail()
    {
    }
}
