/*
 * Wraps DownloadHelper and LocalLoadHelper behind one loading interface. Web downloads are tracked
 * in allWebReqs by URL. A repeat request for a URL already in flight appends its callbacks to the
 * existing NetReq instead of starting a second download. When the download ends, every gathered
 * callback runs and the entry is dropped. The list overloads start one load per item and fold each
 * item's progress into an overall fraction, while local loads go straight to LocalLoadHelper with
 * no de-duplication.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PririTo
{
    /// <summary>
    /// Request record whose callback lists let several callers share one load; each dispatch skips
    /// null entries.
    /// </summary>
    public class LocalReq
    {
        public string path;
        public List<Action<float>> progressCb;
        public List<Action<object>> callback;
        public List<Action<string>> errCb;

        public LocalReq(string _path, Action<float> _progressCb, Action<object> _callback, Action<string> _errCb)
        {
            path = _path;
            progressCb = new List<Action<float>>()
            {
                _progressCb
            };
            callback = new List<Action<object>>()
            {
                _callback
            };
            errCb = new List<Action<string>>()
            {
                _errCb
            };
        }

        public void OnProgress(float p)
        {
            for (int i = 0; i < progressCb.Count; i++)
            {
                if (progressCb[i] != null)
                    progressCb[i](p);
            }
        }

        public void OnComplete(string p)
        {
            for (int i = 0; i < callback.Count; i++)
            {
                if (callback[i] != null)
                    callback[i](p);
            }
        }

        public void OnError(string e)
        {
            for (int i = 0; i < errCb.Count; i++)
            {
                if (errCb[i] != null)
                    errCb[i](e);
            }
        }
    }

    public class NetReq
    {
        public string url;
        public string localPath;

        public List<Action<float>> progressCb;
        public List<Action<string>> callback;
        public List<Action<string>> errCb;

        /// <summary>
        /// Each list starts with the first caller's callback; LoadFromWeb appends later callers for
        /// the same URL.
        /// </summary>
        public NetReq(string _url, string _localPath, Action<float> _progressCb, Action<string> _callback,
            Action<string> _errCb)
        {
            url = _url;
            localPath = _localPath;
            progressCb = new List<Action<float>>()
            {
                _progressCb
            };
            callback = new List<Action<string>>()
            {
                _callback
            };
            errCb = new List<Action<string>>()
            {
                _errCb
            };
        }

        /// <summary>
        /// Unlike LocalReq, entries are called without a null check, so every callback added must
        /// be non-null.
        /// </summary>
        public void OnProgress(float p)
        {
            for (int i = 0; i < progressCb.Count; i++)
            {
                progressCb[i](p);
            }
        }

        public void OnTotal(int p)
        {
        }

        public void OnComplete(string p)
        {
            for (int i = 0; i < callback.Count; i++)
            {
                callback[i](p);
            }
        }

        public void OnError(string e)
        {
            for (int i = 0; i < errCb.Count; i++)
            {
                errCb[i](e);
            }
        }
    }

    public class LoadManager : ILoadManager, IMgr
    {
        private Dictionary<string, NetReq> allWebReqs = new Dictionary<string, NetReq>();

        public LoadManager()
        {


        }

        public void Init()
        {
        }

        /// <summary>
        /// Always ready and skippable, so Mgr moves past it in the same call that ran Init.
        /// </summary>
        public bool IsInited()
        {
            return true;
        }

        public bool CanSkip()
        {
            return true;
        }

        public void LoadFromWeb(string url, string savePath, Action<float> progressCb, Action<string> callback,
            Action<string> errCb)
        {
            PathUtils.CheckPath(savePath);
            // Both handlers look the URL up at completion time, so they reach callbacks appended
            // after the download began, then remove the entry so a later request starts afresh.
            Action<string> cb = (path) =>
            {
                allWebReqs[url].OnComplete(path);
                allWebReqs.Remove(url);
            };
            Action<string> err = (e) =>
            {
                allWebReqs[url].OnError(e);
                allWebReqs.Remove(url);
            };
            if (!allWebReqs.ContainsKey(url))
            {
                var handle = DownloadHelper.inst.StartDownload(url, savePath);
                // When StartDownload returns null nothing is recorded and none of the callbacks
                // runs.
                if (handle != null)
                {
                    // Stored before the handlers are registered because the progress and total
                    // handlers are bound to this entry's methods.
                    allWebReqs.Add(url, new NetReq(url, savePath, progressCb, callback, errCb));
                    handle.RegisteProgressBack(allWebReqs[url].OnProgress);
                    handle.RegisteReceiveTotalLengthBack(allWebReqs[url].OnTotal);
                    handle.RegisteCompleteBack(cb);
                    handle.RegisteErrorBack(err);
                }
            }
            else
            {
                allWebReqs[url].progressCb.Add(progressCb);
                allWebReqs[url].callback.Add(callback);
                allWebReqs[url].errCb.Add(errCb);
            }
        }

        public void LoadFromWeb(List<string> url, List<string> savePath, Action<float> progressCb,
            Action<List<string>> cb, Action<string> errCb)
        {
            // Both lists are matched by index, so their counts must agree.
            if (url.Count != savePath.Count)
            {
                throw new Exception("LoadFromWeb url.Length!=savePath.Length!");
            }
            int finished = 0;
            Action<string> once = (name) =>
            {
                // Maps the finished save path back to its URL by position; IndexOf returns the
                // first match, so each save path must be distinct.
                allWebReqs.Remove(url[savePath.IndexOf(name)]);
                finished++;
                if (finished >= url.Count)
                {
                    // cb receives savePath in the caller's order, not completion order.
                    cb(savePath);
                }
            };

            Action<float> savePc = (progress) =>
            {
                // Overall progress is finished items plus the current item's share: with 4 URLs, 1
                // finished and an item at 0.5 this gives 1/4 + 0.5/4 = 0.375.
                progressCb(finished / (float) url.Count + progress * 1f / url.Count);
            };
            for (int i = 0; i < url.Count; i++)
            {
                PathUtils.CheckPath(savePath[i]);
                LoadFromWeb(url[i], savePath[i], savePc, once, errCb);
            }
        }

        public void StopLoadFromWeb(string url)
        {
            DownloadHelper.inst.StopDownload(url);
            allWebReqs.Remove(url);
        }

        public void StopLoadFromWeb(List<string> urls)
        {
            for (int i = 0; i < urls.Count; i++)
            {
                StopLoadFromWeb(urls[i]);
            }
        }

        public void LoadFromLocal(string path, eAssetType type, Action<float> progressCb, Action<object> cb,
            Action<string> errorCb)
        {
            Debug.Log(path);
            LocalLoadHelper.inst.StartLoad(path, type, cb, progressCb, errorCb);
        }

        public void LoadFromLocal(List<string> path, List<eAssetType> types, Action<float> progressCb,
            Action<List<object>> cb, Action<string> errCb)
        {
            List<object> objList = new List<object>();
            int finished = 0;
            for (int i = 0; i < path.Count; i++)
            {
                LocalLoadHelper.inst.StartLoad(path[i], types[i], obj =>
                {
                    // Objects are appended in completion order, which may differ from path order;
                    // types is indexed like path and needs at least as many entries.
                    objList.Add(obj);
                    finished++;
                    if (finished >= path.Count && cb != null)
                    {
                        cb(objList);
                    }
                }, p => { progressCb(finished / (float) path.Count + p * 1f / path.Count); }, errCb);
            }
        }

        public void StopLoadFromLocal(string path)
        {
            LocalLoadHelper.inst.StopLocalLoad(path);
        }

        public void StopLoadFromLocal(List<string> paths)
        {
            for (int i = 0; i < paths.Count; i++)
            {
                StopLoadFromLocal(paths[i]);
            }
        }

        /// <summary>
        /// Stops every DownloadHelper coroutine; allWebReqs entries are left in place.
        /// </summary>
        public void Dispose()
        {
            DownloadHelper.inst.StopAllCoroutines();
        }
    }
}
