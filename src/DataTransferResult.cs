/*
 * Shapes that JsonMapper fills from the data-transfer server's JSON replies.
 */
using UnityEngine;

[System.Serializable]
public class DataTransferAddResult
{
    public string title;
    public string text;
    public string code;
}

[System.Serializable]
public class DataTransferGetResult
{
    public string date_text;
    public string name;
}
