/// <summary>
/// The name an environment object is tagged with. No code reads it yet, so it has no values.
/// </summary>
public enum EnvObjectNames
{
}
