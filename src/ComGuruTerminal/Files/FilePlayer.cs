/*
 * Plays a text file to the device, one line per timer tick, on top of a timer-driven sending
 * object. The Path setter opens a LineReader and swaps it in. TimerElapsed asks GetNextLineToSend
 * for the next line that passes the skip options and sends it. Reaching the end stops the timer,
 * reopens the same path and, with AutoRestart, starts again from the first line. ReachedEndOfFile
 * drives both Restart's availability and the tooltip text. Path and the three option flags are
 * serialized; the commands and the playback state carry JsonIgnore.
 */
using ComGuruTerminal.Messages;
using Oblafen.Applications.ControlObjects.Objects;
using Oblafen.Log;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text.Json.Serialization;
using System.Timers;
using System.Windows.Forms;
using System.Windows.Input;

namespace ComGuruTerminal.Files
{
    public sealed class FilePlayer : TimerObject<string>, INotifyPropertyChanged
    {
        private static readonly ILogger logger = LoggerFactory.GetLogger<FilePlayer>();

        public FilePlayer()
        {
            Path = string.Empty;
            loadFile = LazyCommandFactory.Create(LoadFileImplementation);
            // Restart is enabled only mid-file, that is, after at least one line has been sent
            // since the file was last opened.
            restart = LazyCommandFactory.Create(RestartImplementation, _ => !ReachedEndOfFile);
            openFileInEditor = LazyCommandFactory.Create(OpenFileInEditorImplementation,
                _ => !string.IsNullOrEmpty(path) && File.Exists(path));
        }

        private readonly Lazy<ICommand> loadFile;

        private readonly Lazy<ICommand> restart;

        private readonly Lazy<ICommand> openFileInEditor;

        [JsonIgnore]
        public int ActualLine => lineReader.ActualLine.LineNumber;

        [JsonIgnore]
        public bool ReachedEndOfFile
        {
            get => reachedEndOfFile;
            private set
            {
                reachedEndOfFile = value;
                RaisePropertyChange(nameof(ReachedEndOfFile));
                RaisePropertyChange(nameof(ToolTip));
            }
        }

        [JsonIgnore]
        public ICommand LoadFile => loadFile.Value;

        private void LoadFileImplementation()
        {
            OpenFileDialog dialog = new OpenFileDialog()
            {
                FileName = string.Empty,
                DefaultExt = ".txt",
                Filter = "Text documents (.txt)|*.txt|All files (*.*)|*.*"
            };

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                Path = dialog.FileName;
            }

            // Raised even when the dialog is cancelled; when a file is chosen the setter has
            // already raised it too.
            RaisePropertyChange(nameof(Path));
        }

        public string Path
        {
            get => path;
            set
            {
                try
                {
                    // The new reader is opened before the old one is disposed, so a file that
                    // cannot be opened keeps the previous reader and its position, while Path
                    // still takes the new value, marked invalid.
                    ILineReader newReader = new LineReader(value);
                    lineReader.Dispose();
                    lineReader = newReader;
                    ReachedEndOfFile = true;
                    SetValid(nameof(Path));
                }
                catch (Exception ex)
                {
                    SetInvalid(ex.Message, nameof(Path));
                }
                path = value;
                RaisePropertyChange(nameof(Path));
                RaisePropertyChange(nameof(OpenFileInEditor));
            }
        }

        public bool AutoRestart { get; set; }

        public bool SkipEmptyLines { get; set; }

        public bool SkipCommentLines { get; set; }

        [JsonIgnore]
        public ICommand Restart => restart.Value;

        [JsonIgnore]
        public ICommand OpenFileInEditor => openFileInEditor.Value;

        private void RestartImplementation() => Path = path;

        private void OpenFileInEditorImplementation()
        {
            try
            {
                if (File.Exists(path))
                {
                    // The shell "edit" verb opens the file in the editor registered for its type;
                    // any failure is logged, not thrown.
                    _ = Process.Start(new ProcessStartInfo
                    {
                        FileName = path,
                        UseShellExecute = true,
                        Verb = "edit"
                    });
                }
            }
            catch (Exception ex)
            {
                logger.Error($"Cannot open file {path} in editor. {ex.Message}");
            }
        }

        /// <summary>
        /// Starts as a NullLineReader, so ticks before any file opens raise
        /// NotImplementedException, which TimerElapsed handles.
        /// </summary>
        private ILineReader lineReader = new NullLineReader();

        private string path = string.Empty;

        /// <summary>
        /// Starts true so that the first click plays from the beginning and Restart starts
        /// disabled.
        /// </summary>
        private bool reachedEndOfFile = true;

        [JsonIgnore]
        public override string ToolTip
        {
            get
            {
                if (!IsEnabled && !ReachedEndOfFile)
                {
                    return $"Last line sent: {ActualLine} \n\t({lineReader.ActualLine.Text}).\n\n Click to resume playing the file";
                }
                else if (!IsEnabled)
                {
                    return "Click to playing the file from the beginning";
                }
                else
                {
                    return "Click to pause playing the file";
                }
            }
        }

        public override void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // Cleared before reading so that the tooltip and Restart reflect playback in
                // progress.
                ReachedEndOfFile = false;
                string data = GetNextLineToSend();
                SendData(data);
                RaisePropertyChange(nameof(ActualLine));
            }
            catch (EndOfStreamException)
            {
                ReachedEndOfFile = true;
                Stop();
                logger.Information("End of file reached");
                SendInfo("End of file reached.");
                Path = path;
                RestartIfAutoEnabled();
            }
            catch (NotImplementedException)
            {
                // No line was read, so the tooltip must not ask the null reader for one.
                ReachedEndOfFile = true;
                Stop();
                SendError(new InvalidDataException("No file has been selected."));
                logger.Error("No file has been selected.");
            }
        }

        private string GetNextLineToSend()
        {
            string line = lineReader.NextLine().Text;

            // && binds tighter than ||, so a line is skipped when it is blank with SkipEmptyLines,
            // or when it starts with '#' after leading whitespace with SkipCommentLines. Example
            // with both on: lines "", "  # note", "A" take three reads and return "A".
            if (SkipEmptyLines && string.IsNullOrWhiteSpace(line) || SkipCommentLines && line.TrimStart().StartsWith('#'))
            {
                // Each skipped line adds one recursive call; end of file reached inside the
                // recursion propagates to TimerElapsed as EndOfStreamException.
                return GetNextLineToSend();
            }
            else
            {
                return line;
            }
        }

        private void RestartIfAutoEnabled()
        {
            if (AutoRestart)
            {
                IsEnabled = true;
                timer.Start();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The current reader is released before the base timer object is disposed.
            lineReader.Dispose();
            base.Dispose(disposing);
        }

        private void Stop()
        {
            IsEnabled = false;
            timer.Stop();
        }
    }
}
