/*
 * Contracts and callback types used when saving and loading: loading asset bundles, submitting
 * jobs, reading shader info, and project or storage events.
 */
using System;
using UnityEngine;

namespace Battlehub.RTSaveLoad
{
	public delegate void AssetBundleEventHandler(string bundleName, AssetBundle bundle);

	/// <summary>
	/// Each hint is a single bit, so hints combine with |. All is 31, the sum 1+2+4+8+16 of every
	/// hint.
	/// </summary>
	[Flags]
	public enum AssetTypeHint
	{
		Prefab = 1,
		Material = 2,
		ProceduralMaterial = 4,
		Mesh = 8,
		Texture = 16,
		All = 31
	}

	public interface IAssetBundleLoader
	{
		void Load(string name, AssetBundleEventHandler callback);
	}

	public interface IJob
	{
		void Submit(Action<Action> job, Action completed);
	}

	public interface IRuntimeShaderUtil
	{
		RuntimeShaderInfo GetShaderInfo(Shader shader);
	}

	public delegate void ProjectEventHandler(ProjectPayload payload);

	public delegate void ProjectEventHandler<T>(ProjectPayload<T> payload);

	public delegate void ProjectManagerCallback();

	public delegate void ProjectManagerCallback<T>(T data);

	public delegate void StorageEventHandler<T>(StoragePayload<T> payload);

	public delegate void StorageEventHandler<T1, T2>(StoragePayload<T1, T2> payload);
}
