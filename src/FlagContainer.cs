/// <summary>
/// A container for a team flag; it adds nothing to ObjectContainer.
/// </summary>
public class FlagContainer : ObjectContainer {
}
