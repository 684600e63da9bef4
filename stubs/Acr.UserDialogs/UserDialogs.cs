// Stand-in for the Acr.UserDialogs package, which no registry here serves: the loading and progress
// dialogs and the toast that the app calls, shown as lines on standard output.
using System;

namespace Acr.UserDialogs
{
    public enum MaskType
    {
        Black,
        Clear,
        Gradient,
        None
    }

    public enum ToastPosition
    {
        Top,
        Bottom
    }

    public interface IProgressDialog : IDisposable
    {
        string Title { get; set; }
        int PercentComplete { get; set; }
    }

    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        public IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null)
        {
            // The show, cancelText and maskType arguments are ignored, and nothing is drawn. A
            // line prints only for a title or for a later change of Title or PercentComplete,
            // whereas the package shows the dialog at once when show is true.
            return new ProgressDialog(title, onCancel, false);
        }

        public IProgressDialog Progress(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null)
        {
            return new ProgressDialog(title, onCancel, true);
        }

        public IDisposable Toast(ToastConfig config)
        {
            // Duration and position are ignored, and the toast is one printed line.
            Console.WriteLine($"(toast) {config.Message}");
            return new ProgressDialog(null, null, false);
        }
    }

    public class ToastConfig
    {
        public ToastConfig(string message)
        {
            Message = message;
        }

        public string Message { get; }
        public TimeSpan Duration { get; private set; }
        public ToastPosition Position { get; private set; }

        public ToastConfig SetDuration(TimeSpan duration)
        {
            Duration = duration;
            return this;
        }

        public ToastConfig SetPosition(ToastPosition position)
        {
            Position = position;
            return this;
        }
    }

    /// <summary>
    /// Open is the progress dialog on screen, whose Cancel runs the cancel action it was given.
    /// </summary>
    public class ProgressDialog : IProgressDialog
    {
        private readonly Action onCancel;
        private readonly bool showPercent;
        private string title;
        private int percentComplete;

        public ProgressDialog(string title, Action onCancel, bool showPercent)
        {
            this.onCancel = onCancel;
            this.showPercent = showPercent;
            if (title != null)
            {
                Open = this;
                Title = title;
            }
        }

        public static ProgressDialog Open { get; private set; }

        public string Title { get => title; set { title = value; Show(); } }

        public int PercentComplete { get => percentComplete; set { percentComplete = value; Show(); } }

        public void Cancel()
        {
            onCancel?.Invoke();
        }

        public void Dispose()
        {
            if (Open == this)
            {
                Open = null;
            }
        }

        private void Show()
        {
            Console.WriteLine(showPercent ? $"(progress) {title} {percentComplete}%" : $"(loading) {title}");
        }
    }
}
