/// <summary>
/// The kind of a glass. No code reads it yet, so it has no values.
/// </summary>
public enum GlassType
{
}
