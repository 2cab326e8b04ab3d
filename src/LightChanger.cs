/*
 * Cycles through a list of light objects, keeping only the selected one active and saving its
 * index in PlayerPrefs. The last entry counts as the off setting, so the button shows 1-based
 * numbers for the others and OFF for that one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LightChanger : MonoBehaviour {
    public List<GameObject> lightObjectList = new List<GameObject>();
    public Text lightButtonText;

    private string LIGHT_TYPE_SAVE_KEY = "LIGHT_TYPE";

    void Start () {
        UpdateCurrentLightObject ();
        UpdateLightButtonText ();
    }

    public void progressLightType()
    {
        // Wraps past the last entry; with 4 lights, index 3 goes back to 0.
        int nextLightType = GetLightType () + 1;
        if(nextLightType >= lightObjectList.Count)
        {
            nextLightType = 0;
        }
        SetLightType (nextLightType);

        UpdateCurrentLightObject ();
        UpdateLightButtonText ();

        // Same label rule as UpdateLightButtonText: last index reports OFF, others their 1-based
        // number.
        string lightTypeString = (GetLightType () == lightObjectList.Count - 1) ? "OFF" : (GetLightType () + 1).ToString();
        GoogleAnalytics.Send("/Button/light/" + lightTypeString);
    }

    private void UpdateCurrentLightObject()
    {
        // All are disabled first so only the saved one ends up active.
        foreach (GameObject obj in lightObjectList) {
            obj.SetActive (false);
        }
        lightObjectList [GetLightType()].SetActive (true);
    }

    private void UpdateLightButtonText()
    {
        string lightButtonString = "灯光:";
        string lightTypeString = (GetLightType () == lightObjectList.Count - 1) ? "OFF" : (GetLightType () + 1).ToString();
        lightButtonString += lightTypeString;

        lightButtonText.text = lightButtonString;
    }

    private int GetLightType()
    {
        return PlayerPrefs.GetInt (LIGHT_TYPE_SAVE_KEY, 0);

    }
    private void SetLightType(int lightType)
    {
        PlayerPrefs.SetInt (LIGHT_TYPE_SAVE_KEY, lightType);
        PlayerPrefs.Save ();
    }
}
