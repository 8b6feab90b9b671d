// The host's `download` and `bundle` commands: the project's DownloadManager and AssetBundleLoader called as a caller would.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using jalriNor.Net;
using UnityEngine;

public static class Downloads
{
    /// <summary>
    /// Each downloader the command has started, keyed by its id; starting again under an id already
    /// present replaces the entry. The listing, `wait` and pause/continue/stop all read from here.
    /// </summary>
    static readonly Dictionary<string, IDownloader> started = new Dictionary<string, IDownloader>();
    /// <summary>
    /// Lines from the Finish and Progress callbacks, which may run off the command thread. They
    /// wait here until the next Flush puts them ahead of that command's own output.
    /// </summary>
    static readonly ConcurrentQueue<string> events = new ConcurrentQueue<string>();
    /// <summary>
    /// The last quarter of progress reported per id, from 0 to 3. Forget resets it to 0, so a
    /// restarted download reports 25, 50 and 75% again.
    /// </summary>
    static readonly ConcurrentDictionary<string, int> quarters = new ConcurrentDictionary<string, int>();
    /// <summary>
    /// Ids whose Finish callback has run; only the keys are read.
    /// </summary>
    static readonly ConcurrentDictionary<string, bool> finished = new ConcurrentDictionary<string, bool>();

    // download URL [DST [MD5]] [next] | download NAME (a bundle under DOWNLOAD_DIR) | download pause|continue|stop ID | download wait [ID] (all but the paused) | download
    public static string Download(string[] a)
    {
        if (a.Length == 0) return Flush(string.Join("\n", started.Values.Select(d => $"{d.Id} {d.CurrentState} {d.CurrentSize}/{d.TotalSize}")));
        switch (a[0])
        {
            // Need throws ArgumentException for an unknown id, and a missing id throws
            // IndexOutOfRangeException; GameHost.Run turns both into an "error:" line.
            case "pause": Need(a[1]).Pause(); return Flush();
            case "continue": Need(a[1]).Continue(); return Flush();
            case "stop": Need(a[1]).Stop(); return Flush();
            case "wait":
                // Polls every 10 ms for at most 10 seconds. With an id it waits until that
                // download's Finish has run; without one it waits until each started download is
                // finished or paused. On timeout it returns anyway with whatever lines arrived.
                for (Stopwatch w = Stopwatch.StartNew(); w.Elapsed.TotalSeconds < 10 && (a.Length > 1 ? !finished.ContainsKey(Need(a[1]).Id) : started.Values.Any(d => !finished.ContainsKey(d.Id) && d.CurrentState != State.Paused));) Thread.Sleep(10);
                return Flush();
        }
        // A trailing "next" is stripped before the other arguments are read, so "download URL
        // next" leaves a single argument.
        bool next = a[a.Length - 1] == "next";
        if (next) a = a.Take(a.Length - 1).ToArray();
        IDownloader dl;
        if (a[0].Contains("://"))
        {
            // The id is DST when given, else the file name taken from the URL. DST is also the
            // path under DownloadManager.DIR; an absent DST or MD5 is passed as "".
            string id = a.Length > 1 ? a[1] : DownloadManager.GetFileNameWithExt(a[0]);
            // Clears the id's quarter and finished mark before starting, so an earlier run under
            // the same id neither hides this run's progress nor ends its `wait` early.
            Forget(id);
            dl = DownloadManager.Instance.Download(id, a[0], a.Length > 1 ? Path.Combine(DownloadManager.DIR, a[1]) : "", a.Length > 2 ? a[2] : "", next, Finish, Progress);
        }
        else
        {
            dl = new SingleDownloader(a[0]);
            Forget(dl.Id);
            DownloadManager.Instance.Download(dl, Finish, Progress);
        }
        started[dl.Id] = dl;
        return Flush($"[download] {dl.Id} {dl.CurrentState}");
    }

    static IDownloader Need(string id)
    {
        if (!started.TryGetValue(id, out IDownloader d)) throw new System.ArgumentException("no download " + id);
        return d;
    }

    static void Forget(string id) { quarters[id] = 0; finished.TryRemove(id, out _); }

    static void Finish(IDownloader d)
    {
        // The line is queued before the finished mark is set. A `wait` that sees the mark
        // therefore always finds this line already in the queue for its Flush.
        events.Enqueue($"[download] {d.Id} {d.CurrentState} {d.CurrentSize}/{d.TotalSize}");
        finished[d.Id] = true;
    }

    static void Progress(IDownloader d)
    {
        // The quarter is floor(progress × 4): 0.6 gives 2, reported as "50%". Only a rise below 4
        // is reported, leaving 100% to Finish. TryUpdate against the value just read makes
        // concurrent callbacks for the same quarter report once.
        int q = (int)(d.Progress * 4), last = quarters.GetOrAdd(d.Id, 0);
        if (q > last && q < 4 && quarters.TryUpdate(d.Id, q, last)) events.Enqueue($"[download] {d.Id} {q * 25}%");
    }

    // The callbacks' lines so far, then the command's own.
    static string Flush(string last = "")
    {
        // The command's own line goes in last, so it follows every callback line already queued.
        // Empty strings, including the default, are skipped while draining.
        events.Enqueue(last);
        string s = "";
        while (events.TryDequeue(out string e)) if (e.Length > 0) s += e + "\n";
        return s.TrimEnd('\n');
    }

    // bundle NAME (an asset name, or NAME/ASSET an original path) | bundle print PATH | bundle test | bundle release NAME | bundle unload
    // The loader's list, which the prefab's inspector would hold, gets every asset of each bundle in the download folder.
    public static string Bundle(string[] a)
    {
        AssetBundleLoader loader = AssetBundleLoader.Instance;
        // Each .assetbundle or .unity3d file in the download folder is read as text, one asset
        // name per line. With no folder, nothing is registered.
        foreach (string file in Directory.Exists(DownloadManager.DIR) ? Directory.GetFiles(DownloadManager.DIR) : new string[0])
        {
            string ext = Path.GetExtension(file);
            if (ext != ".assetbundle" && ext != ".unity3d") continue;
            // Blank lines and names the loader already knows are skipped, so repeated commands
            // keep the first registration. For example, a line "Ship_1" in "ships.assetbundle"
            // gives name "Ship_1" and original path "ships/Ship_1".
            foreach (string asset in File.ReadAllLines(file).Select(s => s.Trim()).Where(s => s.Length > 0 && !loader.Exists(s)))
                loader.AddOrUpdate(new AssetBundleData
                {
                    name = asset, originalPath = Path.GetFileNameWithoutExtension(file) + "/" + asset, assetBundleName = Path.GetFileName(file),
                    assetBundleType = ext == ".unity3d" ? AssetBundleType.Scene : AssetBundleType.Asset,
                    size = new FileInfo(file).Length.ToString(), md5 = SingleDownloader.GetMd5Hash(file),
                });
        }
        string told = "";
        // Collects the loader's callback lines. Any that fire after the three frames below go into
        // a string that is no longer read.
        AssetBundleLoader.AssetBundleCallback callback = (e, d) => told += $"[bundle] {e} {d.name} ({d.assetBundleName})\n";
        switch (a[0])
        {
            case "print": new GameObject("AssetBundlePrinter").AddComponent<AssetBundlePrinter>().path = a[1]; break;
            case "test": new GameObject("AssetBundleTest").AddComponent<AssetBundleTest>(); break;
            case "release": loader.Release(a[1]); break;
            case "unload": loader.Unload(); break;
            default:
                if (!loader.Exists(a[0])) return "[bundle] no " + a[0];
                // A slash means an original path such as "ships/Ship_1"; otherwise the lookup is
                // by asset name.
                if (a[0].Contains('/')) loader.InstantiateByPath<GameObject>(a[0], callback);
                else loader.InstantiateByName<GameObject>(a[0], callback);
                break;
        }
        // Three frames let the loader, printer or test do their work and fire callbacks before the
        // collected lines are returned.
        Player.Frames(3);
        return told.TrimEnd('\n');
    }
}
