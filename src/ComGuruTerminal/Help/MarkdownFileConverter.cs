using System.Globalization;
using System.IO;
using System.Windows.Data;

namespace ComGuruTerminal.Help
{
    /// <summary>
    /// The text of the markdown file a help page's URI points to; empty when there is no file.
    /// </summary>
    public sealed class MarkdownFileConverter : IValueConverter
    {
        public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
            value is Uri uri && File.Exists(uri.LocalPath) ? File.ReadAllText(uri.LocalPath) : string.Empty;

        public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
