using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace PriceMatrix
{
    /// <summary>
    /// One price list; other tables refer to it by PriceId.
    /// </summary>
    public class Price
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// The products of this price, read from the database on each call.
        /// </summary>
        public List<Product> ProductsLoad()
        {
            return DbHelper.Db.Table<Product>().Where(p => p.PriceId == Id).ToList();
        }
    }
}
