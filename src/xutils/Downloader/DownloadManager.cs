/*
 * Queues downloads by id and runs at most sDownloadingCount (3) of them at once, holding the rest
 * in waitings in start order. A new request becomes a MultiDownloader when src contains a comma
 * and a SingleDownloader otherwise, and AddWaiting queues it. StartNextDownloader moves the front
 * waiting downloader into downloadings and starts it. Each start wraps the finish callback so that
 * a finished downloader leaves downloadings and pulls in the next one, which keeps the queue
 * moving without polling. Callbacks stored per id let a downloader started later through
 * StartNextDownloader still receive the callbacks given to Download.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Net;
using jalriNor.Cs;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Collections.Specialized;
using System.Threading;

namespace jalriNor.Net
{
	/// <summary>
	/// 下载管理器
	/// </summary>
	public class DownloadManager : Singleton<DownloadManager>
	{
		/// <summary>
		/// Base URL for SingleDownloader's name-only constructors, read from the GAME_DOWNLOAD_DIR
		/// environment variable when it is set.
		/// </summary>
		public static string DOWNLOAD_DIR = Environment.GetEnvironmentVariable("GAME_DOWNLOAD_DIR") ?? "http://127.0.0.1:8000/v1/ResourcesBundles/";

		/// <summary>
		/// 同时允许下载的上限值。
		/// </summary>
		private const int sDownloadingCount = 3;

		/// <summary>
		/// 等待队列的上限.
		/// </summary>
		private const int sWaitingCount = 100;

		/// <summary>
		/// 保存下载目录路径
		/// </summary>
		public static string DIR = UnityEngine.Application.dataPath + "/Downloads/";

		/// <summary>
		/// 下载中的文件队列
		/// </summary>
		Dictionary<string, IDownloader> downloadings = new Dictionary<string, IDownloader>();

		/// <summary>
		/// 等待下载的文件队列
		/// </summary>
		DictionaryAndList<string, IDownloader> waitings = new DictionaryAndList<string, IDownloader>();

		/// <summary>
		/// 下载完成的分发回调
		/// </summary>
		public event Action<IDownloader> onFinish;

		/// <summary>
		/// 下载进度的分发回调
		/// </summary>
		public event Action<IDownloader> onProgress;

		Dictionary<string, Action<IDownloader>[]> callbacks = new Dictionary<string, Action<IDownloader>[]>();

		private object mutexWaitingObject = new object();
		private object mutexDownLoadingObject = new object();

		static DownloadManager()
		{
			// 扩展http请求的协议类型
			WebRequest.RegisterPrefix("http://", new HttpRequestCreator());
			// 校验Https证书
			ServicePointManager.ServerCertificateValidationCallback = (obj, x509Certificate, x509Chain, sslPolicyErrors) =>
			{
				// Accepts an HTTPS certificate only when validation found no SSL policy errors.
				return sslPolicyErrors == SslPolicyErrors.None;
			};
		}

		/// <summary>
		/// 通过一个完整的文件URL来解析得到文件的名字, 不带有扩展名
		/// </summary>
		/// <returns>The file name.</returns>
		/// <param name="url">URL.</param>
		public static string GetFileName(string url)
		{
			if (string.IsNullOrEmpty(url))
				return null;
			string[] splits = url.Split('/');
			// Example: "a/b/file.tar.gz" gives "file", the text before the first dot of the last
			// path segment.
			return splits[splits.Length - 1].Split('.')[0];
		}

		/// <summary>
		/// 通过一个完整的文件URL来解析得到文件的名字, 带有扩展名
		/// </summary>
		/// <returns>The file name with ext.</returns>
		/// <param name="url">URL.</param>
		public static string GetFileNameWithExt(string url)
		{
			if (string.IsNullOrEmpty(url))
				return null;
			string[] splits = url.Split('/');
			// A URL ending in '/' yields an empty string.
			return splits[splits.Length - 1];
		}

		/// <summary>
		/// 判断本地文件是否存在
		/// </summary>
		/// <returns><c>true</c>, if exists was locald, <c>false</c> otherwise.</returns>
		/// <param name="url">URL.</param>
		public static bool Exists(string url)
		{
			if (!string.IsNullOrEmpty(url) && File.Exists(DIR + GetFileNameWithExt(url)))
			{
                // A local file counts only when its MD5 equals the one AssetBundleLoader holds for
                // that bundle name.
                string md5 = AssetBundleLoader.Instance.GetAssetBundleDataWithBundleName(GetFileNameWithExt(url)).md5;
                string fileMd5 = SingleDownloader.GetMd5Hash(DIR + GetFileNameWithExt(url));
                return fileMd5.Equals(md5);
			}
			return false;
		}

		/// <summary>
		/// 通过ID获取一个下载器
		/// </summary>
		/// <returns>The downloader.</returns>
		/// <param name="id">Identifier.</param>
		public IDownloader GetDownloader(string id)
		{
			IDownloader downloader = null;
			if (downloadings.TryGetValue(id, out downloader))
			{
				return downloader;
			}
			else if (waitings.TryGetValue(id, out downloader))
			{
				return downloader;
			}
			return null;
		}

		/// <summary>
		/// 下载操作,直接操作.
		/// </summary>
		/// <returns>返回Downloader,通过Downloader对象，可以暂停和继续下载</returns>
		/// <param name="id">id，用于区分该url对应的请求.</param>
		/// <param name="src">资源路径.</param>
		/// <param name="dst">将资源存储到本地的目标路径.如果为空，则默认保存在下载目录</param>
		/// <param name="md5">md5码。用于校验下载后文件是否完整.如果传null，则不校验下载的文件,非MD5校验</param>
		/// <param name="isNext">是否插队到队列前面进行优先下载</param>
		/// <param name="onFinish">完成下载的回调函数.</param>
		/// <param name="onProgress">更新下载进度回调函数.</param>
		public IDownloader Download(string id, string src, string dst = "", string md5 = "", bool isNext = false
			, Action<IDownloader> onFinish = null, Action<IDownloader> onProgress = null)
		{
			if (string.IsNullOrEmpty(dst))
				dst = DIR + GetFileNameWithExt(src);
			// This entry is overwritten on each call, so later starts use the latest callbacks
			// given for an id.
			callbacks[id] = new Action<IDownloader>[] { onFinish, onProgress };

			IDownloader downloader = null;
			// 如果已经有正在执行的下载，直接返回该下载器，
			if (downloadings.TryGetValue(id, out downloader))
			{
				// Restarting a running downloader only rebinds its callbacks, because both
				// downloader types store the new callbacks in Start before they return early while
				// Downloading or Paused.
				Download(downloader, null, null);
				return downloader;
			}
            // 如果已经存在等待队列里，判断处理是否插队优先下载，并将下载器返回.
            else if (waitings.TryGetValue(id, out downloader))
            {
                if (isNext)
                {
                    // Moving it to the front does not start it by itself; StartNextDownloader
                    // below starts the front one only if a slot is free.
                    ReinsertWaiting(downloader);
                }
                StartNextDownloader();
                return downloader;
            }
            // 新建下载请求，返回下载器
            else
            {
                return AddWaiting(id, src, dst, md5, isNext);
            }
		}
		
		/// <summary>
		/// 下载操作， 直接操作下载器
		/// </summary>
		/// <param name="downloader">下载器.</param>
		/// <param name="onFinish">完成下载的回调函数.</param>
		/// <param name="onProgress">更新下载进度回调函数.</param>
		public void Download(IDownloader downloader, Action<IDownloader> onFinish = null, Action<IDownloader> onProgress = null)
		{
			if (downloader != null)
			{
				Action<IDownloader>[] given;
				// When both callbacks are null, the ones stored for this id by Download(id, ...)
				// are used.
				if (onFinish == null && onProgress == null && callbacks.TryGetValue(downloader.Id, out given)) { onFinish = given[0]; onProgress = given[1]; }
				if (!downloadings.ContainsKey(downloader.Id))
				{
					downloadings.Add(downloader.Id, downloader);
				}
				// Does nothing if the downloader was not waiting.
				waitings.Remove(downloader.Id);
				// Every downloader started here gets a 30 second timeout, whatever its own default
				// is.
				downloader.Start(
					(d) =>
					{
						// Removed before StartNextDownloader so the freed slot is counted;
						// manager-wide listeners run before the per-request callback.
						downloadings.Remove(d.Id);
						StartNextDownloader();
						if (this.onFinish != null)
							this.onFinish(d);
						if (onFinish != null)
							onFinish(d);
					},
					(d) =>
					{
						if (this.onProgress != null)
							this.onProgress(d);
						if (onProgress != null)
							onProgress(d);
					},
					30
				);
			}
		}

        public void StartNextDownloader(Action<IDownloader> onFinish=null, Action<IDownloader> onProgress=null) 
        {
            // Starts at most one downloader per call, and does nothing when 3 are running or
            // nothing is waiting.
            if (downloadings.Keys.Count < sDownloadingCount && waitings.Count > 0)
            {
                Download(waitings.Next, onFinish, onProgress);
            }
        }

		private IDownloader AddWaiting(string id, string src, string dst = "", string md5 = "", bool isNext = false)
		{

			if (string.IsNullOrEmpty(dst))
				dst = DIR + GetFileNameWithExt(src);

            IDownloader sd = null;

			// begin线程安全
			Monitor.Enter(mutexWaitingObject);
			try
			{
                // A comma-separated src becomes one MultiDownloader; its empty dst makes every
                // part default to DIR plus its own file name.
                if (src.Contains(',')) 
                {
                    sd = new MultiDownloader(id, src, string.Empty, md5);
                }else 
                {
    				sd = new SingleDownloader(id, src, dst, md5);
                }
				// Only reached for ids that are neither running nor waiting, so on this path the
				// dict.Add inside waitings does not meet a duplicate id.
				if (isNext)
				{
					waitings.Insert(0, id, sd);
				}
				else
				{
					waitings.Add(id, sd);
				}
                // A new request starts at once when fewer than 3 are running.
                StartNextDownloader(null,null);
			}
			finally
			{
				Monitor.Exit(mutexWaitingObject);
			}
			// end
            return sd;
		}

		private void ReinsertWaiting(IDownloader downloader)
		{
			// begin线程安全
			Monitor.Enter(mutexWaitingObject);
			try
			{
				// Removed and then inserted at index 0, so the downloader keeps its key and
				// becomes the next one started.
				waitings.Remove(downloader.Id);
				waitings.Insert(0, downloader.Id, downloader);
			}
			finally
			{
				Monitor.Exit(mutexWaitingObject);
			}
			// end
		}
	}
}
