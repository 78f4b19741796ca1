using System.Reflection;

/// <summary>
/// Hands out the live scene singleton T as I.
/// </summary>
public static class JellySingletonHolder<I, T> where T : I
{
    private static readonly PropertyInfo InstanceProperty =
        typeof(T).GetProperty("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);

    public static I Instance
    {
        get { return (I)InstanceProperty.GetValue(null); }
    }
}
