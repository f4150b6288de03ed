// Stand-in for the Acr.UserDialogs package, which is not served here: the phone's loading
// indicator. It shows the title of the newest Loading until that one is disposed.
using System;
using System.Collections.Generic;

namespace Acr.UserDialogs
{
    public enum MaskType
    {
        None,
        Clear,
        Black,
        Gradient
    }

    public class UserDialogs
    {
        readonly List<string> shown = new List<string>();

        public static UserDialogs Instance { get; } = new UserDialogs();

        /// <summary>
        /// The title of the loading indicator on screen, or null when none is.
        /// </summary>
        public string LoadingTitle => shown.Count > 0 ? shown[shown.Count - 1] : null;

        public IDisposable Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null)
        {
            shown.Add(title);
            return new Loaded(() => shown.Remove(title));
        }

        class Loaded : IDisposable
        {
            readonly Action hide;

            public Loaded(Action hide)
            {
                this.hide = hide;
            }

            public void Dispose() => hide();
        }
    }
}
