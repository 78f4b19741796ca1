/*
 * An amount paired with a text description, both settable.
 */
namespace Web_Service.ServerObjects.DataObjects
{
    public class ActionInfo
    {
        public int Amount { get; set; }
        public string Description { get; set; }
    }
}
