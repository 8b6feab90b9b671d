// The downloader, the asset-bundle loader and the logger, driven by the host's download and bundle commands against a listener on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using jalriNor.Net;
using UnityEngine;
using Xunit;

public class DownloadTests : IDisposable
{
    /// <summary>
    /// The body is 3000 bytes (300 × 10), so downloads complete at 3000/3000 and are at 50% after
    /// 1500 bytes.
    /// </summary>
    static readonly byte[] body = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Repeat("0123456789", 300)));
    /// <summary>
    /// Port 0 lets the system choose a free port, which is read back for url.
    /// </summary>
    readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    /// <summary>
    /// Index N is released for /hold/N; index 0 is never used by a path.
    /// </summary>
    readonly SemaphoreSlim[] holds = Enumerable.Range(0, 6).Select(_ => new SemaphoreSlim(0)).ToArray();
    readonly string url, dir;

    public DownloadTests()
    {
        World.Start();
        dir = DownloadManager.DIR = Application.dataPath + "/Downloads/";
        listener.Start();
        url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
        DownloadManager.DOWNLOAD_DIR = url;
        System.Threading.Tasks.Task.Run(Serve);
    }

    public void Dispose()
    {
        // Every hold is freed, and more than once, so that no held response keeps "download wait"
        // from returning.
        foreach (SemaphoreSlim h in holds) h.Release(9);
        World.Run("download wait");
        listener.Stop();
    }

    // Stops with the listener, or after 20 s.
    async System.Threading.Tasks.Task Serve()
    {
        // The timer stops the listener after 20 s, which makes the accept throw and end the loop,
        // even if Dispose never runs.
        using (new Timer(_ => listener.Stop(), null, 20000, Timeout.Infinite))
            try { while (true) _ = Answer(await listener.AcceptTcpClientAsync()); } catch (Exception) { }
    }

    // /ok, /ok/NAME the body; /nolen the body with no length; /short 100 bytes of 5000; /hold/N the body once hold N is released; /ships.assetbundle a bundle; else 404.
    async System.Threading.Tasks.Task Answer(TcpClient c)
    {
        using (c)
        using (NetworkStream s = c.GetStream())
            try
            {
                string req = "";
                byte[] buf = new byte[4096];
                // The request is read until the blank line that ends its headers.
                for (int n; !req.Contains("\r\n\r\n") && (n = await s.ReadAsync(buf, 0, buf.Length)) > 0;) req += Encoding.ASCII.GetString(buf, 0, n);
                // The path is the second token of the request line.
                string path = req.Split(' ')[1];
                byte[] data = path == "/ships.assetbundle" ? Encoding.ASCII.GetBytes("Tank1\nShip2\n") : body;
                string ok = "HTTP/1.1 200 OK\r\nConnection: close\r\nContent-Length: ";
                // HTTP/1.0 with no Content-Length means the body ends when the connection closes.
                if (path == "/nolen") await Send(s, "HTTP/1.0 200 OK\r\n\r\n", body);
                else if (path == "/short") await Send(s, ok + "5000\r\n\r\n", body.Take(100).ToArray());
                else if (path.StartsWith("/hold/")) { await Send(s, ok + body.Length + "\r\n\r\n", new byte[0]); await holds[int.Parse(path.Substring(6))].WaitAsync(); await Send(s, "", body); }
                else if (path.StartsWith("/ok") || path == "/ships.assetbundle") await Send(s, ok + data.Length + "\r\n\r\n", data);
                else await Send(s, "HTTP/1.1 404 Not Found\r\nConnection: close\r\nContent-Length: 0\r\n\r\n", new byte[0]);
            }
            catch (Exception) { }
    }

    static async System.Threading.Tasks.Task Send(NetworkStream s, string head, byte[] data)
    {
        await s.WriteAsync(Encoding.ASCII.GetBytes(head));
        await s.WriteAsync(data);
    }

    static IEnumerable<ProcessThread> Threads() { return Process.GetCurrentProcess().Threads.Cast<ProcessThread>(); }

    // A thread's CPU time in ms (0 once it has ended).
    static double Cpu(ProcessThread t)
    {
        try { return t.TotalProcessorTime.TotalMilliseconds; }
        catch (Exception) { return 0; }
    }

    /// <summary>
    /// Lowercase hex, the form passed to the download command.
    /// </summary>
    static string Md5(byte[] b) { return string.Concat(MD5.HashData(b).Select(x => x.ToString("x2"))); }

    // A download writes <dst>.tmp, reports progress, checks the MD5, renames to dst and calls back; again over an existing file;
    // a comma-separated source is a MultiDownloader that reports itself complete once when its parts end together, and a body of unknown length is written whole.
    [Fact]
    public void DownloadWritesCheckedFileAndCallsBack()
    {
        SynchronizationContext.SetSynchronizationContext(null); // the workers call back on pool threads, as in the host, not through xunit's context
        string md5 = Md5(body);
        // With no name given, a file takes the URL's last segment: ok/0 becomes 0 and nolen stays
        // nolen.
        string outp = World.Run($"download {url}ok/0,{url}ok/1 m", $"download {url}ok a.txt {md5}", $"download {url}nolen", "download wait");
        // The two parts of m report one Completed between them, not one each.
        Assert.Single(Regex.Matches(outp, @"\[download\] m Completed"));
        outp += World.Run($"download {url}ok a.txt {md5}", "download wait");
        Assert.Contains("[download] a.txt 50%", outp);
        // The second download over the existing a.txt completes too, so Completed appears twice.
        Assert.Equal(2, Regex.Matches(outp, @"\[download\] a.txt Completed 3000/3000").Count);
        foreach (string f in new[] { "a.txt", "nolen", "0", "1" }) Assert.Equal(body, File.ReadAllBytes(dir + f));
        Assert.Empty(Directory.GetFiles(dir, "*.tmp"));
    }

    // A multi-file download given no MD5 (null: no check) downloads; a second caller of a running multi-file download is called back.
    [Fact]
    public void MultiDownloadWithoutMd5CallsBackItsSecondCaller()
    {
        SynchronizationContext.SetSynchronizationContext(null);
        // The first caller goes through the API with no MD5; the command then asks for the same
        // name while its parts are held.
        DownloadManager.Instance.Download("m", $"{url}hold/1,{url}hold/2", "", null);
        World.Run($"download {url}hold/1,{url}hold/2 m");
        holds[1].Release();
        holds[2].Release();
        // 6000 is the two 3000-byte parts together.
        Assert.Contains("[download] m Completed 6000/6000", World.Run("download wait m"));
        foreach (string f in new[] { "1", "2" }) Assert.Equal(body, File.ReadAllBytes(dir + f));
    }

    // A download stopped while its body is held and started again at once goes on once the stopped one has ended, and completes.
    [Fact]
    public void DownloadStoppedAndStartedAgainAtOnceCompletes()
    {
        SynchronizationContext.SetSynchronizationContext(null);
        World.Run($"download {url}hold/1 s");
        // This polls for up to 5 s until the body is held.
        for (int i = 0; i < 500 && !World.Run("download").Contains("s Downloading 0/3000"); i++) Thread.Sleep(10);
        World.Run("download stop s");
        using (new Timer(_ => holds[1].Release(), null, 300, Timeout.Infinite)) World.Run($"download {url}hold/1 s"); // the stopped one's body comes
        // Hold 1 is released twice in all: once for the stopped request's body and once for the
        // new request.
        holds[1].Release();
        string list = "";
        for (int i = 0; i < 500 && !(list = World.Run("download")).Contains("s Completed"); i++) Thread.Sleep(10);
        Assert.Contains("s Completed 3000/3000", list);
        Assert.Equal(body, File.ReadAllBytes(dir + "s"));
        Assert.False(File.Exists(dir + "s.tmp"));
    }

    // At most 3 at once, the rest wait and `next` jumps the queue; a paused download holds, without spinning, until continued; a stopped one leaves nothing.
    [Fact]
    public void QueueThreeAtOncePauseContinueStop()
    {
        // h1 to h3 fill the three slots. w5 asks for next, so it is queued ahead of w4.
        World.Run($"download {url}hold/1 h1", $"download {url}hold/2 h2", $"download {url}hold/3 h3", $"download {url}hold/4 w4", $"download {url}hold/5 w5 next");
        string list = World.Run("download");
        Assert.Contains("w4 Idle", list);
        Assert.Contains("w5 Idle", list);
        World.Run("download pause h2", "download stop h3");
        // Releasing h3's body lets its stopped worker end and free the slot.
        holds[3].Release();
        list = World.Run("download wait h3", "download");
        Assert.Matches("h3 (Idle|Error) ", list);
        // w5 takes the freed slot before w4.
        Assert.Contains("w5 Downloading", list);
        Assert.Contains("w4 Idle", list);
        foreach (int i in new[] { 1, 2, 4, 5 }) holds[i].Release();
        list = World.Run("download wait w4", "download");
        Assert.Contains("h2 Paused", list);
        Assert.False(File.Exists(dir + "h2"));
        // CPU time per thread is taken over one second. Threads new since the first snapshot count
        // from 0, and ended ones read 0. Over 500 ms means a thread was spinning.
        Dictionary<int, double> was = Threads().ToDictionary(t => t.Id, Cpu);
        Thread.Sleep(1000);
        Assert.DoesNotContain(Threads(), t => Cpu(t) - was.GetValueOrDefault(t.Id) > 500); // no thread kept busy
        Assert.Contains("h2 Completed", World.Run("download continue h2", "download wait", "download"));
        foreach (string f in new[] { "h1", "h2", "w4", "w5" }) Assert.Equal(body, File.ReadAllBytes(dir + f));
        Assert.False(File.Exists(dir + "h3") || File.Exists(dir + "h3.tmp"));
    }

    // A wrong MD5 (also one of a multi-file download's), a missing file and a body that ends early all fail and leave neither dst nor .tmp;
    // Logger.E prints the error, Logger.D the message with its caller's file, line and method.
    [Fact]
    public void FailedDownloadsLeaveNoFileAndAreLogged()
    {
        // "0123" is a wrong MD5. pack is given one MD5 per part, comma-separated like its sources.
        string outp = World.Output($"download {url}ok bad.txt 0123", $"download {url}none gone.txt", $"download {url}short short.txt", $"download {url}ok,{url}nolen pack 0123,4567", "download wait");
        string list = World.Run("download");
        Assert.Contains("bad.txt ErrorMd5", list);
        Assert.Contains("gone.txt Error", list);
        Assert.Contains("short.txt Error", list);
        Assert.Contains("pack Error", list);
        Assert.Empty(Directory.GetFiles(dir));
        Assert.Contains("System.Net.WebException: The remote server returned an error: (404)", outp);
        // Logger.D's line carries the file, line and method of its caller.
        Assert.Matches(@"done:http://127\.0\.0\.1:\d+/none:Error,\n File:\S*SingleDownloader\.cs, Line:\d+, Method:OnDownloadCompleted", outp);
    }

    // Bundles fetched from DOWNLOAD_DIR are loaded and instantiated by name and by path, by AssetBundleTest and AssetBundlePrinter;
    // a listed bundle that is gone reports Error; Release and Unload unload them, and they load again after.
    [Fact]
    public void BundlesLoadInstantiateAndUnload()
    {
        World.Run("download ships", "download wait");
        // A bundle here is a text file naming its assets one per line, as the served
        // ships.assetbundle is.
        File.WriteAllText(dir + "cargo.assetbundle", "Terrain_Cargo_2-Cargo_1\n");
        File.WriteAllText(dir + "gone.assetbundle", "Boat\n");
        Assert.Equal("[bundle] Loaded Tank1 (ships.assetbundle)", World.Run("bundle Tank1"));
        Assert.Equal("[bundle] Loaded Ship2 (ships.assetbundle)", World.Run("bundle ships/Ship2"));
        World.Run("bundle test");
        foreach (string n in new[] { "Tank1", "Ship2", "Terrain_Cargo_2-Cargo_1" }) Assert.NotNull(World.Find(n + "(Clone)"));
        Assert.Contains("Ship2:UnityEngine.GameObject", World.Output("bundle print Downloads/ships.assetbundle"));
        // gone.assetbundle was listed by the test load and is deleted only now, so loading Boat
        // fails.
        File.Delete(dir + "gone.assetbundle");
        Assert.Equal("[bundle] Error Boat (gone.assetbundle)", World.Run("bundle Boat"));
        AssetBundleLoader loader = AssetBundleLoader.Instance;
        // Releasing Tank1 unloads its bundle only, and the cargo bundle stays loaded.
        World.Run("bundle release Tank1");
        Assert.True(loader.GetAssetBundleData("Tank1").assetBundle == null);
        Assert.Equal("[bundle] Loaded Tank1 (ships.assetbundle)", World.Run("bundle Tank1"));
        Assert.False(loader.GetAssetBundleData("Terrain_Cargo_2-Cargo_1").assetBundle == null);
        World.Run("bundle unload");
        Assert.True(loader.GetAssetBundleData("Terrain_Cargo_2-Cargo_1").assetBundle == null);
        Assert.Equal("[bundle] Loaded Ship2 (ships.assetbundle)", World.Run("bundle ships/Ship2"));
    }
}
