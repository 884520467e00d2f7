/*
 * Login listener that only logs each outcome, including the uid on success.
 */
using UnityEngine;

public class LoginCallBck : SDKMgr.AndroidEventListener
{
    public void OnSuccess(string uid)
    {
        Debug.Log("LoginCallBck.OnSuccess -> uid =" + uid);
    }

    public void OnCancel()
    {
        Debug.Log("LoginCallBck.OnCancel ");
    }

    public void OnFail()
    {
        Debug.Log("LoginCallBck.OnFail ");
    }
}
