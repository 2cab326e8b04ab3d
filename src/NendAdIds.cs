/*
 * Serializable nend API key and spot id pair, set per platform in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class NendAdIds {
    public string API_KEY;
    public string SPOT_ID;
}
