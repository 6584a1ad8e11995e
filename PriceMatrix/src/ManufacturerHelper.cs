/*
 * Keeps manufacturer rows from the SQLite table in two in-memory maps, one keyed by normalized
 * name and one by id. Init fills them, and Add inserts a new row and registers it in both, so name
 * lookups can fall back to creating a record. ManufacturersByPriceGet filters the id map down to
 * the manufacturers a price's products refer to.
 */
using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace PriceMatrix {
  public class ManufacturerHelper {
    public void Init() {
      Name2Man = new Dictionary<string, Manufacturer>();
      Id2Man = new Dictionary<int, Manufacturer>();
      TableQuery<Manufacturer> mans = DbHelper.Db.Table<Manufacturer>();
      foreach (Manufacturer m in mans) {
        Name2Man[Utils.NormalizeSku(m.Name)] = m;
        Id2Man[m.Id] = m;
      }
    }

    public Manufacturer FindByNameOrCreate(string name) {
      Manufacturer m = null;
      string normalizedName = Utils.NormalizeSku(name);
      // The lookup key is normalized, but Add stores the trimmed original name.
      if (!Name2Man.TryGetValue(normalizedName, out m)) {
        return Add(name);
      }

      return m;
    }

    public Manufacturer FindById(int id) {
      Manufacturer m = null;
      Id2Man.TryGetValue(id, out m);

      return m;
    }

    public Manufacturer Add(string name) {
      var m = new Manufacturer();
      m.Name = name.Trim();
      DbHelper.Db.Insert(m);

      Name2Man[Utils.NormalizeSku(m.Name)] = m;
      // Id is read only after Insert so that it holds any key the insert assigned.
      Id2Man[m.Id] = m;

      return m;
    }

    public Dictionary<string, Manufacturer> Name2Man = new Dictionary<string, Manufacturer>();
    public Dictionary<int, Manufacturer> Id2Man = new Dictionary<int, Manufacturer>();

    public List<Manufacturer> ManufacturersByPriceGet(Price price) {
      List<Product> prodsList = price.ProductsLoad();
      List<int> manufsIDs = prodsList.Select(p => p.ManufacturerId).Distinct().ToList();

      // Manufacturers with empty names are dropped, and product ids absent from the cache yield
      // nothing.
      return Id2Man.Where(p => manufsIDs.Contains(p.Key) && !string.IsNullOrEmpty(p.Value.Name)).Select(p => p.Value).ToList();
    }
  }
}
