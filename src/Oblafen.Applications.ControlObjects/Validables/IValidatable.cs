/*
 * Reports whether an object is valid, and gives its errors as text.
 */
namespace Oblafen.Applications.ControlObjects.Validables;

public interface IValidatable
{
    bool IsValid { get; }
    string Errors { get; }
}
