/*
 * Row type for a query joining attribute and group ids to their names.
 */
using SQLite;

namespace  PriceMatrix
{
    public class AttributesId2StringInfo
    {
        public int id_attribute_group { get; set; }
        public int id_attribute { get; set; }
        public string group_name { get; set; }
        public string attribute_name { get; set; }
    }
}
