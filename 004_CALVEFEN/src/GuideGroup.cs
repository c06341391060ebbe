/*
 * Serializable group of three GameObject references and a bHardInput flag.
 */
using UnityEngine;
using System;

[Serializable]
public class GuideGroup
{
    public GameObject pnlLayerModify = null;
    public GameObject item = null;
    public GameObject TipItem = null;
    public bool bHardInput = false;
}
