namespace CyteBex
{
    /// <summary>
    /// One variant of a product, kept inside the product's SYS_PRODUCT_COMBINATIONS attribute.
    /// </summary>
    public class Combination : Product
    {
    }
}
