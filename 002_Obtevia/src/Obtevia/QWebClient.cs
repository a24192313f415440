/*
 * Throttles outgoing web requests. SendRequest spends one of the request's send attempts, then
 * either sends it at once through SendRequestImpl or, when too many requests are active, hands it
 * to a WebRequestTracker to wait. Repeated VerifyRequestsStatus calls let the tracker poll results
 * and resend due requests back through SendRequest, so subclasses supply both the transport and
 * CloneRequest.
 */
namespace Obtevia
{
    public class QWebClientSettings
    {
        public int MaxNumberSending = 25;
        public int? Timeout;
        public int MaxActiveRequestCount = 25;
        public int ReportRequestPeriod = 500;
    }

    public abstract class WebRequestClient
    {
        private WebRequestTracker _tracker;
        protected QWebClientSettings ClientSetting = new QWebClientSettings();

        public WebRequestClient()
        {
            _tracker = new WebRequestTracker(ClientSetting.ReportRequestPeriod);
        }

        public bool SendRequest(QWebRequest request, RequestTraits requestSetting)
        {
            // Every call counts as an attempt, including resends made by the tracker; with
            // MaxNumberSending 25, the 26th call returns false and the request is not queued.
            if (!requestSetting.CanSendRequest(ClientSetting.MaxNumberSending))
                return false;

            if (_tracker.GetActiveRequestCount() < ClientSetting.MaxActiveRequestCount)
            {
                SendRequestImpl(request);
                _tracker.AddActiveRequest(request, requestSetting);
            }
            else
            {
                _tracker.AddPostponedRequest(request, requestSetting);
            }

            return true;
        }

        public void SetClientSetting(QWebClientSettings setting)
        {
            ClientSetting = setting;
            // Keeps the tracker's frame cycle in step with the new period, since the constructor
            // built the tracker from the default settings.
            _tracker.ReportedFrame = setting.ReportRequestPeriod;
        }

        public bool HasRequests()
        {
            return _tracker.GetRequestCount() > 0;
        }

        public bool VerifyRequestsStatus()
        {
            return _tracker.VerifyRequestsStatus(this);
        }

        public void ResetRequests()
        {
            _tracker.ResetRequests();
        }

        public StatMonitor.QWebRequestStat GetStat()
        {
            return _tracker.Stat;
        }

        public abstract QWebRequest CloneRequest(QWebRequest request);
        protected abstract void SendRequestImpl(QWebRequest request);
    }
}
