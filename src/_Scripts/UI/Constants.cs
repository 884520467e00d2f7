/*
 * Declares UI enums for queries, headers and menus, and CoinNode, a base and delta pair; a
 * trailing Max in the header and menu enums equals the number of members before it.
 */
using UnityEngine;

namespace _Scripts.UI
{
    public enum E_QuertyType
    {
        Rate,
        Exit,
        QuitGame,
    }
}

namespace _Scripts.UI._UIBase
{
    public enum E_HeaderType
    {
        None,
        ShopHeader,
        Max,
    }
    
    public enum E_MenuType
    {
        TopMenu,
        StartMenu,
        GameMenu,
        ShopBallMenu,
        ShopSceneMenu,
        ShopRoleMenu,
        StartNewMenu,
        Max
    }
    
    struct CoinNode
    {
        public int coinBase;
        public int coinDelta;
    }
}
