/*
 * A serializable two-member enum with FALSE as 0 and TRUE as 1.
 */
using UnityEngine;

[System.Serializable]
public enum BOOLEAN{
    FALSE   = 0,
    TRUE    = 1
}
