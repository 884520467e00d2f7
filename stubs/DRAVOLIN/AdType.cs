// Stand-in for DRAVOLIN.Common.AdType (the publisher's shared ad constants), used by AdManager.
// The values are those of SDKMgr.SHOWADINDEX: INTERSTITIAL = 1, VIDEO = 2.
namespace DRAVOLIN.Common
{
    public static class AdType
    {
        public const int AD_TYPE_INTERACTIONAL = 1;
        public const int AD_TYPE_VIDEO = 2;
    }
}
