/// <summary>
/// Attribute that takes a type; the constructor ignores it, and the attribute stores nothing.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    public MonoPInvokeCallbackAttribute(System.Type type)
    {
    }
}
