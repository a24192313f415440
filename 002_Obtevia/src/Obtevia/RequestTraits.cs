/*
 * Holds a request's priority and counts its send attempts; every CanSendRequest call increments
 * the count and refuses once it exceeds the given maximum.
 */
namespace Obtevia
{
    public class RequestTraits
    {
        public enum Priority
        {
            Low,
            Medium,
            High,
            Urgent
        }
        
        private int _nbAttemptsToSend;
        public Priority RequestPriority = Priority.Medium;

        public bool CanSendRequest(int maxNumberSending)
        {
            _nbAttemptsToSend++;
            return (_nbAttemptsToSend <= maxNumberSending);
        }
    }
}
