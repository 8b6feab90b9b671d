/*
 * Runs several SingleDownloader children as one IDownloader. Start, Stop, Pause and Continue fan
 * out to every child, and the sizes and Progress are sums over the children. Each child reports
 * back through OnChildFinish and OnChildProgress, which call the single onFinish and onProgress
 * with this object, so listeners only see the group. The group finishes once no child is
 * Downloading or Paused. It ends Completed only when every child completed and Error otherwise,
 * and reported makes that finish fire once per Start.
 */
using System;
using System.Collections.Generic;

namespace jalriNor.Net
{
    /// <summary>
    /// 下载器.
    /// </summary>
    public class MultiDownloader : IDownloader
    {
        Action<IDownloader> onFinish;
        Action<IDownloader> onProgress;

        private List<IDownloader> downloaders;
        private bool reported;  //完成只通知一次

        public MultiDownloader(string ids, string srcs, string dsts = "", string md5s = "")
        {
            this.Id = ids;
            string[] idsArray = ids.Split(',');
            string[] srcsArray = srcs.Split(',');
            string[] dstsArray = dsts.Split(',');
            string[] md5sArray = (md5s ?? string.Empty).Split(',');

            downloaders = new List<IDownloader>();
            // One child per src; child ids are ids with the index appended, so "pack" gives
            // "pack0", "pack1" and so on.
            for (int i = 0; i < srcsArray.Length; i++)
            {
                // dst and md5 lists shorter than srcs reuse their last item, so with 3 srcs and
                // dsts "a,b" the children get a, b, b. A null or empty md5s yields "" for every
                // child, so no child checks MD5. An empty dst falls back to DIR plus the child's
                // file name in MultiInfo.
                MultiInfo info = new MultiInfo(ids + i, srcsArray[i], dstsArray[(i >= dstsArray.Length - 1) ? dstsArray.Length - 1 : i], md5sArray[(i >= md5sArray.Length - 1) ? md5sArray.Length - 1 : i]);
                SingleDownloader singleDownloader = new SingleDownloader(info.id, info.src, info.dst, info.md5);
                downloaders.Add(singleDownloader);
            }
				
        }

        public MultiDownloader(string id, params MultiInfo[] infos)
        {
            this.Id = id;
            downloaders = new List<IDownloader>();
            for (int i = 0; i < infos.Length; i++)
            {
                MultiInfo info = infos[i];
                SingleDownloader singleDownloader = new SingleDownloader(info.id, info.src, info.dst, info.md5);
                downloaders.Add(singleDownloader);
            }

        }

        #region Properties

        public string Id { get; set; }
        public string Src { get; set; }
        public string Dst { get; set; }
        public string Md5 { get; set; }
        public State CurrentState { get; set; }

        public float Progress
        {
            get
            {
                // Children report TotalSize -1 until their response arrives, and the sum includes
                // it: one child at 500 of 1000 plus one unknown child gives 500 / 999. Assignments
                // to these properties are ignored.
                return TotalSize > 0 ? CurrentSize * 1.0f / TotalSize : 0; 
            }
            set
            {
            }
        }

        public long TotalSize
        {
            get
            {
                long totalSize = 0;
                for (int i = 0; i < downloaders.Count; i++)
                {
                    totalSize += downloaders[i].TotalSize;
                }
                return totalSize;
            }
            set
            {
            }
        }
        /// <summary>
        /// 当前下载的字节大小
        /// </summary>
        public long CurrentSize
        {
            get
            {
                long currentSize = 0;
                for (int i = 0; i < downloaders.Count; i++)
                {
                    currentSize += downloaders[i].CurrentSize;
                }
                return currentSize;
            }
            set
            {
            }
        }
        public string Error { get; set; }

        #endregion

        #region Methods

        public void Start(Action<IDownloader> onFinish = null, Action<IDownloader> onProgress = null, int timeout = 30)
        {
            this.onFinish = onFinish;
            this.onProgress = onProgress;
            // The callbacks are swapped before this check, so calling Start while running just
            // rebinds them.
            if (CurrentState == State.Downloading || CurrentState == State.Paused)
                return;
            // Cleared so the new run can report its finish.
            reported = false;
            CurrentState = State.Downloading;
            for (int i = 0; i < downloaders.Count; i++)
            {
                downloaders[i].Start(OnChildFinish, OnChildProgress, timeout);
            }
        }


        /// <summary>
        /// 停止下载
        /// </summary>
        public void Stop()
        {
            if (CurrentState == State.Downloading || CurrentState == State.Paused)
            {
                for (int i = 0; i < downloaders.Count; i++)
                {
                    downloaders[i].Stop();
                }
                // Stopped children still end later through OnChildFinish.
                CurrentState = State.Idle;
            }
        }

        /// <summary>
        /// 暂停下载
        /// </summary>
        public void Pause()
        {
            if (CurrentState == State.Downloading)
            {
                for (int i = 0; i < downloaders.Count; i++)
                {
                    downloaders[i].Pause();
                }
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
                for (int i = 0; i < downloaders.Count; i++)
                {
                    downloaders[i].Continue();
                }
                CurrentState = State.Downloading;
            }
        }


        #region Background worker events

        private void OnChildFinish(IDownloader downloader)
        {
            if (CurrentState == State.Downloading && downloader.CurrentState == State.Idle)
                return; //停止后马上重新开始时, 停止的那次下载结束, 不算
            bool isComplete = true;
            // True only when every child is neither Downloading nor Paused, meaning all have ended
            // in some state.
            for (int i = 0; i < downloaders.Count; i++)
            {
                isComplete &= downloaders[i].CurrentState != State.Downloading && downloaders[i].CurrentState != State.Paused;
            }
            // The group's state is set only while it is Downloading, so after Stop it stays Idle.
            if (isComplete && CurrentState == State.Downloading)
                CurrentState = downloaders.TrueForAll(d => d.CurrentState == State.Completed) ? State.Completed : State.Error;
            lock (downloaders)
            {
                // Test-and-set under a lock, so only the first call that sees all children ended
                // reports. With two children, the first to finish finds the other still
                // Downloading and reports nothing, and the second one reports.
                isComplete &= !reported;
                reported |= isComplete;
            }

            // After Stop every child is already Idle, so the first stopped child to end reports
            // the group once, with state Idle.
            if (isComplete && onFinish != null)
                onFinish(this);
        }

        private void OnChildProgress(IDownloader downloader)
        {
            // Every child's progress is forwarded as progress of the group.
            if (onProgress != null)
                onProgress(this);
        }

        #endregion

        #endregion
		#region inner class
		
		
        public class MultiInfo
        {
            /// <summary>
            /// 请求
            /// </summary>
            public string id;
            /// <summary>
            /// 源
            /// </summary>
            public string src;
            /// <summary>
            /// 目标
            /// </summary>
            public string dst;
            /// <summary>
            /// 对应MD5码
            /// </summary>
            public string md5;

            /// <summary>
            /// An empty or null dst becomes DIR plus the file name of src with its extension.
            /// </summary>
            public MultiInfo(string id, string src, string dst = null, string md5 = null)
            {
                this.id = id;
                this.src = src;
                this.dst = dst;
                this.md5 = md5;
                if (string.IsNullOrEmpty(dst))
                    this.dst = DownloadManager.DIR + DownloadManager.GetFileNameWithExt(src);
            }
        }
		
		#endregion
    }
}
