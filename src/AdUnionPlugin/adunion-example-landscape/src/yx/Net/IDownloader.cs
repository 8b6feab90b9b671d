/*
 * Describes a download task: source, destination and checksum, a State that has its own ErrorMd5
 * case, size and progress counters, and controls to start, stop, pause and continue.
 */
using System;
using jalriNor.Unity;

namespace jalriNor.Net
{
	public enum State
	{
		Idle, Downloading, Completed, Paused, Error, ErrorMd5
	}

	public interface IDownloader
	{
		string Id { get; set; }

		string Src { get; set; }

		string Dst { get; set; }

		string Md5 { get; set; }
		
		State CurrentState { get; set; }

		float Progress { get; set; }

		long TotalSize { get; set; }

		long CurrentSize { get; set; }

		string Error { get; set; }

		/// <summary>
		/// Both callbacks are optional and receive the downloader itself; timeout defaults to 30.
		/// </summary>
		void Start(Action<IDownloader> onFinish = null, Action<IDownloader> onProgress = null, int timeout = 30);

		void Stop();

		void Pause();

		void Continue();
	}
}
