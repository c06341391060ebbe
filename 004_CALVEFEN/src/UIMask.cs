/*
 * Moves chosen UI objects onto the UIMask layer and puts them back later. Each object's original
 * layer is stored in a dictionary when the object is first registered. RevertObjectLayer restores
 * one object, and Clear restores every object still alive and then empties the map. The first
 * instance to wake becomes the static Instance and deactivates its own object.
 */
using UnityEngine;
using System.Collections.Generic;


public class UIMask : MonoBehaviour
{
    private static UIMask m_Instance;
    private Dictionary<GameObject, int> m_mapUILayer = new Dictionary<GameObject, int>();

    public static UIMask Instance
    {
        get
        {
            return m_Instance;
        }
    }


    // Use this for initialization
    void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }
        gameObject.SetActive(false);
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    void Disable()
    {
        Clear();
    }

    public void Clear()
    {
        foreach (var keypair in m_mapUILayer)
        {
            // Objects destroyed since registration compare equal to null and are skipped.
            if (keypair.Key != null)
            {
                keypair.Key.SetActive(false);
                CommonFunc.SetObjectLayer(keypair.Key, keypair.Value, true);
                keypair.Key.SetActive(true);
            }
        }
        m_mapUILayer.Clear();
    }


    public void RevertObjectLayer(GameObject objUI)
    {
        if (!m_mapUILayer.ContainsKey(objUI))
        {
            return;
        }
        objUI.SetActive(false);
        CommonFunc.SetObjectLayer(objUI, m_mapUILayer[objUI], true);
        m_mapUILayer.Remove(objUI);
        objUI.SetActive(true);
    }

    /// <summary>
    /// 将需要模糊的物体layer改为UIMask，并且缓存其原本的layer
    /// </summary>
    /// <param name="objUI"></param>
    public void SetObjectLayer(GameObject objUI)
    {
        if (objUI == null)
        {
            return;
        }
        // An object that is already registered is left alone, so its first recorded layer is never
        // replaced by UIMask.
        if (m_mapUILayer.ContainsKey(objUI))
        {
            return;
        }

        m_mapUILayer.Add(objUI, objUI.layer);
        objUI.SetActive(false);
        int _layer = LayerMask.NameToLayer("UIMask");
        CommonFunc.SetObjectLayer(objUI, _layer, true);
        // The object ends up active whatever its state was before the call.
        objUI.SetActive(true);
    }

}
