/*
 * Ad listener. A success with index 0 reports a finished video to AdManager, any failure reports a
 * video error, and a cancel is ignored.
 */
using UnityEngine;

public class AdCallBck : SDKMgr.AndroidEventListener
{
    public void OnSuccess(string AdIndexStr)
    {

        int i = int.Parse(AdIndexStr);
        switch (i)
        {
            // 视频广告成功
            case 0:
                AdManager.Instance.VideoCloseCallback(true);
                break;
        }
    }

    public void OnCancel()
    {
    }

    public void OnFail()
    {
        AdManager.Instance.VideoErrCallback();
    }
}
