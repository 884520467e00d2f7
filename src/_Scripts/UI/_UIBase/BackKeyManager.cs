/*
 * Keeps a lazily created, single list of open popups ordered by ascending depth, with the last
 * entry treated as the top. Depth is the distance from a UI reference camera when one is set.
 * Otherwise it is the list count plus one, so popups simply stack in arrival order. CheckBackKey
 * turns an Escape release into either ShellManager.BackPressed, when the list is empty, or a close
 * request to the top popup's UIDialog.
 */
using System.Collections.Generic;
using UnityEngine;

namespace _Scripts.UI._UIBase{
    public class BackKeyManager
    {
        /// <summary>
        /// Holds one popup: its object, the full type name of its UIDialog (empty if it has none),
        /// and its sort depth.
        /// </summary>
        public class PopupStruct
        {
            public float _depth;
            public GameObject _obj;
            public string _type;

            public PopupStruct(GameObject go, string pType, float depth)
            {
                _obj = go;
                _type = pType;
                _depth = depth;
            }
        }

        static BackKeyManager _instance;
        List<PopupStruct> _stack;
        GameObject UIRefCam;
        static bool hasInit;

        /// <summary>
        /// The first access runs Init, so the instance exists before any other member uses
        /// _instance.
        /// </summary>
        public static BackKeyManager Instance
        {
            get
            {
                if (!hasInit)
                {
                    Init();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Adding an object already in the list does nothing, so each GameObject appears at most
        /// once.
        /// </summary>
        public void AddToStack(GameObject obj)
        {
            if (_instance.Find(obj))
            {
                return;
            }

            _instance.AddToStackImpl(obj);
        }

        /// <summary>
        /// Keeps the list sorted: an empty list or a depth at least the last one's is appended, so
        /// equal depths keep arrival order; only smaller depths go through InsertImpl.
        /// </summary>
        void AddToStackImpl(PopupStruct ps)
        {
            if (_instance._stack.Count == 0)
            {
                _instance._stack.Add(ps);
                return;
            }

            if (_instance._stack[_instance._stack.Count - 1]._depth <= ps._depth)
            {
                _instance._stack.Add(ps);
                return;
            }

            _instance.InsertImpl(ps._depth, ps);
        }

        /// <summary>
        /// The entry is created with depth -1 and gets its real depth before insertion. Example:
        /// without a reference camera and two entries present, the new popup gets depth 3 and is
        /// appended.
        /// </summary>
        void AddToStackImpl(GameObject obj)
        {
            string type = string.Empty;
            if (obj.GetComponent<UIDialog>() != null)
            {
                type = obj.GetComponent<UIDialog>().GetType().ToString();
            }

            float depth = _instance.CalcDistBetween(obj);
            PopupStruct item = new PopupStruct(obj, type, -1);
            if (depth == -1)
            {
                depth = _instance._stack.Count + 1;
            }

            item._depth = depth;
            _instance.AddToStackImpl(item);
        }

        /// <summary>
        /// Returns -1 when no reference camera is set, which AddToStackImpl treats as "use arrival
        /// order".
        /// </summary>
        float CalcDistBetween(GameObject popup)
        {
            if (_instance.UIRefCam == null)
            {
                return -1;
            }

            return Mathf.Abs(Vector3.Distance(popup.transform.position, _instance.UIRefCam.transform.position));
        }

        public bool isHasDialog()
        {
            return this._stack.Count > 0;
        }

        /// <summary>
        /// Input.GetKeyUp is true only in the frame the key is released, so this has to be called
        /// every frame to catch it.
        /// </summary>
        public void CheckBackKey()
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                if (!isHasDialog())
                {
                    ShellManager.Instance.BackPressed();
                }
                else
                {
                    _instance.ProcessPopups();
                }
            }
        }

        /// <summary>
        /// Searches from the middle for the slot between a smaller and a not-smaller neighbour,
        /// stepping up by half the remaining span or down by half the index. Example: depths
        /// [1,2,4,5] with new depth 3: loc starts at 2, and 4 is not less than 3. The entry at 1
        /// has depth 2, which is at most 3, so the popup is inserted at 2, giving [1,2,3,4,5].
        /// </summary>
        void InsertImpl(float depth, PopupStruct ps)
        {
            
            int loc = this._stack.Count / 2;
            Debug.Log("BKM --> stack count --> " + _stack.Count);

            for (int i = 0; i < this._stack.Count; i++)
            {
                Debug.Log("BKM --> index --> " + i + " --> depth is --> " + _stack[i]._depth);
            }
            for (; ; )
            {
                Debug.Log("BKM --> loc is --> " + loc);
                if (this._stack[loc]._depth < depth)
                {
                    if (loc + 1 >= this._stack.Count)
                    {
                        this._stack.Add(ps);
                        return;
                    }
                    if (this._stack[loc + 1]._depth >= depth)
                    {
                        this._stack.Insert(loc + 1, ps);
                        return;
                    }
                    loc += (this._stack.Count - loc) / 2;
                    if (loc > this._stack.Count)
                    {
                        loc = this._stack.Count - 1;
                    }
                }
                else
                {
                    // An equal depth ends the loop, and the popup is inserted before the entry of
                    // equal depth.
                    if (this._stack[loc]._depth <= depth)
                    {
                        break;
                    }
                    if (loc - 1 < 0)
                    {
                        this._stack.Insert(0, ps);
                        return;
                    }
                    if (this._stack[loc - 1]._depth <= depth)
                    {
                        this._stack.Insert(loc, ps);
                        return;
                    }
                    loc -= ((loc == 1) ? 1 : (loc / 2));
                    Debug.Log("BKM --> new loc is --> " + loc);
                    if (loc < 0)
                    {
                        loc = 0;
                    }
                }
            }
            this._stack.Insert(loc, ps);
        }

        /// <summary>
        /// Removes only the first match. The break matters because changing the list during foreach
        /// would make the next enumeration step throw.
        /// </summary>
        void RemoveImpl(float depth)
        {
            foreach (PopupStruct item in _instance._stack)
            {
                if (item._depth == depth)
                {
                    _instance._stack.Remove(item);
                    break;
                }
            }
        }

        void RemoveImpl(string strType)
        {
            foreach (PopupStruct item in _instance._stack)
            {
                if (item._type == strType)
                {
                    _instance._stack.Remove(item);
                    break;
                }
            }
        }

        bool Find(GameObject objFind)
        {
            foreach (PopupStruct item in _instance._stack)
            {
                if (item._obj == objFind)
                {
                    return true;
                }
            }
            return false;
        }

        void RemoveImpl(GameObject objFind)
        {
            foreach (PopupStruct item in _instance._stack)
            {
                if (!(item._obj == objFind))
                {
                    continue;
                }
                _instance._stack.Remove(item);
                break;
            }
        }

        /// <summary>
        /// Creates the instance and its empty list only once; later calls just keep hasInit set.
        /// </summary>
        public static void Init()
        {
            hasInit = true;  
            if (_instance == null)
            {
                _instance = new BackKeyManager();
                _instance._stack = new List<PopupStruct>();
                _instance.UIRefCam = null;
            }
        }

        /// <summary>
        /// Returns the top entry, or null when empty, without removing it from the list.
        /// </summary>
        public PopupStruct PopFromStack()
        {
            return _instance.PopFromStackImpl();
        }

        public void PopAllFromStack()
        {
            if (_instance._stack.Count == 0)
            {
                return;
            }
            _instance._stack.Clear();
        }

        PopupStruct PopFromStackImpl()
        {
            if (_instance._stack.Count == 0)
            {
                return null;
            }
            return _instance._stack[_instance._stack.Count - 1];
        }

        /// <summary>
        /// Asks the top popup's UIDialog to close unless that dialog has noBack set. The entry
        /// itself stays in the list here.
        /// </summary>
        public void ProcessPopups()
        {
            PopupStruct ps = _instance.PopFromStack();
            if (ps == null)
            {
                return;
            }
            if (ps._obj.GetComponent<UIDialog>()!= null)
            {
                if(!ps._obj.GetComponent<UIDialog>().noBack)
                    ps._obj.GetComponent<UIDialog>().CloseAction();
            }
            else
            {
                Debug.Log(ps._obj.name+ " dont have UIdialog!");
            }
        }

        public void RemoveFromStack(GameObject obj)
        {
            _instance.RemoveImpl(obj);
        }

        /// <summary>
        /// Only popups added after this call get camera-distance depths; existing entries keep
        /// theirs.
        /// </summary>
        public void SetUIReferenceCamera(GameObject cam)
        {
            _instance.UIRefCam = cam;
        }
    }
}
