/*
 * Queue with its live counters as read from JSON, plus EQueueType, which turns the type string
 * into a QueueTypeEnum on demand.
 */
namespace PhoneBar.Model
{
    public class Queue
    {
        public int id { get; set; }
        public string name { get; set; }
        public string type { get; set; }

        public int waiting { get; set; }
        public int talking { get; set; }
        public int total { get; set; }
        public int answered { get; set; }
        public int sumDuration { get; set; }
        public int sumHoldTime { get; set; }
        public int sumBillable { get; set; }
        public int unmanaged { get; set; }

        private QueueTypeEnum _eQueueType;

        /// <summary>
        /// While the cached field is still 0, the enum's default, this upper-cases type and parses
        /// it by member name; for example "abc" is looked up as "ABC". An empty or unmatched type
        /// makes Enum.Parse throw.
        /// </summary>
        public QueueTypeEnum EQueueType
        {
            get
            {
                var contact = (type?? string.Empty).ToUpper();

                if (_eQueueType == 0)
                {
                    _eQueueType = (QueueTypeEnum)System.Enum.Parse(typeof(QueueTypeEnum), contact);
                }

                return _eQueueType;
            }
        }
    }
}
