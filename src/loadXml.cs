/*
 * Awake deserializes e.xml from StreamingAssets into talk.instance, and showBox reads that in its
 * Start. On a failed load only an error is logged.
 */
using System.IO;
using System;
using UnityEngine;
using System.Xml.Serialization;

public class loadXml : MonoBehaviour {
    private void Awake()
    {
        try
        {
            // A missing file makes the FileStream constructor throw, and the catch below handles
            // it.
            string path = Application.streamingAssetsPath;
            //给路径赋值
            string filename = "e.xml";
            //给文件名赋值
            XmlSerializer serializer = new XmlSerializer(typeof(talk));
            //创建一个XmlSerializer在构造函数中为第一个参数传递了typeof(talk)
            //以便该serializer知道处理类型
            using (FileStream fileStream = new FileStream(Path.Combine(path, filename), FileMode.Open))
            {
                //创建一个文件流对象用来读取XML，路径和文件名作为参数
                talk.instance = (talk)serializer.Deserialize(fileStream);
            }
            //using 结束时关闭文件流
        }
        catch (Exception e)
        {
            // A failed load is logged, and talk.instance stays null.
            Debug.LogError(e.Message);
            //控制台打出错误信息
        }
    }
}
