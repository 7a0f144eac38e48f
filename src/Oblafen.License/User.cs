/*
 * Immutable user name and email; None builds a new instance with empty strings on every access.
 */
namespace Oblafen.License;

public record User(
    string Name,
    string Email
)
{
    public static User None => new(string.Empty, string.Empty);
}
