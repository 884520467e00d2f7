/*
 * A shop row shows a coin pack for an index into the Platform price tables and adds its coins to
 * saved money on Billing.
 */
using UnityEngine;

public class PurchaseItem : MonoBehaviour
{
    private int _id;

    public UISprite icon;
    public UILabel labelNum, labelPrice;

    public void Set(int id)
    {
        _id = id;

        // Sprite names are 1-based, so pack 0 shows sprite "1".
        icon.spriteName = (id + 1).ToString();
        icon.MakePixelPerfect();
        labelNum.text = Platform.coinCount[id].ToString();
        labelPrice.text = Platform.priceStr[id];
    }
    public void Billing()
    {
        int cur = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
        // Adds to the saved balance, which starts at 0 when nothing has been saved.
        LocalDataManager.SetLocalData(LocalDataType.Money, cur + Platform.coinCount[_id]);

    }

    void Update()
    {

    }
    public void ShowAd()
    {
        if (Platform.IsVideoAdsReady())
        {
            Platform.ShowVideoAds(AdDone);

        }
    }

    public void AdDone()
    {

    }
}
