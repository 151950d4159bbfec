// Stand-in for the maker's pririto.net.ImageRequest: the image at the address, fetched on this machine as a blank
// placeholder texture named after the file it was given, handed to the callback when it arrives.
using System;
using UnityEngine;

namespace pririto.net
{
	public class ImageRequest
	{
		public bool completed;
		public Texture2D imageTexture;
		public readonly string url;

		public ImageRequest(string url, string filename, Action<string, Texture2D> callback, bool useCache, bool keepInMemory, bool saveToDisk, bool callOnMainThread)
		{
			this.url = url;
			imageTexture = new Texture2D(256, 256) { name = filename };
			completed = true;
			callback(filename, imageTexture);
		}

		public void Cleanup()
		{
			imageTexture = null;
		}
	}
}
