/*
 * Carries a toast's key/value arguments and a flag saying whether the app was launched from a
 * toast.
 */
namespace Oblafen.Log.Toast
{
    public class ToastEventArgs : EventArgs
    {
        public IDictionary<string, string> Arguments { get; }

        public bool WasLaunchedFromToast { get; }

        public ToastEventArgs(
            IEnumerable<KeyValuePair<string, string>> arguments, bool wasLaunchedFromToast)
        {
            // Copies the pairs into a new dictionary, so duplicate keys make this constructor
            // throw.
            Arguments = new Dictionary<string, string>(arguments);

            WasLaunchedFromToast = wasLaunchedFromToast;
        }

        public ToastEventArgs(
            IDictionary<string, string> arguments, bool wasLaunchedFromToast)
        {
            // Keeps the caller's dictionary itself, so later changes to it stay visible here.
            Arguments = arguments;

            WasLaunchedFromToast = wasLaunchedFromToast;
        }
    }
}
