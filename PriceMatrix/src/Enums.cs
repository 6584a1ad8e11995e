namespace PriceMatrix
{
    // The numbers are the codes stored in the database.

    public enum AvailabilityProcessingMode
    {
        All = 0,
    }

    public enum AvailabilityStatuses
    {
        AllAvailable = 0,
    }

    public enum ParentPriceUpdateProcessingMode
    {
        None = 0,
    }

    public enum ImageExtractionMode
    {
        None = 0,
    }

    public enum EmailServerAccessMode
    {
        SMTP = 0,
    }
}
