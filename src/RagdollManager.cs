/*
 * Keeps one object pool per role id for ragdoll prefabs, loaded from "ActorRogdoll/" plus the
 * role's resource name. Init must run first; Get and Return then hand pooled objects out and take
 * them back by id.
 */
using System.Collections.Generic;
using UnityEngine;
using _Scripts.CsvDataUtil;

public class RagdollManager : MonoBehaviour
{
    private Dictionary<int, ResourceCache> ragdollCache = new Dictionary<int, ResourceCache>();

    public void Init(int id0, int id1)
    {
        // Reset destroys every pooled and handed-out object of the previous ids before the
        // dictionary is emptied.
        if (ragdollCache.Count > 0)
        {
            foreach (int key in ragdollCache.Keys)
            {
                ragdollCache[key].Reset();
            }
            ragdollCache.Clear();
        }
        ragdollCache.Add(id0, new ResourceCache(id0, "ActorRogdoll/" + CsvUtils.GetRole(id0).resource, 3));
        // Equal ids share one cache, since adding the same key twice would throw.
        if (id1 != id0)
        {
            ragdollCache.Add(id1, new ResourceCache(id1, "ActorRogdoll/" + CsvUtils.GetRole(id1).resource, 3));
        }
    }

    public GameObject Get(int id)
    {
        // The id must be one passed to the last Init, or the indexer throws.
        GameObject pObj = ragdollCache[id].Get();
        pObj.GetComponent<RagdollController>().Show();
        return pObj;
    }

    public void Return(int id,GameObject obj)
    {
        ragdollCache[id].Return(obj);
    }
}
