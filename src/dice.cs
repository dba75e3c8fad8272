/*
 * Holds an open-state flag, an angle and a maximum scale, with an empty Update.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.UI;

public class dice : MonoBehaviour
{
    public bool isOpenState=false;
    float angle;
    public float maxScale= 1;
    void Update()
    {
    }
    
}
