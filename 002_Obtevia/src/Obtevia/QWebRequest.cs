/*
 * Base for a transport-specific request that carries a body and a target URI; subclasses add
 * headers, customise the request and report its live status, which a stored override status can
 * mask.
 */
using System;
using System.Collections.Generic;

namespace Obtevia
{
    public abstract class QWebRequest : IDisposable
    {
        public enum Status
        {
            New,
            Success,
            InProgress,
            Error,
            NullRequest
        }

        public byte[] RequestData;
        public Uri RequestUrl;

        private Status? _requestStatus;

        public QWebRequest(byte[] data)
        {
            RequestData = data;
        }

        public virtual void SetRequestUri(Uri url)
        {
            RequestUrl = url;
        }

        public abstract void AddHeaders(Dictionary<string, string> headers);
        public abstract void CustomizeRequest();

        public Status GetResult()
        {
            // A stored status, such as the New set when a request is postponed, wins over the live
            // result; setting null brings back GetResultImpl.
            if (_requestStatus != null)
                return _requestStatus.Value;

            return GetResultImpl();
        }
        public void SetRequestStatus(Status? requestStatus) => _requestStatus = requestStatus;
        public abstract Status GetResultImpl();

        public abstract void Dispose(bool disposing);
        public abstract void Dispose();
    }
}
