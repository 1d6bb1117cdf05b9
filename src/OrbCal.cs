using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;


/// <summary>
/// For computing key point value
/// </summary>
public class OrbCal : IDisposable
{
    /// <summary>
    /// Reused across calls and cleared at the start of each detection; holds the last result.
    /// </summary>
    private readonly List<KeyPoint> allKeypoints = new List<KeyPoint>();
    /// <summary>
    /// Linear scale factor in each hierarchy of preprocessed image pyramid structure
    /// </summary>
    private readonly float basis = 1.2f;
    /// <summary>
    /// Corner feature threshold
    /// </summary>
    private readonly float threshold = 20f;
    /// <summary>
    /// Depth of preprocessed image pyramid structure
    /// </summary>
    private readonly int nLevel = 8;
    /// <summary>
    /// Maximum number of features feature to extract
    /// </summary>
    private int nFeatures = 500;

    /// <summary>
    /// Calculate shader
    /// </summary>
    private ComputeShader orbShader { get; set; }
    /// <summary>
    /// gray Material
    /// </summary>
    private Material grayMat { get; set; }

    /// <summary>
    /// Initialize LocalFastDetector object
    /// </summary>
    /// <param name="orb">ComputeShader</param>
    /// <param name="grayShader">Gray shader</param>
    /// <param name="features">Maximum number of features</param>
    public void Initialize(ComputeShader orb, Shader grayShader, int features = 500)
    {
        orbShader = orb;
        grayMat = new Material(grayShader) { hideFlags = HideFlags.HideAndDontSave };
        this.nFeatures = features;
        NativeCVWrapper.Initial();
    }

    /// <summary>
    /// Calculate Keypoint
    /// </summary>
    /// <returns>The detect.</returns>
    /// <param name="identificationTexture">Identification texture.</param>
    public int KeypointDetect(Texture identificationTexture)
    {
        if (identificationTexture == null)
        {
            throw new ArgumentNullException("Texture identificationTexture can not be null.");
        }
        // Per level feature budget; its entries sum to nFeatures unless rounding already went
        // over.
        int[] nLevelFeatures = new int[nLevel];

        List<RenderTexture> texList = new List<RenderTexture>(nLevel);
        List<RenderTexture> grayTexList = new List<RenderTexture>(nLevel);
        List<ComputeBuffer> kpAppendList = new List<ComputeBuffer>(nLevel);
        List<ComputeBuffer> kpCounterList = new List<ComputeBuffer>(nLevel);
        List<ComputeBuffer> countBuffers = new List<ComputeBuffer>(nLevel);
        List<KeyPoint[]> kpArrList = new List<KeyPoint[]>(nLevel);
        // Single int slot that receives the append counter via CopyCount.
        ComputeBuffer kpCountBuffer = new ComputeBuffer(1, sizeof(int), ComputeBufferType.IndirectArguments);

        //尺度倍數的倒數
        float fInv = 1.0f / basis;
        //金字塔中最大尺度下需要保存的特征點數目
        float tempFeatures = nFeatures * (1f - fInv) / (1f - Mathf.Pow(fInv, nLevel));
        int sumFeatures = 0;
        // The last level is left out here so it can take the rounding remainder.
        for (int level = 0; level < (nLevel - 1); ++level)
        {
            nLevelFeatures[level] = Mathf.RoundToInt(tempFeatures);
            sumFeatures += nLevelFeatures[level];
            tempFeatures *= fInv;
        }
        // The remainder goes to the top level, clamped at zero in case rounding already used up
        // the budget.
        nLevelFeatures[(nLevel - 1)] = Mathf.Max(nFeatures - sumFeatures, 0);

        //--------------------
        // 构建预处理金字塔
        //--------------------
        for (int level = 0; level < nLevel; level++)
        {
            /*画布应该有的长宽 */
            int width = Mathf.RoundToInt(identificationTexture.width * Mathf.Pow(fInv, level));
            int height = Mathf.RoundToInt(identificationTexture.height * Mathf.Pow(fInv, level));
            // Worst case of one keypoint per pixel, so the append buffer cannot overflow.
            int maxKeypointsCount = width * height;

            //ARGBFloat
            RenderTexture renderTexture = new RenderTexture(width, height, 0, RenderTextureFormat.ARGBFloat)
            {
                enableRandomWrite = true,
                autoGenerateMips = false
            };

            //灰階
            RenderTexture grayTex = new RenderTexture(width, height, 0, RenderTextureFormat.ARGB32)
            {
                enableRandomWrite = true,
                autoGenerateMips = false
            };

            renderTexture.Create();
            grayTex.Create();

            texList.Add(renderTexture);
            grayTexList.Add(grayTex);

            //KeyPoint 暫存buffer
            kpAppendList.Add(new ComputeBuffer(maxKeypointsCount, Marshal.SizeOf(typeof(KeyPoint)), ComputeBufferType.Append));
            // KeyPoint 資料與個數
            kpCounterList.Add(new ComputeBuffer(maxKeypointsCount, Marshal.SizeOf(typeof(KeyPoint)), ComputeBufferType.Default));
            // Counter buffer: its hidden counter gives the detected count, and its contents are
            // read back as per point responses.
            countBuffers.Add(new ComputeBuffer(maxKeypointsCount, sizeof(float), ComputeBufferType.Counter));
            kpArrList.Add(new KeyPoint[maxKeypointsCount]);
        }

        //kernel
        int fastKernel = orbShader.FindKernel("FAST");
        int nmsKernel = orbShader.FindKernel("FAST_NMD");

        //給Compute Shader基本參數資料
        orbShader.SetFloat("basis", basis);
        // Threshold is on a 0..255 scale, while the shader reads normalized texture values.
        orbShader.SetFloat("fastThreshold", threshold / 255.0f);

        float blitUnit = 32.0f;
        //第一層就給原始的灰階於最底層
        for (int level = 0; level < nLevel; ++level)
        {
            // Counters must be reset before each dispatch or counts from earlier data would carry
            // over.
            kpAppendList[level].SetCounterValue(0);
            countBuffers[level].SetCounterValue(0);
            //設定最大thread
            int dispatchX = Mathf.CeilToInt(grayTexList[level].width / blitUnit);
            int dispatchY = Mathf.CeilToInt(grayTexList[level].height / blitUnit);

            orbShader.SetInt("octave", level);  //目前在第幾層的情況

            //給 Identification Texture Texture2D 格式
            Graphics.Blit(identificationTexture, grayTexList[level], grayMat, 0);

            //下面兩個分別計算
            //(1) 影像玄差 +灰階格式計算 影像特徵點
            //(2) 輸出於appendKpBuffer
            orbShader.SetTexture(fastKernel, "inputTexture", grayTexList[level]);
            orbShader.SetTexture(fastKernel, "Result", texList[level]);
            // FAST must finish writing texList before NMS reads it as inputTexture; the order of
            // dispatches keeps this.
            orbShader.Dispatch(fastKernel, dispatchX, dispatchY, 1);

            //目的 避免大量特徵點集中在同一個區塊進行特徵計算
            orbShader.SetTexture(nmsKernel, "inputTexture", texList[level]);    //影像玄差 Texture
            orbShader.SetTexture(nmsKernel, "inputTexture2", grayTexList[level]);   //灰階Texture
            orbShader.SetBuffer(nmsKernel, "appendKpBuffer", kpAppendList[level]);//輸出鎖定特徵要素Buffer
            orbShader.SetBuffer(nmsKernel, "kpBufferIndex", countBuffers[level]);//特徵點個數 Buffer
            orbShader.Dispatch(nmsKernel, dispatchX, dispatchY, 1);
        }

        allKeypoints.Clear();
        int[] lengthInt = new int[1];
        for (int level = 0; level < nLevel; ++level)
        {
            //取得需要保持的特徵點個數，依照前面塔的結構計算而來
            int desiredFeatures = nLevelFeatures[level];
            KeyPoint[] kpArr = kpArrList[level];


            //複製countBuffers(已經偵測到的vaild特徵點個數)資料給 kpCountBuffer 1*4 Buffer
            ComputeBuffer.CopyCount(countBuffers[level], kpCountBuffer, 0);
            kpCountBuffer.GetData(lengthInt);
            //兩個訊息 
            //(1) 影像階層中有多少 特徵點
            int length = lengthInt[0];
            //(2)特徵點的濃厚度 (Response) 
            /************************************************************************** 
             *複製特徵點強度響應countBuffers，如果要篩選特徵點，依據強度執行
             ***************************************************************************/

            float[] responses = new float[length];
            // Reads only length floats, since the array size limits GetData.
            countBuffers[level].GetData(responses);
            // Levels with no detections add nothing and are skipped.
            if (length != 0)
            {
                //將 KeyPoint Array Resize 成真正的特徵點集合數量
                Array.Resize(ref kpArr, length);
                //複製kpAppendList(已經偵測到的特徵點)資料給 KeyPoint Array
                kpAppendList[level].GetData(kpArr);
                //依照 responses(特徵點強度) 排序 KeyPoint Array
                Array.Sort(responses, kpArr);

                //Allocate GCHandle And Pin kpArr(KeyPoint Array) For C# and  dll Process
                GCHandle gch = GCHandle.Alloc(kpArr, GCHandleType.Pinned);
                //Assigning kpList[level] element point at real c# variable address
                long put_count = NativeCVWrapper.Nth_ElememtExt(gch.AddrOfPinnedObject(), length, desiredFeatures);
                //Free GCHandle
                gch.Free();
                //重新依照篩選後的 KeyPoint array 長度 更新資料
                Array.Resize(ref kpArr, (int)put_count);
                //暫存該層結果
                allKeypoints.AddRange(kpArr);
            }
        }
        //釋放各層資源
        for (int level = 0; level < nLevel; level++)
        {
            texList[level].Release();
            grayTexList[level].Release();
            kpAppendList[level].Release();
            kpCounterList[level].Release();
            countBuffers[level].Release();
            // Release frees GPU memory only; Destroy also removes the managed RenderTexture
            // objects.
            UnityEngine.Object.Destroy(texList[level]);
            UnityEngine.Object.Destroy(grayTexList[level]);
        }
        kpArrList.Clear();
        kpArrList.Capacity = 0;
        kpCountBuffer.Release();
        // Total over all levels; the points themselves stay in allKeypoints.
        return allKeypoints.Count;
    }

    /// <summary>
    /// call release in window
    /// </summary>
    public void Dispose()
    {
        NativeCVWrapper.Release();
    }
}
