/*
 * Makes two smaller copies of a pixel array, at half and at one fifth of its size, on a worker
 * thread and hands them back on the main thread. AddGZIPTexture2D queues a request in gzipBuffer
 * and starts the worker if it is not running. Every 10 ms the worker takes all queued requests,
 * builds both downscaled arrays with TailorTexture2D and places the results in unityGzipCallBack.
 * RenderUpdate then calls each result's callback on the main thread and empties the list. Both
 * lists are shared between the two threads and are only touched under a lock on the list itself.
 * Close stops the worker and drops all pending work.
 */
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using Utility;

public class TextureGZip : SingletonMonoBehaviour<TextureGZip>
{
    /// <summary>
    /// One queued request: the source pixels in row-major order, their size, and the callback that
    /// receives the result.
    /// </summary>
    public struct TextureGZipBuffer {

        public Color[] colorBuffer;
        public int w;
        public int h;
        public System.Action<TextureGZipCallBack> callBack;


    }
    /// <summary>
    /// Both downscaled arrays with their sizes, carrying the request's callback to the main thread.
    /// </summary>
    public struct TextureGZipCallBack
    {


        public Color[] t2d1Color;
        public Color[] t2d2Color;
        public  int t2d1W;
        public  int t2d1H;
        public  int t2d2W;
        public  int t2d2H;
        public System.Action<TextureGZipCallBack> callBack;
    }

    public List<TextureGZipBuffer> gzipBuffer = new List<TextureGZipBuffer>();
    public List<TextureGZipCallBack> unityGzipCallBack = new List<TextureGZipCallBack>();

    public Thread thread;
    /// <summary>
    /// Read by the worker loop on every pass; StartThread sets it and Close clears it.
    /// </summary>
    bool isUpdate = false;

    public void Close() {
        isUpdate = false;
        lock (gzipBuffer)
        {
            gzipBuffer.Clear();
        }
        lock (unityGzipCallBack)
        {
            unityGzipCallBack.Clear();
        }
        // Clearing thread also ends the old worker, because its loop requires thread to be the
        // current thread.
        thread = null;

    }

    /// <summary>
    /// The thread starts on the first AddGZIPTexture2D call and exits after its current pass once
    /// Close clears isUpdate or a newer thread has replaced it.
    /// </summary>
    void StartThread() {
        isUpdate = true;
        thread = new Thread(ThreadUpdate);
        thread.Start();

    }

    protected override void OnDestruct()
    {
        Close();
    }

    protected override void RenderUpdate()
    {
        UnityUpdate();
    }


    void UnityUpdate() {

        // Callbacks run while the lock is held, so the worker waits to add new results until all
        // of them have returned.
        lock (unityGzipCallBack)
        {
            for (int i = 0; i < unityGzipCallBack.Count; i++)
            {
                Debug.Log("UnityUpdate  ");
                unityGzipCallBack[i].callBack(unityGzipCallBack[i]);
                
            }

            unityGzipCallBack.Clear();
        }

    }

    public void AddGZIPTexture2D(Color[] colorBuff,int w, int h, System.Action<TextureGZipCallBack> callBack) {


        if (isUpdate == false)
        {

            Debug.Log("AddGZIPTexture2D");
            StartThread();
        }

        TextureGZipBuffer buffer = new TextureGZipBuffer();
        buffer.colorBuffer = colorBuff;
        buffer.w = w;
        buffer.h = h;
        buffer.callBack = callBack;


        lock (gzipBuffer)
        {
            gzipBuffer.Add(buffer);
        }



    }


    void  ThreadUpdate()
    {
        while (isUpdate && thread == Thread.CurrentThread)
        {
            try
            {

                TextureGZipBuffer[] buffers;

                lock (gzipBuffer)
                {
                    // Copying and then clearing keeps the lock short, so the pixel work below runs
                    // without holding gzipBuffer.
                    buffers = gzipBuffer.ToArray();
                    gzipBuffer.Clear();
                }

                for (int i = 0; i < buffers.Length; i++)
                {
                    Debug.Log("kaishi shengcheng");

                    TextureGZipCallBack result = new TextureGZipCallBack();

                    TextureGZipBuffer buffer = buffers[i];

                    // Sizes are truncated: a 100x64 source gives 50x32 and 20x12. Any side under 5
                    // pixels becomes 0 in the second copy.
                    result.t2d1W = (int)(buffer.w * 0.5f);
                    result.t2d1H = (int)(buffer.h * 0.5F);
                    result.t2d1Color = TailorTexture2D(buffer.colorBuffer, buffer.w, buffer.h, result.t2d1W, result.t2d1H);
                    
                    result.t2d2W = (int)(buffer.w * 0.2f);
                    result.t2d2H = (int)(buffer.h * 0.2f);
                    result.t2d2Color = TailorTexture2D(buffer.colorBuffer, buffer.w, buffer.h, result.t2d2W, result.t2d2H);

                    result.callBack = buffer.callBack;
                    lock (unityGzipCallBack)
                    {
                    Debug.Log("jieshu shengcheng");
                        unityGzipCallBack.Add(result);
                    }


                }





            }
            catch (System.Exception e)
            {
                Debug.LogError(e);
            }

            // The worker sleeps 10 ms after each pass, even when the queue was empty.
            Thread.Sleep(10);   

        }

    }



    /// <summary>
    /// Downscales by binning: each source pixel (x, y) falls into target cell (floor(x*w/yw),
    /// floor(y*h/yh)). Both arrays are row-major, and t2dcolor must hold at least yw*yh entries.
    /// Any exception is logged and gives null; that includes a zero target size, where the first
    /// write into the empty array throws.
    /// </summary>
    public Color[] TailorTexture2D(Color[] t2dcolor, int yw, int yh, int w, int h)
    {

        try
        {
           
            Color[] tColor = new Color[w * h];

            for (int i = 0; i < tColor.Length; i++)
            {
                // All cells start fully transparent, and alpha 0 is then used to mean a cell has
                // no pixel yet.
                tColor[i] = new Color(0F, 0F, 0F, 0F);
            }


            float ruw = w * 1f / yw;
            float ruh = h * 1f / yh;

            for (int y = 0; y < yh; y++)
            {

                for (int x = 0; x < yw; x++)
                {
                    int t2dindex = y * yw + x;

                    Color srcColor = t2dcolor[t2dindex];

                    int tTIndexY = (int)(y * ruh);
                    // E.g. with yw 100 and w 50, ruw is 0.5, so source x 98 and 99 both land in
                    // target x 49.
                    int tTIndexX = (int)(x * ruw);




                    int tTindex = tTIndexY * w + (tTIndexX);

                    Color lastColor = tColor[tTindex];

                    // The first pixel in a cell is copied as is. A source pixel with alpha 0
                    // leaves the cell marked empty, so the next pixel replaces it.
                    if (lastColor.a == 0)
                    {
                        lastColor = srcColor;
                    }
                    else
                    {
                        // Each further pixel is averaged with the running value, so later pixels
                        // weigh more; e.g. (1,0,0,1) then (0,0,1,1) gives (0.5,0,0.5,1).
                        lastColor = (lastColor + srcColor) / 2;

                    }

      
                    tColor[tTindex] = lastColor;
                }


            }

            return tColor;

        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
        return null;


    }


}
