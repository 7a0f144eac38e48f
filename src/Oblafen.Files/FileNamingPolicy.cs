/*
 * Chooses how FileNameGenerator builds the suffix added to a base name.
 */
namespace Oblafen.Files;

public enum FileNamingPolicy : byte
{
  UserDefined,
  DateTime,
  DateTimeCompact,
  DateTimeInteger,
  DateTimeHex,
  Guid,
  Incremental,
}
