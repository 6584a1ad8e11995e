using System;
using SQLite;

namespace PriceMatrix
{
    public class PriceConfigBase
    {
        /// <summary>
        /// PriceId is the table key, so each row holds the settings of one price.
        /// </summary>
        [PrimaryKey]
        public int PriceId { get; set; }
        public bool ScriptEnable { get; set; }
        public bool PriceHasToBe { get; set; }
        public bool ProductsRemove { get; set; }
        public bool CategoriesRemove { get; set; }
        public bool ParentPriceUpdate { get; set; }
        public string ScriptCode { get; set; }

        public int AvailabilityProcessingMode { get; set; }
        /// <summary>
        /// This is a field, not a property, so SQLite maps no column to it. Init fills it from the
        /// stored integer above.
        /// </summary>
        public AvailabilityProcessingMode AvailabilityProcessingModeEnum;

        public int AvailabilitySetToStatusWhenProcessingModeIsAll { get; set; }
        /// <summary>
        /// This is likewise a field with no column. Init derives it from the integer property
        /// above.
        /// </summary>
        public AvailabilityStatuses AvailabilitySetToStatusWhenProcessingModeIsAllEnum;

        public ParentPriceUpdateProcessingMode ParentPriceUpdateProcessingMode { get; set; }
        public int ParentPriceId { get; set; }

        public ImageExtractionMode ImageExtractionMode { get; set; }
        public string ImageLocalFolder { get; set; }
        public string ImageFtpHost { get; set; }
        public string ImageFtpPath { get; set; }
        public string ImageFtpLogin { get; set; }
        public string ImageFtpPassword { get; set; }

        /// <summary>
        /// Call Init after a row is loaded and before the two Enum fields are read; until then they
        /// hold their default values.
        /// </summary>
        public void Init()
        {
            // The stored integer is turned into text and parsed, so a stored 1 becomes the enum
            // member whose value is 1.
            if(!Enum.TryParse(AvailabilityProcessingMode.ToString(), out AvailabilityProcessingModeEnum))
            {
                AvailabilityProcessingModeEnum = PriceMatrix.AvailabilityProcessingMode.All;
            }
            // The status integer is parsed the same way, with AllAvailable used when parsing
            // fails.
            if (!Enum.TryParse(AvailabilitySetToStatusWhenProcessingModeIsAll.ToString(), out AvailabilitySetToStatusWhenProcessingModeIsAllEnum))
            {
                AvailabilitySetToStatusWhenProcessingModeIsAllEnum = AvailabilityStatuses.AllAvailable;
            }
        }
    }
}
