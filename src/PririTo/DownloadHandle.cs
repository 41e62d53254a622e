/*
 * Holds the state shared by one download. The worker task writes the volatile progress, total,
 * done and error fields, and DownloadHelper's Update reads them on the main thread and runs the
 * registered callbacks.
 */
using System;

namespace PririTo
{
    /// <summary>
    /// One running download. DownloadHelper reports to it on the main thread.
    /// </summary>
    public class DownloadHandle
    {
        public readonly string url;
        public readonly string savePath;
        internal Action<float> progressCb;
        internal Action<int> totalCb;
        internal Action<string> completeCb;
        internal Action<string> errorCb;
        internal volatile float progress;
        /// <summary>
        /// -1 means the length is not known yet, or the server sent no Content-Length.
        /// </summary>
        internal volatile int total = -1;
        internal volatile bool done;
        internal volatile string error;

        public DownloadHandle(string _url, string _savePath)
        {
            url = _url;
            savePath = _savePath;
        }

        public void RegisteProgressBack(Action<float> cb)
        {
            // Callbacks are combined with +=, so each registration is kept and all of them run.
            progressCb += cb;
        }

        public void RegisteReceiveTotalLengthBack(Action<int> cb)
        {
            totalCb += cb;
        }

        public void RegisteCompleteBack(Action<string> cb)
        {
            completeCb += cb;
        }

        public void RegisteErrorBack(Action<string> cb)
        {
            errorCb += cb;
        }
    }
}
