/*
 * Starts each download on a thread-pool task that streams the response body into savePath. The
 * task records the total, progress, done flag and error on the handle. Update runs every frame on
 * the main thread and turns those fields into callbacks: the total once, the progress every frame,
 * then either the error or the saved path. StopDownload cancels a download and drops its entry, so
 * none of its later callbacks run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace PririTo
{
    /// <summary>
    /// Downloads files in the background and hands the progress, the length and the saved path to
    /// each handle's callbacks in Update.
    /// </summary>
    public class DownloadHelper : MonoSingleton<DownloadHelper>
    {
        /// <summary>
        /// One client is shared by every download.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();
        private Dictionary<string, (DownloadHandle handle, CancellationTokenSource cancel)> downloads =
            new Dictionary<string, (DownloadHandle, CancellationTokenSource)>();

        /// <summary>
        /// Null when the URL is already being downloaded.
        /// </summary>
        public DownloadHandle StartDownload(string url, string savePath)
        {
            // Downloads are keyed by URL. Once a URL finishes or is stopped, its entry is gone and
            // it can start again.
            if (downloads.ContainsKey(url))
                return null;
            var handle = new DownloadHandle(url, savePath);
            var cancel = new CancellationTokenSource();
            downloads[url] = (handle, cancel);
            Task.Run(() => Download(handle, cancel.Token));
            return handle;
        }

        private static async Task Download(DownloadHandle h, CancellationToken token)
        {
            try
            {
                // ResponseHeadersRead returns as soon as the headers arrive, so the body is
                // streamed rather than buffered whole.
                using (var resp = await client.GetAsync(h.url, HttpCompletionOption.ResponseHeadersRead, token))
                {
                    // A non-success status throws here and ends up as the handle's error.
                    resp.EnsureSuccessStatusCode();
                    // A missing Content-Length leaves total at -1. Progress then stays 0 until it
                    // jumps to 1 at the end.
                    h.total = (int)(resp.Content.Headers.ContentLength ?? -1);
                    using (var src = await resp.Content.ReadAsStreamAsync())
                    using (var dst = File.Create(h.savePath))
                    {
                        var buf = new byte[81920];
                        long got = 0;
                        int n;
                        while ((n = await src.ReadAsync(buf, 0, buf.Length, token)) > 0)
                        {
                            await dst.WriteAsync(buf, 0, n, token);
                            got += n;
                            // For example, with a total of 200000 bytes, two full reads give got =
                            // 163840 and progress = 0.8192.
                            if (h.total > 0)
                                h.progress = got / (float)h.total;
                        }
                    }
                }
                h.progress = 1;
            }
            catch (Exception e)
            {
                // Cancellation from StopDownload also lands here. By then its entry has been
                // removed, so no error callback runs for it.
                h.error = e.Message;
            }
            // done is written last. When Update sees it true, the error and the final progress are
            // already set.
            h.done = true;
        }

        public void StopDownload(string url)
        {
            if (downloads.TryGetValue(url, out var d))
            {
                d.cancel.Cancel();
                downloads.Remove(url);
            }
        }

        void Update()
        {
            // Iterates over a copy because finished entries are removed inside the loop.
            foreach (var d in new List<(DownloadHandle handle, CancellationTokenSource cancel)>(downloads.Values))
            {
                DownloadHandle h = d.handle;
                // totalCb is cleared after its call so it fires only once. With no Content-Length,
                // it never fires.
                if (h.total >= 0 && h.totalCb != null)
                {
                    h.totalCb(h.total);
                    h.totalCb = null;
                }
                // Progress is reported every frame, even when unchanged, including the frame on
                // which the download finishes.
                h.progressCb?.Invoke(h.progress);
                if (!h.done)
                    continue;
                // The entry is removed before the callbacks run, so a callback can start the same
                // URL again.
                downloads.Remove(h.url);
                if (h.error != null)
                {
                    Debug.LogError("Download " + h.url + " failed: " + h.error);
                    h.errorCb?.Invoke(h.error);
                }
                else
                    h.completeCb?.Invoke(h.savePath);
            }
        }
    }
}
