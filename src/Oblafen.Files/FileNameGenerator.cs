/*
 * Builds file names as base_suffix.extension, where the suffix comes from the chosen policy: the
 * local clock, a new GUID, a caller-supplied counter or a custom DateTime format. GetFilePath adds
 * a folder via Path.Combine. The clock-based helpers read DateTime.Now under one shared lock.
 */
namespace Oblafen.Files;

public static class FileNameGenerator
{
  private static readonly Lock locker = new();
  
  public static string GetDateTimeCompactName()
  {
    lock (locker)
    {
      var now = DateTime.Now;
      // Month to second are zero-padded to two digits, so 9:05:03 ends in -090503. Calls within
      // the same second return the same text.
      return $"{now.Year}{now.Month:D2}{now.Day:D2}-{now.Hour:D2}{now.Minute:D2}{now.Second:D2}";
    }
  }
  
  public static string GetDateTimeName()
  {
    lock (locker)
    {
      var now = DateTime.Now;
      return $"{now.Year}-{now.Month:D2}-{now.Day:D2}-{now.Hour:D2}-{now.Minute:D2}-{now.Second:D2}";
    }
  }
  
  public static string GetFileName(string fileName, string extension, FileNamingPolicy fileNamingPolicy, string customFormat, int incrementor)
  {
    // Pass the extension without a dot, since one is added: ("log", "txt", Incremental, ..., 3)
    // gives log_3.txt. customFormat is read only by UserDefined and incrementor only by
    // Incremental. An enum value outside the listed cases throws NotImplementedException.
    return fileNamingPolicy switch
    {
      FileNamingPolicy.UserDefined => $"{fileName}_{GetUserDefinedName(customFormat)}.{extension}",

      FileNamingPolicy.DateTime => $"{fileName}_{GetDateTimeName()}.{extension}",

      FileNamingPolicy.DateTimeCompact => $"{fileName}_{GetDateTimeCompactName()}.{extension}",

      FileNamingPolicy.DateTimeInteger => $"{fileName}_{GetIntName()}.{extension}",

      FileNamingPolicy.DateTimeHex => $"{fileName}_{GetHexName()}.{extension}",

      FileNamingPolicy.Guid => $"{fileName}_{GetGuidName()}.{extension}",

      FileNamingPolicy.Incremental => $"{fileName}_{incrementor}.{extension}",

      _ => throw new NotImplementedException(),
    };
  }

  public static string GetGuidName()
  {
    return Guid.NewGuid().ToString("N");
  }

  public static string GetHexName()
  {
    lock (locker)
    {
      // Ticks are 100-nanosecond units elapsed since a fixed reference moment. X14 pads the hex to
      // 14 digits, so 255 ticks gives 000000000000FF.
      var ticks = DateTime.Now.Ticks - new DateTime(2020, 11, 1).Ticks;
      return ticks.ToString("X14");
    }
  }

  public static string GetIntName()
  {
    lock (locker)
    {
      var ticks = DateTime.Now.Ticks - new DateTime(2020, 11, 1).Ticks;
      // D16 zero-pads the same tick count to 16 decimal digits.
      return ticks.ToString("D16");
    }
  }

  public static string GetFilePath(string folderPath, string fileName, string extension, FileNamingPolicy fileNamingPolicy, string customFormat, int incrementor)
  {
    return Path.Combine(folderPath, GetFileName(fileName, extension, fileNamingPolicy, customFormat, incrementor));
  }

  public static string GetUserDefinedName(string format)
  {
    lock (locker)
    {
      var now = DateTime.Now;
      try
      {
        // An invalid format string makes DateTime.ToString throw FormatException, and the dashed
        // GetDateTimeName form is returned instead.
        return now.ToString(format);
      }
      catch (FormatException)
      {
        return GetDateTimeName();
      }
    }
  }
}
