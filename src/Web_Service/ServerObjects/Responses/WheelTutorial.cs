namespace Web_Service.ServerObjects.Responses
{
    // The wheel tutorial a new player has still to finish, and the spins its end gives.
    public class WheelTutorial
    {
        public int WheelTutorialEndSpins { get; set; }
    }
}
