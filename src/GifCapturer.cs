/*
 * Records a rolling window of screen snapshots and turns them into a GIF on request.
 * handleCapturing, called repeatedly, takes a snapshot every frameTime seconds while its flag is
 * true; setCapture marks a pending export that the next handleCapturing call performs through
 * CaptureTheGIF, passing the done handler along.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GifCapturer : MonoBehaviour {
    public string dir = "gifs";
    public string name = "soccerhit";

    public int width = 480;
    public int height = 640;
    public int frames = 150;
    public int frameRate = 5;
    public CaptureTheGIF.PaletteMode paletteMode;

    [UnityEngine.Range(2, 256)]
    public int paletteSize = 256;
    public int maxGifSize;

    protected bool capture;
    protected string gifPath;
    private List<RenderTexture> snapshots = new List<RenderTexture>();
    protected float frameTime;
    protected OnActionDone doneHandler;


    private float lastSnapshot;

    void Start()
    {
        lastSnapshot = Time.time;
        // With frameRate 5 a snapshot is due every 0.2 seconds.
        frameTime = 1f / frameRate;
        float ratio = (float)Screen.height / (float)Screen.width;
        // Height follows the screen aspect: on a 1080 by 1920 screen the ratio is about 1.78, so a
        // width of 480 gives a height of 853.
        height = (int)(ratio * width);
    }

    public void setCapture(OnActionDone doneHand)
    {
        doneHandler = doneHand;
        capture = true;
    }

    public void handleCapturing(bool capturing)
    {
        if (capturing && Time.time >= lastSnapshot + frameTime)
        {
            lastSnapshot = Time.time;
            Snapshot();
        }

        if (capture)
        {
            capture = false;

            string path;
            var stream = CaptureTheGIF.MakeFile(dir, name, out path);
            gifPath = path;
            // A copy of the list is passed so clearing it below does not empty what MakeGif
            // receives; the textures are not released here and stay with the GIF maker.
            CaptureTheGIF.Instance.MakeGif(snapshots.ToList(), frameTime, stream, true, paletteSize, paletteMode, maxGifSize, doneHandler);
            snapshots.Clear();
        }
    }

    public string getGifPath()
    {
        return gifPath;
    }

    private void Snapshot()
    {
        snapshots.Add(CaptureTheGIF.Snapshot(width, height));

        // Once more than frames snapshots exist, the oldest is released and dropped; at 150 frames
        // and 5 per second that keeps about 30 seconds.
        if (snapshots.Count > frames)
        {
            RenderTexture.ReleaseTemporary(snapshots[0]);
            snapshots.RemoveAt(0);
        }
    }
}
