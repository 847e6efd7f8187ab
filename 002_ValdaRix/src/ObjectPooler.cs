/*
 * Keeps reusable GameObjects, grouped in lists keyed by prefab name with "(Clone)" removed.
 * Prefabs are cached by name, either passed in or loaded from Resources, synchronously or through
 * a coroutine. Callers get an inactive pooled object back or a new instance, and return objects
 * with PoolObject, which deactivates them and parents them under a per-name container child of
 * this object. Both dictionaries are created in InitAfterRegisteringAsSingleInstance, so every
 * other method needs that to have run first.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CodeBase.Utils.Extensions;
using UnityEngine;

public class ObjectPooler : ValdaRix.Singletons.CodeGeneratedSingleton
{
    /// <summary>
    /// Prefab cache keyed by stripped name; a failed load stores null under the name.
    /// </summary>
    Dictionary<string, GameObject> prefabsByName;
    /// <summary>
    /// Every object handed out or returned, active or not, grouped by name; an inactive entry is
    /// free for reuse.
    /// </summary>
    Dictionary<string, List<GameObject>> pooledObjectsDic;

    #region Instance
    public static ObjectPooler Instance
    {
        get
        {
#pragma warning disable 618
            return ValdaRix.Singletons.UnitySingleton.GetSynchronousCodeGeneratedInstance<ObjectPooler>();
#pragma warning restore 618
        }
    }
    #endregion

    protected Transform thisTransform;

    public Transform ThisTransform
    {
        get
        {
            // Looks up the Transform once and reuses the cached reference on later calls.
            return this.thisTransform ?? (this.thisTransform = this.GetComponent<Transform>());
        }
    }

    protected override void InitAfterRegisteringAsSingleInstance()
    {
        base.InitAfterRegisteringAsSingleInstance();
        this.prefabsByName = new Dictionary<string, GameObject>();
        this.pooledObjectsDic = new Dictionary<string, List<GameObject>>();
    }

    private void ValidatePrefabByName(string prefabName, GameObject prefab = null)
    {
        prefabName = this.StripClone(prefabName);
        // Only the first request for a name is resolved; later calls keep whatever was stored,
        // including null.
        if (!this.prefabsByName.ContainsKey(prefabName))
        {
            if (!prefab)
            {
                prefab = Resources.Load<GameObject>(prefabName);
                if (!prefab)
                {
                    Debug.LogError("Faild to load prefab for pooled object: " + prefabName);
                }   
            }

            this.prefabsByName.Add(prefabName, prefab);
        }
    }

    private IEnumerator ValidatePrefabByNameAsync(string prefabName, System.Action onDone, GameObject prefab = null)
    {
        prefabName = this.StripClone(prefabName);
        if (!this.prefabsByName.ContainsKey(prefabName))
        {
            if (!prefab)
            {
                ResourceRequest load = Resources.LoadAsync<GameObject>(prefabName);
                while (!load.isDone)
                {
                    yield return 0;
                }
                prefab = load.asset as GameObject;
                if (!prefab)
                {
                    Debug.LogError("Faild to load prefab for pooled object: " + prefabName);
                }
            }

            // Checked again because another coroutine for the same name may have added it while
            // this one was waiting on the load.
            if (!this.prefabsByName.ContainsKey(prefabName))
            {
                this.prefabsByName.Add(prefabName, prefab);
            }
        }
        // Runs on every path, including when the prefab was already cached and nothing was loaded.
        onDone();
    }

    /// <summary>
    /// Gets the list of pooled objects matching the object name.
    /// </summary>
    /// <param name="objectName">Object name.</param>
    private List<GameObject> GetPooledObjects(string objectName)
    {
        if (!this.pooledObjectsDic.ContainsKey(objectName))
        {
            this.pooledObjectsDic.Add(objectName, new List<GameObject>());
        }

        return this.pooledObjectsDic[objectName];
    }

    private string StripClone(string objectName)
    {
        return objectName.Replace("(Clone)", string.Empty);
    }

    public void PoolObject(GameObject gobject, string containerName = null)
    {
        this.PoolObject(gobject.name, gobject, containerName);
    }
    /// <summary>
    /// Pools the object.
    /// </summary>
    /// <param name="objectName">Object name.</param>
    /// <param name="containerName">Container name.</param>
    public void PoolObject(string objectName, GameObject gobject, string containerName = null)
    {
        objectName = this.StripClone(objectName);
        // Only active objects are moved and deactivated; an already inactive object is just
        // recorded in the list.
        if (gobject && gobject.activeSelf)
        {
            if (string.IsNullOrEmpty(containerName))
            {
                containerName = objectName;
            }
            // With objectName "Bullet" and no container name, objects go under a child named
            // "Bullet_Container", created on first use.
            containerName += "_Container";
            Transform container = this.ThisTransform.FindChild(containerName);
            if (!container)
            {
                container = this.ThisTransform.CreateChild(containerName).transform;
            }
            gobject.transform.SetParent(container, false);
            gobject.SetActive(false);
        }

        List<GameObject> pooledObjects = this.GetPooledObjects(objectName);
        // Prevents duplicate entries when the same object is returned more than once.
        if (!pooledObjects.Contains(gobject))
        {
            pooledObjects.Add(gobject);
        }
    }

    public GameObject InstantiateOrGetPooledObject(string prefabName, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion))
    {
        this.ValidatePrefabByName(prefabName);
        // If the load failed, a null prefab is passed on, and that overload logs and returns null.
        return InstantiateOrGetPooledObject(this.prefabsByName[prefabName], position, rotation);
    }

    /// <summary>
    /// Instantiates or gets the pooled object.
    /// </summary>
    /// <returns>The pooled object.</returns>
    /// <param name="prefab">Prefab.</param>
    /// <param name="position">Position.</param>
    /// <param name="rotation">Rotation.</param>
    public GameObject InstantiateOrGetPooledObject(
#pragma warning disable 112
        GameObject prefab, 
#pragma warning restore 112
        Vector3 position = new Vector3(),
        Quaternion rotation = new Quaternion()
        )
    {
        if (!prefab)
        {
            Debug.LogError("Couldn't find prefab for pooled object");
            return null;
        }

        ValidatePrefabByName(prefab.name, prefab);

        List<GameObject> pooled = this.GetPooledObjects(prefab.name);
        // Destroyed entries are skipped; the first inactive object found is reused.
        GameObject poolableObject = pooled.FirstOrDefault(poo =>  poo && !poo.activeSelf);
        if (!poolableObject)
        {
            // A new instance is added to the pool list right away, so it is tracked before it is
            // ever returned.
            poolableObject = Instantiate(prefab, position, rotation) as GameObject;
            if (!poolableObject)
            {
                Debug.LogError("Failed to instantiate prefab for pooled object: " + prefab);
                return null;
            }
            pooled.Add(poolableObject);
        }
        else
        {
            // Detaching from the container keeps the world pose, which is then overwritten with
            // the requested position and rotation.
            poolableObject.transform.SetParent(null, true);
            poolableObject.transform.position = position;
            poolableObject.transform.rotation = rotation;
        }
        // Unity names instances "Bullet(Clone)"; renaming to "Bullet" lets PoolObject(gobject)
        // find the same list later.
        poolableObject.name = this.StripClone(prefab.name);
        poolableObject.SetActive(true);

        return poolableObject;
    }
    public void InstantiateOrGetPooledObjectAsync(string prefabName, System.Action<GameObject> onGotObject, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion))
    {
        // The callback runs when the coroutine finishes, which is right away if the prefab is
        // already cached, and gets null if the prefab could not be loaded.
        StartCoroutine(this.ValidatePrefabByNameAsync(prefabName, () =>
        {
            GameObject poolableObject = this.InstantiateOrGetPooledObject(this.prefabsByName[prefabName], position, rotation);
            if (onGotObject != null)
            {
                onGotObject(poolableObject);
            }
        }, null ));
       
    }

    public bool IsObjectPooled(GameObject gobject)
    {
        // if game object is null, we consider it as pooled
        return !gobject || this.GetPooledObjects(this.StripClone(gobject.name)).Count > 0;
    }
}
