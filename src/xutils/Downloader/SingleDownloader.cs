/*
 * Downloads one URL to Dst on a BackgroundWorker. It writes to Dst plus ".tmp" and moves the file
 * into place only when its MD5 equals Md5, or at once when Md5 is empty. Start launches the
 * worker, whose OnDoDownloadWork reads 1024 bytes at a time and reports progress to
 * OnDownloadProgressChanged. OnDownloadCompleted then settles CurrentState as Completed, Idle,
 * Error or ErrorMd5, calls onFinish and sets ended. Stop, Pause and Continue work by changing
 * CurrentState, which the worker loop polls; Stop also aborts the request and cancels the worker.
 */
using System;
using System.Net;
using System.ComponentModel;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using jalriNor.Devs;

namespace jalriNor.Net
{
    /// <summary>
    /// 下载器.
    /// </summary>
    public class SingleDownloader : IDownloader
    {
        private const string TMP = ".tmp";

        /// <summary>
        /// In seconds; the worker multiplies it by 1000 for WebRequest.Timeout.
        /// </summary>
        private const int sDefaultTimeout = 10;

        /// <summary>
        /// 缓存每次读取到的资源大小
        /// </summary>
        private const int sBufferSize = 1024;

        BackgroundWorker downloadWorker;
        /// <summary>
        /// Starts signalled, so the first Start of a new downloader does not wait.
        /// </summary>
        System.Threading.ManualResetEvent ended = new System.Threading.ManualResetEvent(true); // 上次的下载线程已结束(含完成回调)
        WebResponse webResponse;
        WebRequest webRequest;
        /// <summary>
        /// 每次下载文件的缓冲
        /// </summary>
        private byte[] bytes;

        Action<IDownloader> onFinish;
        Action<IDownloader> onProgress;

        private int timeout = sDefaultTimeout;

        #region Properties

        public string Id { get; set; }
        public string Src { get; set; }
        public string Dst { get; set; }
        public string Md5 { get; set; }
        public State CurrentState { get; set; }
        public float Progress { get; set; }
        public long TotalSize { get; set; }
        /// <summary>
        /// 当前下载的字节大小
        /// </summary>
        public long CurrentSize { get; set; }
        public string Error { get; set; }

        #endregion

        #region Override

        public SingleDownloader(string id, string name)
        {
            // Example: "ui" becomes "ui.assetbundle", fetched from DOWNLOAD_DIR and saved under
            // DIR; the empty Md5 turns off the hash check.
            if (!name.Contains(".assetbundle"))
                name += ".assetbundle";
            this.Id = id;
            this.Src = DownloadManager.DOWNLOAD_DIR + name;
            this.Dst = DownloadManager.DIR + name;
            this.Md5 = string.Empty;
            this.CurrentState = State.Idle;
            this.Error = string.Empty;
            this.Progress = 0f;
            this.bytes = new byte[sBufferSize];
            // -1 marks the size as unknown until the response arrives.
            TotalSize = -1;
            CurrentSize = 0;
        }

        /// <summary>
        /// 强制会加上.assetbundle 为下载网址
        /// 同时默认映射本地路径
        /// 主要为测试方便而默认使用
        /// </summary>
        /// <param name="name"></param>
        public SingleDownloader(string name)
        {
            if (!name.Contains(".assetbundle"))
                name += ".assetbundle";
            // The name, with the suffix added, also serves as the Id.
            this.Id = name;
            this.Src = DownloadManager.DOWNLOAD_DIR + name;
            this.Dst = DownloadManager.DIR + name;
            this.Md5 = string.Empty;
            this.CurrentState = State.Idle;
            this.Error = string.Empty;
            this.Progress = 0f;
            this.bytes = new byte[sBufferSize];
            TotalSize = -1;
            CurrentSize = 0;
        }

        public SingleDownloader(string id, string src, string dst, string md5)
        {
            this.Id = id;
            this.Src = src;
            this.Dst = dst;
            this.Md5 = md5;
            this.CurrentState = State.Idle;
            this.Error = string.Empty;
            this.Progress = 0f;
            this.bytes = new byte[sBufferSize];
            TotalSize = -1;
            CurrentSize = 0;
        }


        public override bool Equals(object obj)
        {
            // Equality and hashing use only Id, so List.Contains and Remove in DictionaryAndList
            // treat two downloaders with the same Id as the same.
            if (obj is SingleDownloader)
                return Id.Equals(((SingleDownloader)obj).Id);
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        #endregion

        #region Methods

        public void Start(Action<IDownloader> onFinish = null, Action<IDownloader> onProgress = null, int timeout = sDefaultTimeout)
        {
            if (CurrentState == State.Idle)
                ended.WaitOne(); // 刚停止的下载先结束, 再重新开始
            // The callbacks are replaced even when the private Start below returns early because a
            // run is active, which is how a repeat Start rebinds them.
            this.onFinish = onFinish;
            this.onProgress = onProgress;
            this.Start(Src, Dst, Md5, onFinish, onProgress, timeout);
        }

        private void Start(string src, string dst, string md5, Action<IDownloader> onFinish = null, Action<IDownloader> onProgress = null, int timeout = sDefaultTimeout)
        {
            // Keeps a second worker from being started while a run is active or paused.
            if (CurrentState == State.Downloading || CurrentState == State.Paused)
                return;

            this.Src = src;
            this.Dst = dst;
            this.Md5 = md5;

            this.onFinish = onFinish;
            this.onProgress = onProgress;
            this.timeout = timeout;

            // A fresh worker for each run, since Stop drops the old one while it may still be
            // ending.
            downloadWorker = new BackgroundWorker();
            // Reset before the worker starts and set again at the end of OnDownloadCompleted.
            ended.Reset();

            // Set before RunWorkerAsync because the worker loop reads only while the state is
            // Downloading.
            CurrentState = State.Downloading;

            downloadWorker.DoWork += new DoWorkEventHandler(OnDoDownloadWork);
            downloadWorker.ProgressChanged += new ProgressChangedEventHandler(OnDownloadProgressChanged);
            downloadWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnDownloadCompleted);

            downloadWorker.WorkerReportsProgress = true;
            downloadWorker.WorkerSupportsCancellation = true;

            downloadWorker.RunWorkerAsync();
        }


        /// <summary>
        /// 停止下载
        /// </summary>
        public void Stop()
        {
            if (CurrentState == State.Downloading || CurrentState == State.Paused)
            {
                if (webRequest != null)
                {
                    // Aborting makes a blocked GetResponse or Read throw, so the worker exits
                    // instead of waiting out the timeout.
                    webRequest.Abort();
                    webRequest = null;
                }
                if (downloadWorker != null)
                {
                    downloadWorker.CancelAsync();
                    // The worker keeps its own reference as sender, so it still sees
                    // CancellationPending after this field is cleared.
                    downloadWorker = null;
                }
                // Idle tells the worker's cleanup to delete the temp file and tells
                // OnDownloadCompleted to report Idle.
                CurrentState = State.Idle;
            }
            // Progress is reset even when no run was active.
            Progress = 0;
        }

        /// <summary>
        /// 暂停下载
        /// </summary>
        public void Pause()
        {
            if (CurrentState == State.Downloading)
            {
                // Only the state changes; the worker loop sleeps 10 ms per check while not
                // Downloading, so the connection stays open.
                CurrentState = State.Paused;
            }
        }
        /// <summary>
        /// 继续下载
        /// </summary>
        public void Continue()
        {
            if (CurrentState == State.Paused)
            {
                CurrentState = State.Downloading;
            }
        }

        #region Background worker events

        public void OnDoDownloadWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            try
            {
                // Errors while preparing the directory and old files are swallowed, so the
                // download is still attempted.
                try
                {
                    // 创建相对应的目录
                    if (!Directory.Exists(Path.GetDirectoryName(Dst)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(Dst));
                    }
                    // An existing Dst that does not hash to Md5 is deleted; with an empty Md5 any
                    // existing Dst is deleted, since its hex hash never equals "".
                    if (File.Exists(Dst) && !GetMd5Hash(Dst).Equals(Md5))
                    {
                        File.Delete(Dst);
                    }
                    if (File.Exists(Dst + TMP))
                    {
                        File.Delete(Dst + TMP);
                    }
                }
                catch (Exception)
                {
                }

                // http request 
                webRequest = HttpWebRequest.Create(Src);
                // timeout is in seconds, so 30 becomes 30000 ms.
                webRequest.Timeout = timeout * 1000;
                webResponse = webRequest.GetResponse();
                Stream readStream = webResponse.GetResponseStream();
                FileStream fileStream = new FileStream(Dst+TMP, FileMode.Create);
                try
                {
                    // ContentLength is -1 when the server sends no length; the loop then runs
                    // until Read returns 0, and the reported percentage stays 0.
                    TotalSize = webResponse.ContentLength;
                    CurrentSize = 0;
                    int progressPercentage = 0;

                    while (TotalSize < 0 || CurrentSize < TotalSize)
                    {
                        if (worker.CancellationPending)
                        {
                            e.Cancel = true;
                            break;
                        }

                        if (CurrentState == State.Downloading)
                        {
                            int size = readStream.Read(bytes, 0, sBufferSize);
                            if (size == 0) break;
                            fileStream.Write(bytes, 0, size);
                            CurrentSize += size;


                            if (TotalSize > 0)
                            {
                                // Example: 2048 of 8192 bytes gives (2048 * 100) / 8192 = 25.
                                progressPercentage = (int)((CurrentSize * 100) / TotalSize);
                            }
                            worker.ReportProgress(progressPercentage);
                        }
                        else
                        {
                            // While Paused the loop idles instead of reading, and it still checks
                            // for cancellation.
                            System.Threading.Thread.Sleep(10);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.E(ex.ToString());
                    Error = ex.ToString();
                    CurrentState = State.Error;
                }
                finally
                {
                    fileStream.Close();
                    readStream.Close();
                    webResponse.Close();
                    // Stopped, cancelled or failed runs delete the temp file; a finished run is
                    // hashed before it replaces Dst.
                    if (e.Cancel || CurrentState == State.Error || CurrentState == State.Idle)
                        File.Delete(Dst + TMP);
                    else if (!IsMatchMd5(Dst + TMP))
                    {
                        CurrentState = State.ErrorMd5;
						File.Delete(Dst + TMP);
                    }else 
                    {
                        // Overwrites any existing Dst.
                        File.Move(Dst + TMP, Dst, true);
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached by failures before or around the transfer loop, such as creating the
                // request, getting the response or opening the temp file.
                Logger.E(ex.ToString());
                Error = ex.ToString();
                CurrentState = State.Error;
                if (webResponse != null) webResponse.Close();
				File.Delete(Dst+TMP);
            }
        }

        public void OnDownloadProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // A percentage of 25 gives Progress 0.25.
            Progress = e.ProgressPercentage * 0.01f;

            if (onProgress != null)
                onProgress(this);
        }

        public void OnDownloadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A stop wins over any other outcome, so cancelled or Idle runs report Idle.
            if (e.Cancelled || CurrentState == State.Idle)
                CurrentState = State.Idle;
            else if (CurrentState != State.Error && !IsMatchMd5())
            {
                // The verdict re-hashes Dst itself, so an ErrorMd5 set by the worker becomes
                // Completed when Dst already matches Md5, and with a non-empty Md5 a missing Dst
                // gives ErrorMd5.
                CurrentState = State.ErrorMd5;
            }
            else
            {
                if (CurrentState != State.Error)
                    CurrentState = State.Completed;
            }
            Logger.D("done:" + Src + ":" + CurrentState);
            if (onFinish != null)
                onFinish(this);
            ended.Set();
        }
        #endregion

        #endregion

        #region Other Methods

        /// <summary>
        /// Returns the 16-byte MD5 as 32 lowercase hex characters, or null when the file cannot be
        /// opened or read.
        /// </summary>
        public static String GetMd5Hash(String path)
        {
            try { 
            byte[] retVal;
            using (FileStream file = new FileStream(path, FileMode.Open))
            using (MD5 md5 = new MD5CryptoServiceProvider())
                retVal = md5.ComputeHash(file);

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < retVal.Length; i++)
            {
                sb.Append(retVal[i].ToString("x2"));
            }
            return sb.ToString();
            }
            catch (Exception)
            {
                return null;
            }
        }

        public bool IsMatchMd5()
        {
            return IsMatchMd5(Dst);
        }

        public bool IsMatchMd5(string path)
        {
            // An empty or null Md5 turns off the check.
            if (string.IsNullOrEmpty(Md5))
            {
                return true;
            }
            string fileMd5 = GetMd5Hash(path);
            if (string.IsNullOrEmpty(fileMd5))
                return false;
            // CompareTo is case-sensitive, so the expected Md5 must be lowercase hex to match the
            // output of GetMd5Hash.
            return Md5.CompareTo(fileMd5) == 0;
        }
        #endregion
    }
}
