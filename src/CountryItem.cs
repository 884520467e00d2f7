/*
 * Shows the flag sprite for a country id and passes that id to the enclosing country dialog on
 * selection.
 */
using UnityEngine;

public class CountryItem : MonoBehaviour {

    private int _id;

    public void Set(int id)
    {
        _id = id;
        GetComponent<UISprite>().spriteName = "UI_main_country_" + id;
    }

    public void SelectAction()
    {
        GetComponentInParent<_Scripts.UI.DialogCountry>().Select(_id);
    }
}
