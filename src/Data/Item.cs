using System.Linq;

namespace Reports.Data
{
    public class Item
    {
        public string ItemType { get; set; }
        public int StatisticsGroup { get; set; }

        /// <summary>
        /// An item number missing from the item table gives an Item with StatisticsGroup 0 and no
        /// ItemType, which the reports classify as Unknown; callers use the result without a null
        /// check.
        /// </summary>
        public static Item GetSingle(string itemNo)
        {
            return Database.Query(
                "SELECT item_type, statistics_group FROM item WHERE item_no = $1",
                r => new Item {ItemType = r[0] as string, StatisticsGroup = r.GetInt32(1)},
                itemNo).FirstOrDefault() ?? new Item();
        }
    }
}
