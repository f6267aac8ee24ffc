// Stand-in for the CaptureTheGIF plug-in (global namespace, the game's modified copy with MakeFile's out
// path and MakeGif's done handler). There is no renderer, so a snapshot is a blank frame of the asked
// size; MakeGif encodes the kept frames as a real animated GIF (Sdcb.SimdCodecs.Gif), releases them,
// closes the stream if asked, then calls the done handler. The encoder builds its own palette, so
// paletteSize, paletteMode and maxGifSize are not used.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Sdcb.SimdCodecs.Gif;
using UnityEngine;

public class CaptureTheGIF : MonoBehaviour
{
	public enum PaletteMode { EveryFrame = 0 }

	static CaptureTheGIF instance;

	// Made on first use, and again after the engine destroyed it.
	public static CaptureTheGIF Instance
	{
		get
		{
			if (instance == null)
				instance = new GameObject("CaptureTheGIF").AddComponent<CaptureTheGIF>();
			return instance;
		}
	}

	// Creates <temp>/<dir>/<name>.gif, or <name>1.gif, <name>2.gif... when taken, and gives its full path.
	public static Stream MakeFile(string dir, string name, out string path)
	{
		string folder = Path.Combine(Path.GetTempPath(), dir);
		Directory.CreateDirectory(folder);
		path = Path.Combine(folder, name + ".gif");
		for (int n = 1; File.Exists(path); n++)
			path = Path.Combine(folder, name + n + ".gif");
		return File.Create(path);
	}

	public static RenderTexture Snapshot(int width, int height)
	{
		return RenderTexture.GetTemporary(width, height);
	}

	// onDone is the game's OnActionDone (declared in src/, which this assembly cannot name).
	public Coroutine MakeGif(List<RenderTexture> textures, float frameLength, Stream output, bool closeWhenDone, int paletteSize, PaletteMode paletteMode, int maxGifSize, System.Delegate onDone)
	{
		return StartCoroutine(makeGif(textures, frameLength, output, closeWhenDone, onDone));
	}

	IEnumerator makeGif(List<RenderTexture> textures, float frameLength, Stream output, bool closeWhenDone, System.Delegate onDone)
	{
		if (textures.Count > 0)
		{
			int w = textures[0].width, h = textures[0].height;
			var frames = new GifAnimationFrame[textures.Count];
			for (int i = 0; i < frames.Length; i++)
			{
				// A blank (black) RGB frame.
				frames[i] = new GifAnimationFrame(new byte[w * h * 3], System.TimeSpan.FromSeconds(frameLength));
				RenderTexture.ReleaseTemporary(textures[i]);
			}
			output.Write(GifEncoder.EncodeAnimation(frames, w, h, 3, new GifEncodeOptions { LoopCount = 0 }));
		}
		output.Flush();
		if (closeWhenDone)
			output.Close();
		if (onDone != null)
			onDone.DynamicInvoke();
		yield break;
	}
}
