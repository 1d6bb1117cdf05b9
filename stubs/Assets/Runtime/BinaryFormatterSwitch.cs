// Unity's scripting runtime lets every script use BinaryFormatter. On .NET the switch is set here, once,
// before any code of the assembly runs, so that every program built on the assembly can use it.
static class BinaryFormatterSwitch
{
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Enable()
    {
        System.AppContext.SetSwitch("System.Runtime.Serialization.EnableUnsafeBinaryFormatterSerialization", true);
    }
}
