/*
 * Holds the state of one download that other code drives: that code calls Report as data arrives,
 * RaiseCompleted at the end, or RequestFailed on error, and each of these raises an event for
 * subscribers. Progress and Length also raise PropertyChanged so bound views refresh. Cancel marks
 * the request and signals TokenSource, whose token the downloading code must watch. After a
 * failure, the stored server flag picks the text that GetErrorMessage returns and ShowError
 * displays.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.IO;
using System.ComponentModel;
using Exams.Properties;

namespace Exams.Helpers
{
    public class DownloadRequest : INotifyPropertyChanged
    {
        private float _progress;
        private long? _length;

        public DownloadRequest(string fileName)
        {
            TokenSource = new CancellationTokenSource();
            FileName = fileName;
        }
        /// <summary>
        /// Path.GetTempFileName creates an empty file on disk and returns its unique path, which
        /// becomes the download target.
        /// </summary>
        public DownloadRequest() : this(System.IO.Path.GetTempFileName()) { }

        public bool IsCancelled { get; private set; }

        public event Action<DownloadRequest> Failed;
        public event Action<DownloadRequest> Completed;
        public event Action<float, long?> ProgressChanged;
        public event PropertyChangedEventHandler PropertyChanged;
        private bool _completedFired = false;
        public float Progress
        {
            get
            {
                return _progress;
            }
            set
            {
                _progress = value;
                // Copying the handler to a local keeps it from turning null between the check and
                // the call if a subscriber detaches meanwhile.
                var propChanged = PropertyChanged;
                if (propChanged != null)
                {
                    // Raised on every set, even when the value is unchanged.
                    propChanged.Invoke(this, new PropertyChangedEventArgs("Progress"));
                }
            }
        }

        public long? Length
        {
            get
            {
                return _length;
            }
            set
            {
                _length = value;
                var propChanged = PropertyChanged;
                if (propChanged != null)
                {
                    propChanged.Invoke(this, new PropertyChangedEventArgs("Length"));
                }
            }
        }

        public void RaiseCompleted()
        {
            Completed?.Invoke(this);
        }
        public void Cancel()
        {
            // The flag is set before the token is cancelled, so code reacting to the token already
            // sees IsCancelled as true.
            IsCancelled = true;
            TokenSource.Cancel();
        }

        public string FileName { get; }

        public CancellationTokenSource TokenSource { get; }

        public void Report(float value, long? length)
        {
            // Only Progress is stored here; the length goes to ProgressChanged subscribers but
            // never updates Length.
            Progress = value;
            ProgressChanged?.Invoke(value, length);
        }

        public HttpStatusCode Code { get; private set; }

        public bool IsServerError { get; private set; }

        public void RequestFailed(bool serverError, HttpStatusCode code = default)
        {
            // Both values are stored before Failed fires, so handlers can read them or call
            // GetErrorMessage.
            Code = code;
            IsServerError = serverError;
            Failed?.Invoke(this);
        }

        public string GetErrorMessage()
        {
            string message = null;
            // Only the flag decides the text; Code is ignored, so RequestFailed(false, any code)
            // always yields the can't-connect message.
            if (IsServerError)
            {
                message = Resources.Message_ServerSideError;
            }
            else
            {
                message = Resources.Message_CantConnectServer;
            }
            return message;
        }

        internal void ShowError()
        {
            Forms.Show(GetErrorMessage());
        }
    }
}
