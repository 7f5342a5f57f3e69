/*
 * An immutable call outcome holding a state, a byte payload and a message, all set by the
 * constructor.
 */
using Exams.Data;

namespace Exams
{
    public class CallResult
    {
        public CallResult(State state, byte[] data, string message)
        {
            State = state;
            Data = data;
            Message = message;
        }

        public State State { get; }
        public byte[] Data { get; }
        public string Message { get; }
    }
}
