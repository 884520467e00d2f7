/*
 * Object pool for one prefab loaded from Resources. Each instance gets a RagdollController
 * carrying the pool id and starts inactive under GameManager.Instance.actorRoot. Objects wait in
 * _Cache until Get moves them to _ItemInScene, and Return moves them back. Reset destroys both
 * lists and drops the prefab.
 */
using System.Collections.Generic;
using UnityEngine;

class ResourceCache
{
    /// <summary>
    /// Also the batch size used to refill an empty pool.
    /// </summary>
    private int m_InitialCacheSize;
    private GameObject m_Prefab;
    private string m_ResourceName;
    private List<GameObject> _Cache = new List<GameObject>();
    private List<GameObject> _ItemInScene = new List<GameObject>();
    private int m_id;

    public ResourceCache(int id, string inName, int inInitialCacheSize)
    {
        m_id = id;
        m_ResourceName = inName;
        m_InitialCacheSize = inInitialCacheSize;
        // A size of zero or less defers loading until the first Get.
        if (m_InitialCacheSize > 0)
            CreateResources(m_InitialCacheSize);
    }

    internal void CreateResources(int inNumberOfItems)
    {
        // The prefab is loaded once and reused for later refills.
        if (m_Prefab == null)
        {
            m_Prefab = Resources.Load(m_ResourceName) as GameObject;
        }
        // If loading fails, nothing is created and Get then returns null.
        if (m_Prefab == null)
        {
            Debug.LogWarning("Can't initialize ResourceCache for resource : " + m_ResourceName);
            return;
        }
        for (int i = inNumberOfItems; i > 0; i--)
        {
            GameObject obj = Object.Instantiate(m_Prefab);
            RagdollController ragdoll = obj.AddComponent<RagdollController>();
            ragdoll.Id = m_id;
            obj.SetActive(false);
            // The suffix is the pool count at creation time, so the fourth object gets "3"; names
            // can repeat after objects are handed out.
            obj.name += _Cache.Count.ToString();
            obj.transform.parent = GameManager.Instance.actorRoot;
            _Cache.Add(obj);
        }
    }

    public GameObject Get()
    {
        if (_Cache.Count == 0)
        {
            // Refills with at least one object, or a full initial batch.
            CreateResources(Mathf.Max(1, m_InitialCacheSize));
        }
        if (_Cache.Count > 0)
        {
            // Takes from the front while Return appends, so objects rotate first-in first-out.
            GameObject go = _Cache[0];
            _Cache.RemoveAt(0);
            _ItemInScene.Add(go);
            return go;
        }
        return null;
    }

    public void Return(GameObject inObject)
    {
        // Objects not handed out by this pool are ignored, so a double return does nothing.
        int pos = _ItemInScene.IndexOf(inObject);
        if (pos >= 0)
        {
            _ItemInScene.RemoveAt(pos);
            _Cache.Add(inObject);
        }
    }

    public void ReturnAll()
    {
        while (_ItemInScene.Count != 0)
        {
            // Takes the last entry, so RemoveAt inside Return shifts nothing.
            GameObject go = _ItemInScene[_ItemInScene.Count - 1];
            Return(go);
        }
    }

    private void Clear()
    {
        _Cache.Clear();
        _ItemInScene.Clear();
        m_Prefab = null;
    }

    public void Reset()
    {
        while (_ItemInScene.Count != 0)
        {
            GameObject go = _ItemInScene[0];
            _ItemInScene.RemoveAt(0);
            Object.Destroy(go);
        }
        while (_Cache.Count != 0)
        {
            GameObject go = _Cache[0];
            _Cache.RemoveAt(0);
            Object.Destroy(go);
        }
        // After Reset, the next Get reloads the prefab.
        Clear();
    }
}
