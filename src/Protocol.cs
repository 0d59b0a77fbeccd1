/// <summary>
/// An internal class with no members and no behavior.
/// </summary>
internal class Protocol
{
}
