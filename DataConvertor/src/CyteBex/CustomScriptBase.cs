namespace CyteBex
{
    /// <summary>
    /// Base of the class "CustomScript" that a template's script defines. RunProduct is called
    /// for each product row before it is stored; it may change parameters.Product.
    /// </summary>
    public abstract class CustomScriptBase
    {
        public virtual void RunProduct(RunProductScriptParameters parameters)
        {
        }
    }
}
