/*
 * Each public extension method logs one entry and then shows a Windows toast with a matching icon.
 * ToastError logs at Error level, ToastWarning at Warning level, and the info, minus, plus and
 * update variants at Information level. The log text joins the message and the details in
 * brackets. Notify then builds the toast from the same message, details and args, but only when
 * the startup version check passed. Icon URIs are built once from an Icons folder beside the
 * executing assembly.
 */
using System.Reflection;
using Windows.UI.Notifications;

using Microsoft.Toolkit.Uwp.Notifications;

#pragma warning disable CA1416
// This call site is reachable on all platforms
// areNotificationsSupported ensures that notifications never get sent on unsupported platforms

namespace Oblafen.Log.Toast
{
    public static class LoggerToastExtensions
    {
        /// <summary>
        /// Evaluated once at type initialization; on older Windows or other platforms, logging
        /// still happens but Notify shows nothing.
        /// </summary>
        private static readonly bool areNotificationsSupported =
            OperatingSystem.IsWindowsVersionAtLeast(10, 0, 17763, 0);
        /// <summary>
        /// The null-forgiving operator assumes the assembly location has a directory part; every
        /// icon URI below is built from it.
        /// </summary>
        private static readonly string basePath =
            Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)!;
        private static readonly Uri errorIcon =
            new(Path.Combine(basePath, "Icons", "error.png"));
        private static readonly Uri infoIcon =
            new(Path.Combine(basePath, "Icons", "info.png"));
        private static readonly Uri minusIcon =
            new(Path.Combine(basePath, "Icons", "minus.png"));
        private static readonly Uri plusIcon =
            new(Path.Combine(basePath, "Icons", "plus.png"));
        private static readonly Uri updateIcon =
            new(Path.Combine(basePath, "Icons", "update.png"));
        private static readonly Uri warningIcon =
            new(Path.Combine(basePath, "Icons", "warning.png"));

        public static void ToastError(
            this ILogger logger,
            string message,
            string details,
            params object[] args)
        {
            // For message "Saved {0}" and details "disk full", the logger receives "Saved {0}:
            // [disk full]" together with args.
            logger.Error(message + ": [" + details + "]", args);
            Notify(errorIcon, message, details, args);
        }

        public static void ToastInfo(
            this ILogger logger,
            string message,
            string details,
            params object[] args)
        {
            logger.Information(message + ": [" + details + "]", args);
            Notify(infoIcon, message, details, args);
        }

        public static void ToastMinus(
            this ILogger logger,
            string message,
            string details,
            params object[] args)
        {
            // Minus, plus and update log exactly like ToastInfo; only the toast icon differs.
            logger.Information(message + ": [" + details + "]", args);
            Notify(minusIcon, message, details, args);
        }

        public static void ToastPlus(
            this ILogger logger,
            string message,
            string details,
            params object[] args)
        {
            logger.Information(message + ": [" + details + "]", args);
            Notify(plusIcon, message, details, args);
        }

        public static void ToastUpdate(
            this ILogger logger,
            string message,
            string details,
            params object[] args)
        {
            logger.Information(message + ": [" + details + "]", args);
            Notify(updateIcon, message, details, args);
        }

        public static void ToastWarning(
            this ILogger logger,
            string message,
            string details,
            params object[] args)
        {
            logger.Warning(message + ": [" + details + "]", args);
            Notify(warningIcon, message, details, args);
        }

        private static void Notify(
            Uri iconUri,
            string message,
            string details,
            params object[] args)
        {
            if (areNotificationsSupported)
            {
                // The message, formatted with args by LoggerHelper.TryFormat, becomes the first
                // text line, and the level icon replaces the app logo.
                ToastContentBuilder builder = new ToastContentBuilder()
                    .AddText(LoggerHelper.TryFormat(message, args))
                    .AddAppLogoOverride(iconUri)
                    .AddArgument("logger", "noReply");

                // Empty or whitespace details add no second toast line, although the log entry
                // still shows empty brackets.
                if (!string.IsNullOrWhiteSpace(details))
                {
                    builder.AddText(LoggerHelper.TryFormat(details, args));
                }

                // The expiration is one minute after the local time at which the toast is shown.
                builder.Show(toast =>
                    toast.ExpirationTime = DateTime.Now.AddMinutes(1)
                );
            }
        }
    }
}
