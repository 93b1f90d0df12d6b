/*
 * Plain data holder for one shipping channel; CreateOrder fills only Id and Name from the
 * downloaded channel list.
 */
namespace JSON.GTA.Logistics.ZALVILIN
{
    public class Channel
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string PostAccountId { get; set; }

        public string PostAccountName { get; set; }

        public string PostAccountAddress { get; set; }

        public string ReturnPostOffice { get; set; }
    }
}
