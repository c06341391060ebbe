/*
 * Serializable data pairing a tip object with an active flag and time.
 */
using System;
using UnityEngine;
using CALVEFEN;

[Serializable]
public class TipGroup
{
    public GameObject TipItem;
    public bool bActive = false;
    public float time = 3.0f;
}
