using UnityEngine;
using System.IO;
using System.Text;

/// <summary> 文字檔存取工具 </summary>
public class TextFileTool
{
	#region ＩＮＳＴＡＮＣＥ

	private static TextFileTool gInstance = null;

	public static TextFileTool ins
	{
		get
		{
			if (gInstance == null)
			{
				gInstance = new TextFileTool();
			}
			return gInstance;
		}
	}
	#endregion

	#region ＰＲＯＰＥＲＴＹ

	//設定文字檔的編碼
	Encoding StringEncoding = System.Text.Encoding.UTF8;
	/// <summary>
	/// Shared by GetTextWidth, which overwrites its font and size on every call.
	/// </summary>
	GUIStyle guiStyle = new GUIStyle();

	#endregion

	#region ＰＵＢＬＩＣ　ＭＥＴＨＯＤ

	/// <summary>
	/// 新建文字檔
	/// </summary>
	/// <param name="documentInfoArray">檔案內容二維陣列(x = 行數，y = 對應之資訊量內容)</param>
	/// <param name="storePath">儲存路徑 ex:/sdcard/Download/</param>
	/// <param name="storeName">檔案名稱</param>
	/// <param name="format">檔名之副檔名</param>
	public void SaveTextFile(string[,] documentInfoArray, string storePath, string storeName ,TextFormat format)
	{
		SaveTextFile(ParseArrayToDocument(documentInfoArray), storePath, storeName, format);
	}

	/// <summary>
	/// 新建文字檔
	/// </summary>
	/// <param name="documentInfoArray">檔案內容二維陣列(x = 行數，y = 對應之資訊量內容)</param>
	/// <param name="fullPath">完整路徑 ex:/sdcard/Download/LogInfomation.txt</param>
	public void SaveTextFile(string[,] documentInfoArray, string fullPath)
	{
		SaveTextFile(ParseArrayToDocument(documentInfoArray), fullPath);
	}

	/// <summary>
	/// 新建文字檔
	/// </summary>
	/// <param name="documentInfoText">檔案內容，各行請以用"\n"表示</param>
	/// <param name="fullPath">完整路徑 ex:/sdcard/Download/LogInfomation.txt</param>
	public void SaveTextFile(string documentInfoText, string fullPath)
	{
		// Example: "/sdcard/Download/Log.txt" gives file name "Log.txt" and path
		// "/sdcard/Download/".
		string getFileName = GetLastCharString(fullPath, '/');
		string getPath = fullPath.Replace(getFileName, "");

		SaveTextFile(documentInfoText, getPath, getFileName);
	}

	/// <summary>
	/// 新建文字檔
	/// </summary>
	/// <param name="documentInfoText">檔案內容，各行的內容可用{"\n"}表</param>
	/// <param name="savePath">儲存路徑</param>
	/// <param name="saveName">檔案名稱</param>
	/// <param name="format">檔名之副檔名</param>
	public void SaveTextFile(string documentInfoText,string savePath,string saveName ,TextFormat format)
	{
		// The enum member's name becomes the extension.
		SaveTextFile(documentInfoText, savePath, saveName + "." + format.ToString());
	}

	/// <summary>
	/// 新建文字檔
	/// </summary>
	/// <param name="documentInfo">檔案內容，各行的內容可用{"\n"}表</param>
	/// <param name="savePath">儲存路徑 ex:/sdcard/Download/</param>
	/// <param name="saveFileName">檔案名稱 ex:LogInfomation.txt</param>
	public void SaveTextFile(string documentInfo, string savePath , string saveFileName)
	{
		// savePath must end with '/', because the file path is built by plain concatenation.
		savePath = savePath.Replace("file://", ""); //因為格式不符合會存讀取錯誤

		//完整檔案路徑
		string fileFolderPath = savePath + saveFileName;

		// Ensure the folder exists.
		if (!Directory.Exists(savePath))
		{
			Directory.CreateDirectory(savePath);
		}

		// If exists then delete.
		if (File.Exists(fileFolderPath))
		{
			File.Delete(fileFolderPath);
		}

		//檔案存檔與讀取的編碼可能會有誤差，一定要指定編碼。
		//防止中文資料亂碼，系統預設讀取的格式可能不是utf-8
		try
		{
			// Encoding.UTF8 writes a byte order mark; ReadAllText with the same encoding strips
			// it.
			StreamWriter sw = new StreamWriter(fileFolderPath, false, StringEncoding);//存檔  
			sw.Write(documentInfo);//寫入  
			sw.Close();//存檔結束
		}
		catch (IOException e)
		{
			// Only IOException is caught; access or argument errors reach the caller.
			Debug.LogError("<<寫入錯誤>>" + e);
		}
	}

	/// <summary>
	/// 將檔案資訊切分成陣列(x = 檔案行數，y = 檔案單行之資訊量)
	/// </summary>
	/// <param name="documentText">檔案內容</param>
	/// <returns></returns>
	public string[,] ParseDocumentToArray(string documentText , bool trimSpace = false)
	{
		string[] getLines = SplitIntoDocumentLines(documentText);
		int getCount = 0;

		//是否有存取在尾端空字串
		int forDocumentLineCount = string.IsNullOrEmpty(getLines[getLines.Length - 1] ) ? getLines.Length - 1 : getLines.Length;

		string[] getContext = null;


		for (int i = 0; i < forDocumentLineCount; i++)
		{
			getContext = SplitIntoLineGrids(getLines[i]);

			// Column count is the widest line's cell count.
			if (getCount < getContext.Length)
			{
				getCount = getContext.Length;
			}
		}

		//依照 "行數 * 欄數" 開一個二維陣列
		string[,] resultArray = new string[forDocumentLineCount, getCount];

		//填對應地方放入字串
		for (int i = 0; i < forDocumentLineCount; i++)
		{
			getContext = SplitIntoLineGrids(getLines[i]);

			for (int j = 0; j < getCount; j++)
			{
				// Cells past a shorter line's end stay null.
				if(j <= getContext.Length - 1)//因為檔案格式沒有均分
				{
					resultArray[i, j] = trimSpace ? getContext[j].Trim() : getContext[j];
				}
			}
		}

		return resultArray;
	}

	/// <summary>
	/// 將二維陣列解析成原本格式
	/// </summary>
	/// <param name="arrayText">二維字串陣列</param>
	/// <returns></returns>
	public string ParseArrayToDocument(string[,] arrayText)
	{
		string resultText = "";

		int getRow = arrayText.GetLength(0);
		int getColumn = arrayText.GetLength(1);

		for (int i = 0; i < getRow; i++)
		{
			for (int j = 0; j < getColumn; j++)
			{
				// Example: {{"a","b"},{"c","d"}} becomes "a\tb\nc\td\n"; null cells are written as
				// empty text.
				if (j != getColumn - 1)
				{
					resultText += arrayText[i, j] + "\t";
				}
				else
				{
					resultText += arrayText[i, j] + "\n";
				}
			}
		}

		return resultText;
	}

	/// <summary> 從文字檔取得其中資訊 </summary>
	/// <param name="filePath">檔案路徑</param>
	/// <returns>檔案資訊</returns>
	public string GetTextFileInfo(string filePath)
	{
		//若沒有檔案時
		if (!File.Exists(filePath))
		{
			// A missing file returns "", the same as an empty file.
			return "";
		}

		//檔案存檔與讀取的編碼可能會有誤差，一定要指定編碼。
		//防止中文資料亂碼，系統預設讀取的格式可能不是utf-8
		try
		{
			return System.IO.File.ReadAllText(filePath, StringEncoding);
		}
		catch (IOException e)
		{
			Debug.LogError("<<讀取錯誤>>" + e);
			return "";
		}
	}

	/// <summary>
	/// 將檔案資訊切分成陣列
	/// </summary>
	/// <param name="documentText">檔案內容</param>
	/// <returns>陣列</returns>
	public string[] SplitIntoDocumentLines(string documentText)
	{
		// Files with "\r\n" endings keep '\r' at each line end unless ParseDocumentToArray trims.
		return documentText.Split('\n');
	}

	/// <summary>
	/// 將檔案單行切分成陣列
	/// </summary>
	/// <param name="lineText">單行內容</param>
	/// <returns>陣列</returns>
	public string[] SplitIntoLineGrids(string lineText)
	{
		return lineText.Split('\t');
	}


	/// <summary>
	/// 量字串寬度
	/// </summary>
	/// <param name="fontSize">字型大小</param>
	/// <param name="textInfo">總共的內容</param>
	/// <returns>textInfo的寬度</returns>
	public float GetTextWidth(int fontSize , string textInfo)
	{
		return GetTextWidth(null, fontSize, textInfo);
	}

	/// <summary>
	/// 量字串寬度
	/// </summary>
	/// <param name="font">字型</param>
	/// <param name="fontSize">字型大小</param>
	/// <param name="textInfo">總共的內容</param>
	/// <returns>textInfo的寬度</returns>
	public float GetTextWidth(Font font, int fontSize, string textInfo)
	{
		guiStyle.font = font;
		guiStyle.fontSize = fontSize;

		GUIContent forTextContent = new GUIContent(textInfo);

		return guiStyle.CalcSize(forTextContent).x;
	}
	#endregion

	#region ＰＲＩＶＡＴＥ　ＭＥＴＨＯＤ

	/// <summary>
	/// 以指定字元 分割字串 並取得最後一段
	/// </summary>
	/// <param name="checkString">被檢查的字串</param>
	/// <param name="checkChar">指定字元</param>
	/// <returns>字串之最後一段</returns>
	string GetLastCharString(string checkString, char checkChar)
	{
		// Split always returns at least one piece, so a string without checkChar comes back whole.
		string[] getArray = checkString.Split(checkChar);

		if(getArray.Length > 0)
		{
			return getArray[getArray.Length - 1];
		}

		return "";
	}

	#endregion
}
