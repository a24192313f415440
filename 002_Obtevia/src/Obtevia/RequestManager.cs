using System.Collections.Generic;

namespace Obtevia
{
    /// <summary>
    /// Keeps the web request clients of the process, so their trackers can be driven in one place
    /// and their statistics summed. There is no instance until a host creates one; clients created
    /// before that are simply not registered.
    /// </summary>
    public class RequestManager
    {
        private static RequestManager _instance;
        private readonly List<WebRequestClient> _clients = new List<WebRequestClient>();

        public static RequestManager GetInstance() => _instance;

        public static RequestManager CreateInstance()
        {
            lock (typeof(RequestManager))
                return _instance ??= new RequestManager();
        }

        public void AddClient(WebRequestClient client)
        {
            if (client == null)
                return;
            lock (_clients)
            {
                if (!_clients.Contains(client))
                    _clients.Add(client);
            }
        }

        public bool RemoveClient(WebRequestClient client)
        {
            lock (_clients)
                return _clients.Remove(client);
        }

        /// <summary>
        /// One tracker cycle of every client: finished requests are dropped, failed ones resent and
        /// postponed ones started when there is room.
        /// </summary>
        public void Update()
        {
            WebRequestClient[] clients;
            lock (_clients)
                clients = _clients.ToArray();
            foreach (var client in clients)
                client.VerifyRequestsStatus();
        }

        /// <summary>
        /// The request statistics of all registered clients added up; all zero without an instance.
        /// </summary>
        public static StatMonitor.QWebRequestStat GetStat()
        {
            var stat = new StatMonitor.QWebRequestStat();
            var instance = _instance;
            if (instance == null)
                return stat;
            lock (instance._clients)
            {
                foreach (var client in instance._clients)
                    stat.Add(client.GetStat());
            }
            return stat;
        }
    }

    /// <summary>
    /// A web request client that sends log messages, each as one request built by the host's
    /// implementation of CreateRequest.
    /// </summary>
    public abstract class LogMessageWebRequestClient : WebRequestClient
    {
        public bool SendRequest(LogMessage message)
        {
            var request = CreateRequest(message);
            return request != null && SendRequest(request, new RequestTraits());
        }

        protected abstract QWebRequest CreateRequest(LogMessage message);
    }
}
