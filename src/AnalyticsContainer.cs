/*
 * Keeps a list of UmengAnalytics entries as an asset, both through LitJson and from the context
 * menu. LoadFormJeson fills the list from the assigned JSON TextAsset. SaveToJeson writes it to
 * PropAnalytics.json under Resources/Config in the data path.
 */
using FrameWork;
using LitJson;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[CreateAssetMenu(menuName = "MySubMenue/Create AnalyticsContainer ")]
public class AnalyticsContainer : ScriptableObject
{
    public TextAsset text;

    public List<AnalyticsManager.UmengAnalytics> infos;


    public const string dataDir = "{0}/Resources/Config/";

    public string jsonPath => string.Format("{0}/Resources/Config/{1}.json", Application.dataPath, "PropAnalytics");

    [ContextMenu("LoadFormJeson")]
    public void LoadFormJeson()
    {
        // With no TextAsset assigned, infos is left unchanged.
        if (text != null)
        {
            // 将Json文件内容以文本形式读取进来
            string jsonStr = text.text;

            // 将Json转化成 上面声明的List
            infos = JsonMapper.ToObject<List<AnalyticsManager.UmengAnalytics>> (jsonStr);
        }
    }

    [ContextMenu("SaveToJeson")]
    public void SaveToJeson()
    {
        var data =  JsonMapper.ToJson(infos);

        using (var file = new StreamWriter(jsonPath))
        {
            file.Write(data);
        }
    }
   

}
