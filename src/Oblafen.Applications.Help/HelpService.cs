using Oblafen.Log;
using System;
using System.Collections.Generic;
using System.IO;

namespace Oblafen.Applications.Help
{
    /// <summary>
    /// Represents the helper service, for the help resources.
    /// </summary>
    public class HelpService : IHelpService, IDisposable
    {
        private bool disposedValue;

        /// <summary>
        /// Gets the Help files.
        /// </summary>
        public List<FileSystemItem> Files { get; }
        private readonly ILogger logger = LoggerFactory.GetLogger<HelpService>();

        /// <summary>
        /// Initializes a new instance of the <see cref="HelpService"/> class.
        /// </summary>
        /// <param name="appInfo">Information about the app instance needed for the Help service.</param>
        public HelpService(IApplicationInfo appInfo)
        {
            // The tree is read once here, so changes to the help folder are not seen while the
            // service lives.
            DirectoryInfo root = new DirectoryInfo(appInfo.HelpPath);
            Files = HelpLoader.GetTreeViewItems(root);

            logger.Trace("Service started.");
        }

        /// <summary>
        /// Releases the help files.
        /// </summary>
        /// <param name="disposing">Whether the method is called from <see cref="Dispose()"/>.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // This empties the same list instance handed out through Files, so view models
                // holding it lose their pages too.
                Files.Clear();
                // A repeated Dispose then does nothing and logs nothing.
                disposedValue = true;

                logger.Trace("Service closed.");
            }
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            // Call the internal method
            Dispose(true);

            // Suppress the finalization
            GC.SuppressFinalize(this);
        }
    }
}
