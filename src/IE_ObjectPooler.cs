using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out inactive copies of a prefab, making a new one when all are in use.
/// </summary>
public class IE_ObjectPooler : MonoBehaviour
{

    // Prefab the pool is made of
    public GameObject go_PooledObject;

    // Every copy made so far
    public List<GameObject> l_PooledObjects = new List<GameObject>();

    #region PVO Methods

    public GameObject GetPooledObject()
    {
        foreach (GameObject _go in l_PooledObjects)
        {
            if (!_go.activeInHierarchy)
            {
                return _go;
            }
        }

        GameObject _newGO = Instantiate(go_PooledObject);
        _newGO.SetActive(false);
        l_PooledObjects.Add(_newGO);
        return _newGO;
    }

    #endregion

}
