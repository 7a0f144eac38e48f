namespace Oblafen.Collections;

/// <summary>
/// An object found in a collection by its name.
/// </summary>
public interface IName
{
    string Name { get; }
}
