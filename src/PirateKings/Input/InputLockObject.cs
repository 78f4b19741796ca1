namespace PirateKings.Input
{
    // Handle of an active lock, given back to UnlockInput.
    public class InputLockObject
    {
        public InputLockObject(InputLockRequest request)
        {
            Request = request;
        }

        public InputLockRequest Request { get; }
    }
}
