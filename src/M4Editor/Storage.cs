/*
 * Thin file helpers: saving and loading objects as JSON through Unity's JsonUtility, and
 * recursively emptying folders under the persistent data path.
 */
using System.IO;
using UnityEngine;

namespace M4Editor
{
	public static class Storage
	{
		public static void Save(object Data, string filePath)
		{
            // JsonUtility serializes the object's serializable fields. The writer is opened with
            // append false, so an existing file is replaced.
            string dataAsJson = JsonUtility.ToJson(Data);
            StreamWriter writer = new StreamWriter(filePath, false);
            writer.Write(dataAsJson);
            writer.Close();
		}

		public static T Load<T>(string filePath)
		{
			if (File.Exists(filePath))
			{
				StreamReader reader = new StreamReader(filePath);
				string dataAsJson = reader.ReadToEnd();
				reader.Close();
				return JsonUtility.FromJson<T>(dataAsJson);
			}
			// A missing file yields default(T), for example null for a class type, so callers must
			// check the result.
			return default(T);
		}

		public static void ClearRuntimeEditorAsset()
		{
			// Empties each subfolder of persistentDataPath/Assets but keeps the subfolders
			// themselves and any files lying directly in Assets.
			if (!Directory.Exists(Application.persistentDataPath + "/Assets"))
			{
				return;
			}
			DirectoryInfo directoryInfo = new DirectoryInfo(Application.persistentDataPath + "/Assets");
			DirectoryInfo[] Directories = directoryInfo.GetDirectories();
			for (int i = 0; i < Directories.Length; i++)
			{
				ClearFolder(Directories[i].FullName);
			}
		}

		/// <summary>
		/// Deletes everything inside folderPath but leaves folderPath itself. Each subfolder is
		/// emptied first, which lets the non-recursive Delete on it succeed.
		/// </summary>
		public static void ClearFolder(string folderPath)
		{
			if (!Directory.Exists(folderPath))
			{
				return;
			}
			DirectoryInfo directoryInfo = new DirectoryInfo(folderPath);
			FileInfo[] Files = directoryInfo.GetFiles();
			for (int i = 0; i < Files.Length; i++)
			{
				Files[i].Delete();
			}
			DirectoryInfo[] Directories = directoryInfo.GetDirectories();
			for (int i = 0; i < Directories.Length; i++)
			{
				ClearFolder(Directories[i].FullName);
				Directories[i].Delete();
			}
		}

		public static void CreateFolder(string Path)
		{
			Directory.CreateDirectory(Path);
		}
	}
}
