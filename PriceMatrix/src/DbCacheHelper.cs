/*
 * Keeps in-memory maps from names, normalized by Utils.NormalizeSku, to database ids for features,
 * feature values, attribute groups and attributes, plus the attribute rows of one price's
 * products. Init fills every map through DbHelper.Db and must run before the lookup methods;
 * without it the maps are empty and those methods insert rows for names that already exist. Each
 * IdGet method checks its map first and, on a miss, inserts the needed rows and records the new
 * id, so later calls with the same name return the same id. The maps belong to one instance, so
 * ids inserted through another instance are not seen here.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PriceMatrix
{
    public class DbCacheHelper
    {
        /// <summary>
        /// Normalized feature name to id_feature, filled by FeaturesInit and extended by
        /// FeatureIdGet.
        /// </summary>
        Dictionary<string,int> _feature2Id = new Dictionary<string, int>();
        Dictionary<string,int> _attributeGroup2Id = new Dictionary<string, int>();
        
        /// <summary>
        /// Keyed first by id_feature, then by normalized value text, giving id_feature_value; an
        /// inner map is created the first time its feature is seen.
        /// </summary>
        Dictionary<int, Dictionary<string,int>> _featureId2DicValue2Id = new Dictionary<int, Dictionary<string, int>>();
        Dictionary<int, Dictionary<string,int>> _attributeGroupId2DicValue2Id = new Dictionary<int, Dictionary<string, int>>();

        public ManufacturerHelper _manHelper = new ManufacturerHelper();
        Price _price = null;

        /// <summary>
        /// Only holds products of _price, because product_attributeLoad filters by its Id.
        /// </summary>
        public Dictionary<int, List<product_attribute>> _idProduct2ListAttributes = new Dictionary<int, List<product_attribute>>();
        /// <summary>
        /// Keyed by id_product_attribute; the whole table is loaded, with no price filter.
        /// </summary>
        public Dictionary<int, List<product_attribute_combination>> _idProductAttribute2ListProduct_attribute_combination = new Dictionary<int, List<product_attribute_combination>>();
        /// <summary>
        /// id_attribute to group and attribute names; when several joined rows share an attribute
        /// id, the last one read wins.
        /// </summary>
        public Dictionary<int, AttributesId2StringInfo> _id2AttributeInfo = new Dictionary<int, AttributesId2StringInfo>();

        public DbCacheHelper(Price price)
        {
            _price = price;

        }

        /// <summary>
        /// Run it once per instance: a second call adds the product_attribute and combination rows
        /// to their lists again, while the name maps are only overwritten.
        /// </summary>
        public void Init()
        {
            AttributesId2StringInit();

            _manHelper.Init();
            FeaturesInit();
            FeatureValuesInit();

            AttributeGroupInit();
            AttributesInit();

            product_attributeLoad();
            product_attribute_combinationLoad();

        }

        void product_attribute_combinationLoad()
        {
            foreach (var pac in DbHelper.Db.Table<product_attribute_combination>())
            {
                List<product_attribute_combination> pacs;
                if(!_idProductAttribute2ListProduct_attribute_combination.TryGetValue(pac.id_product_attribute, out pacs))
                {
                    pacs = new List<product_attribute_combination>();
                    _idProductAttribute2ListProduct_attribute_combination[pac.id_product_attribute] = pacs;
                }
                pacs.Add(pac);

            }
        }

        void product_attributeLoad()
        {

            string sql = @"
SELECT product_attribute.* FROM Product
INNER JOIN product_attribute 
ON Product.Id = product_attribute.id_product

WHERE 
Product.PriceId = ? 
";
            // The price id is bound to the ? parameter as a string; a null price passed to the
            // constructor makes this line throw.
            var pas = DbHelper.Db.Query<product_attribute>(sql, _price.Id.ToString()).ToList();
            foreach (var pa in pas)
            {
                List<product_attribute> productAttributes;
                if (!_idProduct2ListAttributes.TryGetValue(pa.id_product, out productAttributes))
                {
                    productAttributes = new List<product_attribute>();
                    _idProduct2ListAttributes[pa.id_product] = productAttributes;
                }
                productAttributes.Add(pa);

            }

        }

        void AttributesId2StringInit()
        {

            string sql = @"select attribute_group.id_attribute_group, attribute_group_lang.name as group_name, attribute.id_attribute, attribute_lang.name as attribute_name 
from attribute_group
inner join attribute
ON attribute_group.id_attribute_group = attribute.id_attribute_group
inner join attribute_group_lang
ON  attribute_group_lang.id_attribute_group = attribute_group.id_attribute_group
inner join attribute_lang
ON attribute_lang.id_attribute = attribute.id_attribute";


            var infos = DbHelper.Db.Query<AttributesId2StringInfo>(sql);

            foreach(var info in infos)
            {
                // Later rows overwrite earlier ones, so with several language names per attribute
                // or group only the last row read is kept.
                _id2AttributeInfo[info.id_attribute] = info;
            }
        }

        void AttributeGroupInit()
        {
            foreach (var attributeGroupLang in DbHelper.Db.Table<attribute_group_lang>())
            {
                // Group names that normalize to the same key share one entry, holding the id of
                // the last row read.
                _attributeGroup2Id[Utils.NormalizeSku(attributeGroupLang.name)] = attributeGroupLang.id_attribute_group;
            }

        }

        void  FeaturesInit()
        {
            foreach (var featLang in DbHelper.Db.Table<feature_lang>())
            {
                _feature2Id[Utils.NormalizeSku(featLang.name)] = featLang.id_feature;
            }

        }

        class AttributeValueInfo
        {
            public int id_attribute_group { get; set; }
            public int id_attribute { get; set; }
            public string name { get; set; }

        }

        void AttributesInit()
        {
            // The language filter is commented out, so rows for every language load and, within a
            // group, each normalized name maps to whichever attribute row came last.
            string sqlAttributes = @"SELECT attribute_group.id_attribute_group, attribute_lang.id_attribute, attribute_lang.`name` 
FROM attribute_group
INNER JOIN attribute 
ON
attribute_group.id_attribute_group = attribute.id_attribute_group
INNER JOIN attribute_lang 
ON
attribute.id_attribute = attribute_lang.id_attribute

-- WHERE 
-- attribute_group.id_attribute_group = '{id_attribute_group}'
-- and attribute_lang.id_lang={id_lang}";


            var rows = DbHelper.Db.Query<AttributeValueInfo>(sqlAttributes);
            foreach (var attrVal in rows)
            {
                Dictionary<string, int> dicValue;
                if (!_attributeGroupId2DicValue2Id.TryGetValue(attrVal.id_attribute_group, out dicValue))
                {
                    dicValue = new Dictionary<string, int>();
                    _attributeGroupId2DicValue2Id[attrVal.id_attribute_group] = dicValue;
                }
                attrVal.name = Utils.NormalizeSku(attrVal.name);
                dicValue[attrVal.name] = attrVal.id_attribute;
            }

        }

        class FeatureValueInfo
        {
            public int id_feature { get; set; }
            public int id_feature_value { get; set; }
            public string value { get; set; }
        }
        void FeatureValuesInit()
        {

            string sql = @"select feature_value.id_feature, feature_value.id_feature_value, feature_value_lang.`value` 
FROM feature_value
INNER JOIN
feature_value_lang ON
feature_value.id_feature_value = feature_value_lang.id_feature_value";

            var rows = DbHelper.Db.Query<FeatureValueInfo>(sql).ToList();

            foreach (var featureValue in rows)
            {
                Dictionary<string, int> dicValue;
                if (!_featureId2DicValue2Id.TryGetValue(featureValue.id_feature, out dicValue))
                {
                    dicValue = new Dictionary<string, int>();
                    _featureId2DicValue2Id[featureValue.id_feature] = dicValue;
                }
                featureValue.value = Utils.NormalizeSku(featureValue.value);
                dicValue[featureValue.value] = featureValue.id_feature_value;
            }

        }

        public int FeatureValueIdGet(int featureId, string value)
        {
            // Trim throws on a null value; the trimmed but not normalized text is what gets stored
            // in feature_value_lang below, while the map key is normalized.
            value = value.Trim();
            string nkey = Utils.NormalizeSku(value);
            int id = -1;
            Dictionary<string, int> dicValue;
            if (!_featureId2DicValue2Id.TryGetValue(featureId, out dicValue))
            {
                // An unknown featureId gets an empty map, so the lookup below misses and a new
                // value is created under that feature.
                dicValue = new Dictionary<string, int>();
                _featureId2DicValue2Id[featureId] = dicValue;
            }

            if (dicValue.TryGetValue(nkey, out id))
                return id;


            // E.g. FeatureValueIdGet(3, " Red ") with no cached match inserts a feature_value for
            // feature 3, then a feature_value_lang carrying its new id and the text "Red"; a
            // second call with "Red" returns that id from the map.
            var featureValue = new feature_value();
            featureValue.id_feature = featureId;
            DbHelper.Db.Insert(featureValue);
            var valueLang = new feature_value_lang();
            // sqlite-net fills the autoincrement key into featureValue after Insert, which is where
            // this id comes from.
            id = valueLang.id_feature_value = featureValue.id_feature_value;
            valueLang.value = value;
            DbHelper.Db.Insert(valueLang);
            dicValue[nkey] = id;

            return id;
            
        }

        public int AttributeGroupIdGet( string name)
        {
            int id = -1;

            // Unlike FeatureIdGet, the normalized name rather than the caller's text is what gets
            // written to attribute_group_lang.
            name = Utils.NormalizeSku(name);
            if (!_attributeGroup2Id.TryGetValue(name, out id))
            {
                var group = new attribute_group();
                DbHelper.Db.Insert(group);
                var groupLang = new attribute_group_lang();
                // The autoincrement id filled in by the Insert above links the language row to the
                // new group.
                groupLang.id_attribute_group = group.id_attribute_group;
                groupLang.name = name;
                DbHelper.Db.Insert(groupLang);
                id = group.id_attribute_group;
                _attributeGroup2Id[name] = id;

            }
            return id;
        }

        public int AttributeIdGet(int attrGroupId, string name)
        {
            // The normalized name serves both as map key and as the stored attribute_lang name.
            name = Utils.NormalizeSku(name);
            int id = -1;
            Dictionary<string, int> dicValue;
            if (!_attributeGroupId2DicValue2Id.TryGetValue(attrGroupId, out dicValue))
            {
                dicValue = new Dictionary<string, int>();
                _attributeGroupId2DicValue2Id[attrGroupId] = dicValue;
            }

            if (dicValue.TryGetValue(name, out id))
                return id;

            // E.g. AttributeIdGet(5, "Red") with no cached match inserts an attribute in group 5;
            // if it receives id 42, an attribute_lang row with id 42 follows and the map stores
            // 42, so the next call returns 42 without inserting.
            var newAttribute = new attribute();
            newAttribute.id_attribute_group = attrGroupId;
            DbHelper.Db.Insert(newAttribute);

            var attributeLang = new attribute_lang();
            id = attributeLang.id_attribute = newAttribute.id_attribute;
            attributeLang.name = name;
            DbHelper.Db.Insert(attributeLang);
            dicValue[name] = id;

            return id;
        }


        public int FeatureIdGet(string name)
        {
            int id = -1;
            // The map key is normalized, but feature_lang receives the name exactly as passed.
            string nkey = Utils.NormalizeSku(name);
            if (!_feature2Id.TryGetValue(nkey, out id))
            {
                var newFeature = new feature();
                DbHelper.Db.Insert(newFeature);
                var featureLang = new feature_lang();
                featureLang.id_feature = newFeature.id_feature;
                featureLang.name = name;
                DbHelper.Db.Insert(featureLang);
                id = newFeature.id_feature;
                _feature2Id[nkey] = id;

            }
            return id;
        }

    }
}
