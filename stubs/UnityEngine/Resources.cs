// Stand-in for UnityEngine.Resources and TextAsset: assets registered by the player under a name;
// an asset that is not registered loads as a blank placeholder of the asked type with that name.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public byte[] bytes = new byte[0];
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();

		// player: makes an asset loadable by name.
		public static void Register(string path, Object asset) { s_assets[path] = asset; }

		public static Object Load(string path, Type type)
		{
			Object asset;
			if (s_assets.TryGetValue(path, out asset) && type.IsInstanceOfType(asset)) return asset;
			asset = (Object)Activator.CreateInstance(type, true);
			asset.name = path;
			return asset;
		}
	}
}
