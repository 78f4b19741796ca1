/*
 * One gift as data: its id, the valuables and amounts it holds, its sender, whether it came from a
 * friend or a tournament, and whether it has been claimed.
 */
using System.Collections.Generic;

namespace Web_Service.ServerObjects.DataObjects
{
    public class GiftData
    {
        public enum SourceType
        {
            Friend,
            Tournament
        }

        public string GiftId { get; set; }
        public List<GiftValuableAmountData> Valuables { get; set; }
        public GiftSenderData From { get; set; }
        public SourceType Source { get; set; }
        public bool IsClaimed { get; set; }
    }
}
