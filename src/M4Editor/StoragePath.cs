/*
 * Builds storage paths from Application.persistentDataPath on every access. The per-user paths
 * read Account.AccountID at call time, so with ID "u1" AssetsFolderPath ends in "/u1/Assets".
 */
using UnityEngine;

namespace M4Editor
{
	public static class StoragePath
	{
		public static string LoginTempFilePath { get { return Application.persistentDataPath + "/LoginTemp"; } }
		public static string UserFolderPath { get { return Application.persistentDataPath + "/" + Account.AccountID; } }
		public static string AssetsFolderPath { get { return UserFolderPath + "/Assets"; } }
		public static string RecentInteractionFolderPath { get { return UserFolderPath + "/RecentInteraction"; } }
		public static string InteractionThumbnailFolderPath{ get { return UserFolderPath + "/InteractionThumbnail"; } }
	}
}
