/*
 * Serializable i-mobile spot id, editable per platform in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class IMobileAdIds {
    public string spotId;
}
