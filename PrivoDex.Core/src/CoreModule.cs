namespace PrivoDex.Core
{
    // Marks the PrivoDex.Core assembly, so the platform setup can hand it to the view-model scan
    // with typeof(CoreModule).Assembly.
    public static class CoreModule
    {
    }
}
