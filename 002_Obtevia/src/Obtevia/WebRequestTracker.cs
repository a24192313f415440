/*
 * Keeps two lists of requests, active and postponed, for a WebRequestClient. On each
 * VerifyRequestsStatus call it advances a frame counter, polls every request's status, and decides
 * whether to drop the request, keep it waiting or resend it. Each queued request gets a random
 * send frame within the reporting period, so resends of non-urgent requests are spread across
 * frames instead of firing together. Resends go back through the client's SendRequest, which may
 * add them here again as active or postponed; statistics are reset at the start of each
 * verification.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obtevia
{
    public class WebRequestTracker
    {
        private class RequestData
        {
            public int SendFrame;
            public RequestTraits Setting;
            public QWebRequest Request;

            public RequestData(QWebRequest request)
            {
                Request = request;
            }

            public QWebRequest.Status GetRequestStatus()
            {
                // A null request reports NullRequest rather than throwing.
                return Request?.GetResult() ?? QWebRequest.Status.NullRequest;
            }

            public bool MustSendRequest(int trackerCounter)
            {
                // Urgent requests are resent on any verification; other requests are resent only
                // when the cycling counter reaches their frame.
                return (Setting.RequestPriority == RequestTraits.Priority.Urgent) ||
                    (trackerCounter == SendFrame);
            }
        }

        private List<RequestData> _activeRequestsQueue = new List<RequestData>();
        private List<RequestData> _postponedRequestsQueue = new List<RequestData>();
        private StatMonitor.QWebRequestStat _requestStat;
        /// <summary>
        /// Frame counter, advanced once per verification and kept between 0 and ReportedFrame-1.
        /// </summary>
        private int _counter;
        public int ReportedFrame = 500;
        private readonly Random _random = new Random();

        public WebRequestTracker(int reportedFrame)
        {
            ReportedFrame = reportedFrame;
        }

        public int GetActiveRequestCount()
        {
            lock (_activeRequestsQueue)
            {
                return _activeRequestsQueue.Count;
            }
        }

        public int GetPostponedRequestCount()
        {
            lock (_postponedRequestsQueue)
            {
                return _postponedRequestsQueue.Count;
            }
        }

        public int GetRequestCount()
        {
            var count = 0;
            lock (_activeRequestsQueue)
            {
                count = _activeRequestsQueue.Count;
            }
            lock (_postponedRequestsQueue)
            {
                count += _postponedRequestsQueue.Count;
            }
            return count;
        }

        public void AddActiveRequest(QWebRequest request, RequestTraits requestSetting)
        {
            var requestData = new RequestData(request);
            // Clearing the override lets GetResult report the live transport status of the request
            // just sent.
            request.SetRequestStatus(null);
            requestData.Setting = requestSetting;
            // Random.Next excludes its upper bound, so with ReportedFrame 500 the frame falls
            // between 0 and 498.
            requestData.SendFrame = _random.Next(0, ReportedFrame - 1);
            lock (_activeRequestsQueue)
            {
                _requestStat.ActiveRequestCount++;
                _requestStat.TotalRequestCount++;
                _activeRequestsQueue.Add(requestData);
            }
        }

        public void AddPostponedRequest(QWebRequest request, RequestTraits requestSetting)
        {
            var requestData = new RequestData(request);
            // Marking the request New tells verification it was never sent, so it is later sent as
            // is rather than cloned.
            request.SetRequestStatus(QWebRequest.Status.New);
            requestData.Setting = requestSetting;
            requestData.SendFrame = _random.Next(0, ReportedFrame - 1);
            lock (_postponedRequestsQueue)
            {
                _requestStat.PostponedRequestCount++;
                _requestStat.TotalRequestCount++;
                _postponedRequestsQueue.Add(requestData);
            }
        }

        public bool VerifyRequestsStatus(WebRequestClient client)
        {
            _requestStat.Reset();
            UpdateFrameCounter();

            if (GetRequestCount() == 0)
                return false;

            // Active requests are merged into the postponed list so a single pass classifies all
            // of them; the active lock is always taken before the postponed lock.
            lock (_activeRequestsQueue)
            {
                lock (_postponedRequestsQueue)
                {
                    _postponedRequestsQueue.AddRange(_activeRequestsQueue);
                    _activeRequestsQueue.Clear();
                }
            }

            var newActiveRequestsQueue = new List<RequestData>();
            var completedRequestsQueue = new List<RequestData>();
            var newPostponedRequestsQueue = new List<RequestData>();

            lock (_postponedRequestsQueue)
            {
                foreach (RequestData requestData in _postponedRequestsQueue)
                {
                    var status = requestData.GetRequestStatus();

                    if (status == QWebRequest.Status.Success)
                    {
                        // A finished request is disposed, leaves both lists and is counted in
                        // DroppedRequest.
                        _requestStat.DroppedRequest++;
                        requestData.Request.Dispose();
                    }
                    else if (status == QWebRequest.Status.InProgress)
                        completedRequestsQueue.Add(requestData);
                    else
                    {
                        // New, Error and NullRequest requests reach this branch; only Error adds
                        // to FailedRequest.
                        if (status == QWebRequest.Status.Error)
                            _requestStat.FailedRequest++;

                        if (requestData.MustSendRequest(_counter))
                        {
                            // We keep the original request in case its status is New.
                            var oldRequest = requestData.Request;
                            // A request that was sent but did not succeed is replaced by a fresh
                            // clone and the old object is disposed, while a New request is reused
                            // unchanged.
                            requestData.Request = (status == QWebRequest.Status.New)
                                ? requestData.Request : client.CloneRequest(requestData.Request);
                            if (!ReferenceEquals(oldRequest, requestData.Request))
                                oldRequest?.Dispose();
                            newActiveRequestsQueue.Add(requestData);
                        }
                        else
                            newPostponedRequestsQueue.Add(requestData);
                    }
                }
                // Only requests not yet due stay postponed; due requests are added again by the
                // SendRequest calls below.
                _postponedRequestsQueue.Clear();
                _postponedRequestsQueue.AddRange(newPostponedRequestsQueue);
            }

            if (completedRequestsQueue.Any())
            {
                lock (_activeRequestsQueue)
                {
                    // Requests still in progress go back to the active list.
                    _activeRequestsQueue.AddRange(completedRequestsQueue);
                }
            }

            foreach (RequestData requestData in newActiveRequestsQueue)
            {
                // SendRequest spends another attempt; a refused request is no longer in either
                // list and is counted as dropped.
                if (!client.SendRequest(requestData.Request, requestData.Setting))
                    _requestStat.DroppedRequest++;
            }
            // True while any request remains active or postponed.
            return GetRequestCount() > 0;
        }

        public void ResetRequests()
        {
            lock (_activeRequestsQueue)
            {
                _activeRequestsQueue.Clear();
            }
            lock (_postponedRequestsQueue)
            {
                _postponedRequestsQueue.Clear();
            }
        }

        private void UpdateFrameCounter()
        {
            _counter++;
            // With ReportedFrame 500, the counter goes 1, 2, up to 499, then wraps to 0.
            if (_counter == ReportedFrame)
                _counter = 0;
        }

        public StatMonitor.QWebRequestStat Stat
        {
            get { return _requestStat; }
        }
    }
}
