// ReSharper disable once CheckNamespace

namespace Oblafen.Applications.UI.Notifications;

/// <summary>
/// Each value is a font glyph code point, and None is zero. Progress has the same code point as
/// Glyph.ProgressRingDots.
/// </summary>
public enum Icon
{
   None = 0,
   Info = 0xE946,
   Warning = 0xE7BA,
   Error = 0xE783,
   Progress = 0xF16A,
}
