/*
 * The start: does Unity's part for the game. Scene 0 holds SDKMgr and EnterGame, whose button calls
 * MyEnterGame; SceneManager.LoadScene(1) then builds scene 1 from placeholder objects that carry the
 * game's own classes, wires them as the scene does and wakes them in script execution order. Main runs
 * the frame loop for the seconds given on the command line (5 by default) and saves PlayerPrefs on
 * exit, as the player does on quit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using _Scripts.CsvDataUtil;
using _Scripts.UI;
using _Scripts.UI._UIBase;
using UnityEngine;

public static class GameHost
{
    // Scene 1's objects, a root each, in the order their Awake and Start run: GameManager wakes before
    // GameCamera and starts before ShellManager, whose menus read the tables GameManager loads.
    static readonly Type[][] scene1 =
    {
        new[] { typeof(GameManager), typeof(FxManager), typeof(ModeStateManager), typeof(StatusManager), typeof(FakeRankManager), typeof(RagdollManager) },
        new[] { typeof(AudioManager) }, new[] { typeof(UnlockManager) }, new[] { typeof(BgManager) },
        new[] { typeof(GameCamera), typeof(CameraBehaviour) },
        new[] { typeof(PointManager) }, new[] { typeof(AnimationPos) }, new[] { typeof(ShotAnimationPos) },
        new[] { typeof(FakeManager) }, new[] { typeof(TutorMananger) }, new[] { typeof(AdManager) },
        new[] { typeof(ShellManager) },
    };

    /// <summary>Builds scene 0 and presses its button, which loads scene 1 on the next frame.</summary>
    public static void BuildScenes()
    {
        StandIn.SceneLoading -= BuildScene;
        StandIn.SceneLoading += BuildScene;
        StandIn.PlaceholderFilled -= ShapePrefab;
        StandIn.PlaceholderFilled += ShapePrefab;
        NewRoot(typeof(SDKMgr)).SetActive(true);
        GameObject enter = NewRoot(typeof(EnterGame));
        enter.SetActive(true);
        enter.GetComponent<EnterGame>().MyEnterGame();
    }

    static GameObject NewRoot(params Type[] types)
    {
        GameObject prefab = (GameObject)Resources.Load(types[0].Name);
        prefab.SetActive(false);
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
        go.name = types[0].Name;
        for (int i = 1; i < types.Length; i++)
        {
            go.AddComponent(types[i]);
        }
        return go;
    }

    // Shapes a placeholder prefab as the real one is shaped where a job depends on it.
    static void ShapePrefab(Component c)
    {
        // The shop menus show the shop header on their own tab; the court shop has a preview per court.
        if (c is ShopRoleMenu || c is ShopBallMenu || c is ShopSceneMenu)
        {
            ((ShellMenu)c).headerType = E_HeaderType.ShopHeader;
            ((ShellMenu)c).headerIndex = c is ShopRoleMenu ? 0 : c is ShopBallMenu ? 1 : 2;
        }
        if (c is ShopSceneMenu)
        {
            List<GameObject> courts = ((ShopSceneMenu)c).sceneList;
            int count = CsvUtils.GetInventoryKey(E_InventoryType.Scene).Count;
            courts.RemoveRange(count, courts.Count - count);
        }
        // A road label's score sits on its own backdrop, which the label shows and hides.
        if (c is NewRoadItem) ((NewRoadItem)c).labelScore.transform.SetParent(c.transform.Find("scoreBg"), false);
        // The chest dialog's 9th-card money label sits in its own group, which the dialog shows or hides;
        // the league ranking's tiers are 950 high.
        if (c is DialogRankLeagueNewNew) ((DialogRankLeagueNewNew)c).wrapContent.itemSize = 950;
        if (c is DialogOpenCard) ((DialogOpenCard)c).labelCardMoney.transform.SetParent(c.transform.Find("cardMoney"), false);
        // An actor has a body-sized collider and the bones that the ball rides on and the dunk camera follows.
        if (c is Actor)
        {
            c.GetComponent<SphereCollider>().radius = 8f;
            new GameObject("Basketball").transform.SetParent(c.transform, false);
            new GameObject("Bip001 Head").transform.SetParent(c.transform, false);
        }
        // A menu or header keeps its content under the Main panel that its controller shows and hides.
        ControlStateController main = c is ShellMenu ? ((ShellMenu)c).mainController : c is ShellHeader ? ((ShellHeader)c).mainController : null;
        if (main == null) return;
        for (int i = c.transform.childCount - 1; i >= 0; i--)
        {
            Transform child = c.transform.GetChild(i);
            if (child != main.transform) child.SetParent(main.transform, false);
        }
    }

    static AnimationCurve[] Curves(int count)
    {
        AnimationCurve[] curves = new AnimationCurve[count];
        for (int i = 0; i < count; i++)
        {
            curves[i] = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        }
        return curves;
    }

    static void BuildScene(int index)
    {
        GameObject[] roots = new GameObject[scene1.Length];
        for (int i = 0; i < roots.Length; i++)
        {
            roots[i] = NewRoot(scene1[i]);
        }
        // A reference to a scene object points at its root, not at a blank placeholder of that class.
        foreach (GameObject root in roots)
        {
            foreach (MonoBehaviour owner in root.GetComponentsInChildren<MonoBehaviour>(true))
            {
                for (Type t = owner.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        Component blank = field.GetValue(owner) as Component;
                        if (blank == null || Array.IndexOf(roots, blank.gameObject) >= 0) continue;
                        for (int k = 0; k < roots.Length; k++)
                        {
                            if (Array.IndexOf(scene1[k], field.FieldType) >= 0)
                            {
                                field.SetValue(owner, roots[k].GetComponent(field.FieldType));
                                UnityEngine.Object.DestroyImmediate(blank.gameObject);
                                break;
                            }
                        }
                    }
                }
            }
        }
        roots[4].AddComponent<Camera>();
        // Data the scene holds.
        roots[0].GetComponent<FakeRankManager>().asset = Resources.Load<TextAsset>("scene/FakeRankNames");
        roots[1].GetComponent<AudioManager>().soundIds = (SoundIds[])Enum.GetValues(typeof(SoundIds));
        BgManager bg = roots[3].GetComponent<BgManager>();
        Array.Resize(ref bg.bg, bg.basket.Length / 2);
        ShellManager shell = roots[roots.Length - 1].GetComponent<ShellManager>();
        // The key prefab carries its trigger script.
        ((GameObject)Resources.Load("Misc/keyObj")).AddComponent<Key>();
        // Court spots: the players' five on their own half facing the opponents' five, and the key spots.
        PointManager points = roots[5].GetComponent<PointManager>();
        float[] spotX = { 0f, -60f, 60f, -120f, 120f };
        for (int i = 0; i < 10; i++)
        {
            points.point1.transform.Find("Point" + i).position = new Vector3(spotX[i % 5], 0f, i < 5 ? -100f : 100f);
        }
        for (int i = 0; i < 16; i++)
        {
            points.keyRoot.transform.Find("Point" + i).position = new Vector3((i % 4 - 1.5f) * 80f, 0f, (i / 4 - 1.5f) * 200f);
        }
        // Move curves: one per shot distance band, per dunk id (in four groups) and per shot animation.
        shell.shotItem.curve = Curves(3);
        AnimationPos dunkPos = roots[6].GetComponent<AnimationPos>();
        dunkPos.threeArry = Curves(6);
        dunkPos.fiveArry = Curves(10);
        dunkPos.threeGirlArry = Curves(2);
        dunkPos.fiveGirlArry = Curves(6);
        ShotAnimationPos shotPos = roots[7].GetComponent<ShotAnimationPos>();
        shotPos.ArryX = Curves(12);
        shotPos.ArryZ = Curves(12);
        // The panels that the code shows itself start hidden.
        foreach (Component panel in new Component[] { shell.tran, shell.shotItem, shell.unlock, shell.leagueMode })
        {
            panel.gameObject.SetActive(false);
        }
        foreach (GameObject root in roots)
        {
            root.SetActive(true);
        }
    }

    static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 5f;
        BuildScenes();
        StandIn.RunSeconds(seconds);
        PlayerPrefs.Save();
        return 0;
    }
}
