/// <summary>
/// Names two SDK actions, login and pay, and declares a callback that receives a purchased sku id.
/// </summary>
public enum ADType
{
    SDK_LOGIN,
    SDK_PAY,
}

public delegate void OnPurcasePackageSuccess(string skuId);
