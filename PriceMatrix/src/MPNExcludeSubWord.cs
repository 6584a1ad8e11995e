/*
 * Adds no members beyond those inherited from MPNExcludeWord.
 */
namespace PriceMatrix {
  public class MPNExcludeSubWord : MPNExcludeWord {}
}
