namespace PirateKings.Input
{
    public class InputLockRequest
    {
        // A priority lock keeps its mode over the locks taken after it.
        public InputLockRequest(InputMode inputMode, string owner, string reason, bool isPriority = false)
        {
            InputMode = inputMode;
            Owner = owner;
            Reason = reason;
            IsPriority = isPriority;
        }

        public InputMode InputMode { get; }
        public string Owner { get; }
        public string Reason { get; }
        public bool IsPriority { get; }
    }
}
