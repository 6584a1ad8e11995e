namespace PriceMatrix
{
    // The numbers are the codes stored in the database.

    public enum AvailabilityProcessingMode
    {
        All = 0,
        Custom = 1,
    }

    public enum AvailabilityStatuses
    {
        AllAvailable = 0,
        AllNotAvailable = 1,
    }

    public enum ParentPriceUpdateProcessingMode
    {
        None = 0,
    }

    public enum ImageExtractionMode
    {
        None = 0,
        LocalFolder = 1,
        Ftp = 2,
    }

    public enum EmailServerAccessMode
    {
        SMTP = 0,
        IMAP = 1,
    }
}
