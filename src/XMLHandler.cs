/*
 * Converts a table of strings to XML text and reads such XML back into nested dictionaries, using
 * the member names of an enum T as column and element names. method_GetXMLFormDocument writes one
 * SingleLine element per data row under root, holding the key cell and one element per enum
 * member. method_GetXMLDictionary parses the text, and method_ProcessXMLData maps each row's key
 * to a dictionary of enum name to element text. Both directions share the default key and node
 * names, so the writer's output reads back with the defaults.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// XML處理
/// </summary>
public class XMLHandler
{
    private static string Symbol = "\"";

    private static string RootName = "root";
    private static string DefaultKeyName = "KeyName";
    private static string DefaultNodeName = "SingleLine";

    #region 製作XML(資料表內容 , KeyName , 類型(Enum))
    /// <summary>
    /// 製作XML(資料表內容 , KeyName , 類型(Enum))
    /// <para>若要使用此方法作為讀表依據，則表格建立時的欄位格式須依照以下規則</para>
    /// <para>2行開始(這2行視作表格欄位說明) , 第1個欄位必須是KeyName(ex.ID)</para>
    /// <para>第3個欄位開始按T的內容順序排列(type = (enumType)[1 ~ n])</para>
    /// </summary>
    /// <param name="FormInfoText">EX.文件.xlsx的sheet1</param>
    public static string method_GetXMLFormDocument<T>(string[,] FormInfoText) 
        where T : struct
    {
        return method_GetXMLFormDocument<T>(FormInfoText, DefaultKeyName);
    }
    /// <summary>
    /// 製作XML(資料表內容 , KeyName , 類型(Enum))
    /// <para>若要使用此方法作為讀表依據，則表格建立時的欄位格式須依照以下規則</para>
    /// <para>2行開始(這2行視作表格欄位說明) , 第1個欄位必須是KeyName(ex.ID)</para>
    /// <para>第3個欄位開始按T的內容順序排列(type = (enumType)[1 ~ n])</para>
    /// </summary>
    /// <param name="FormInfoText">EX.文件.xlsx的sheet1</param>
    /// <param name="keyName">product.xml中的root\SingleLine\THEM</param>
    public static string method_GetXMLFormDocument<T>(string[,] FormInfoText, string keyName) 
        where T : struct
    {
        // keyName becomes an element name without escaping, so it must be a valid XML name.
        if (string.IsNullOrEmpty(keyName))
        {
            keyName = DefaultKeyName;
        }
        List<string> TmpToTypes_Enum = new List<string>();
        // Names are looked up by numeric value 0..n-1, so the enum must number its members from 0
        // without gaps; otherwise Enum.GetName returns null. T must be an enum, or GetValues
        // throws.
        int Tmp_typeLength = System.Enum.GetValues(typeof(T)).Length;
        for (int typeCount = 0; typeCount < Tmp_typeLength; typeCount++)
        {
            TmpToTypes_Enum.Add(System.Enum.GetName(typeof(T), typeCount));
        }

        string XmlText = "<?xml version=" + Symbol + "1.0" + Symbol + "  encoding=" + Symbol + "utf-8" + Symbol + " standalone=" + Symbol + "yes" + Symbol + "?>" + "\n";
        XmlText += "<root>" + "\n";
        // Row 0 holds the headers and is not written; each later row becomes one SingleLine.
        int Tmp_infoLength = FormInfoText.GetLength(0);
        for (int infoCount = 1; infoCount < Tmp_infoLength; infoCount++)
        {
            XmlText += "<SingleLine>" + "\n";
            // The key always comes from column 0, whatever its header says.
            XmlText += "\t" + "<" + keyName + ">" + System.Security.SecurityElement.Escape(FormInfoText[infoCount, 0]) + "</" + keyName + ">" + "\n";
            int TmpToTypes_EnumLength = TmpToTypes_Enum.Count;
            for (int typeCount = 0; typeCount < TmpToTypes_EnumLength; typeCount++)
            {
                XmlText += "\t" + "<" + TmpToTypes_Enum[typeCount] + ">";
                int TmpFormInfo_Length = FormInfoText.GetLength(1);
                // Looks up the column whose row 0 header equals the enum name exactly; with no
                // match, the element is written empty. Example: enum {Name, Price} and rows [ID,
                // Price, Name], [1, 10, Apple] give
                // <KeyName>1</KeyName><Name>Apple</Name><Price>10</Price>.
                for (int FormInfoCount = 0; FormInfoCount < TmpFormInfo_Length; FormInfoCount++)
                {
                    if (TmpToTypes_Enum[typeCount] == FormInfoText[0, FormInfoCount])
                    {
                        // Cell text is escaped so '<' or '&' in a cell stays as text.
                        XmlText += System.Security.SecurityElement.Escape(FormInfoText[infoCount, FormInfoCount]);
                        break;
                    }
                }
                XmlText += "</" + TmpToTypes_Enum[typeCount] + ">" + "\n";
            }
            XmlText += "</SingleLine>" + "\n";
            XmlText += "\n";
        }
        XmlText += "</root>" + "\n";
        return XmlText;
    }
    #endregion

    #region 讀XML(根據 , KeyName , 類型(Enum) , proFile)

    #region 讀XML(根據 , KeyName , 類型(Enum) , xTextAsset)
    /// <summary>
    /// 讀XML(根據 , KeyName , 類型(Enum) , xTextAsset)
    /// <para>若要使用此方法作為讀表依據，則表格建立時的欄位格式須參照 method_GetXMLFormDocument 說明文件</para>
    /// </summary>
    public static Dictionary<string, Dictionary<string, string>> method_GetXMLDictionary<T>(Object XMLtxt) 
        where T : struct
    {
        return method_GetXMLDictionary<T>(XMLtxt, DefaultKeyName, DefaultNodeName);
    }

    /// <summary>
    /// 讀XML(根據 , KeyName , 類型(Enum) , xTextAsset)
    /// <para>若要使用此方法作為讀表依據，則表格建立時的欄位格式須參照 method_GetXMLFormDocument 說明文件</para>
    /// </summary>
    public static Dictionary<string, Dictionary<string, string>> method_GetXMLDictionary<T>(Object XMLtxt, string DicIndexKey) 
        where T : struct
    {
        return method_GetXMLDictionary<T>(XMLtxt, DicIndexKey, DefaultNodeName);
    }

    /// <summary>
    /// 讀XML(根據 , KeyName , 類型(Enum) , xTextAsset)
    /// <para>若要使用此方法作為讀表依據，則表格建立時的欄位格式須參照 method_GetXMLFormDocument 說明文件</para>
    /// </summary>
    public static Dictionary<string, Dictionary<string, string>> method_GetXMLDictionary<T>(Object XMLtxt, string DicIndexKey, string DicNodeName) where T : struct
    {
        if (XMLtxt == null)
        {
            return null;
        }

        // The object's ToString() text is parsed as the XML document; an empty result logs a
        // warning and returns null.
        string Xmldoment = XMLtxt.ToString();
        if (!string.IsNullOrEmpty(Xmldoment))
        {
            XmlDocument Tmp_xmldoc = new XmlDocument();
            // With no resolver, external resources referenced by the document are not loaded.
            Tmp_xmldoc.XmlResolver = null;
            // Malformed text makes LoadXml throw XmlException.
            Tmp_xmldoc.LoadXml(Xmldoment);
            // Selects the root element named root. If it is missing, nodes[0] is null and the next
            // method throws.
            XmlNodeList Tmp_analyNode = Tmp_xmldoc.SelectNodes(RootName);
            return method_ProcessXMLData<T>(Tmp_analyNode, DicIndexKey, DicNodeName);
        }
        else
        {
            Debug.LogWarning("讀取XML資料錯誤");
            return null;
        }
    }
    #endregion
    
    private static Dictionary<string, Dictionary<string, string>> method_ProcessXMLData<T>(XmlNodeList nodes, string indexKeyName, string NodeName) where T : struct
    {
        Dictionary<string, Dictionary<string, string>> dic = new Dictionary<string, Dictionary<string, string>>();
        dic.Clear();

        XmlNodeList clientNodes = nodes[0].SelectNodes(NodeName);
        foreach (XmlNode e in clientNodes)
        {
            // Rows with an empty key are skipped. A row without the key element makes
            // SelectSingleNode return null, and the call throws.
            if (!string.IsNullOrEmpty(e.SelectSingleNode(indexKeyName).InnerText))
            {
                if (!dic.ContainsKey(e.SelectSingleNode(indexKeyName).InnerText))
                {
                    dic.Add(e.SelectSingleNode(indexKeyName).InnerText, new Dictionary<string, string>());
                }
                // A repeated key reuses the existing inner dictionary, so adding the same enum
                // names again throws ArgumentException. A missing enum element throws
                // NullReferenceException.
                int Tmp_typeLength = System.Enum.GetValues(typeof(T)).Length;
                for (int typeCount = 0; typeCount < Tmp_typeLength; typeCount++)
                {
                    string getKeyName = System.Enum.GetName(typeof(T), typeCount);
                    dic[e.SelectSingleNode(indexKeyName).InnerText].Add(getKeyName, e.SelectSingleNode(getKeyName).InnerText);
                }
            }
        }
        return dic;
    }
    #endregion
}
