/*
 * Downloads one URL into a temporary file and exposes the transfer state for binding. The
 * constructor reserves the temporary path, and Download wires the WebClient events and starts the
 * asynchronous transfer. The event handlers then update the progress, completion and cancellation
 * flags and raise DownloadCompleted. FromAction builds the URL from an action name and key-value
 * argument pairs.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using Exams.Helpers;

namespace Exams.Models;
public class FileDownloader : INotifyPropertyChanged
{
    public FileDownloader(string downloadLink)
    {
        DownloadLink = downloadLink;
        // Path.GetTempFileName creates an empty file on disk and returns its path, and the
        // download writes over that file.
        FileName = Path.GetTempFileName();
    }

    public void Download()
    {
        Client.DownloadFileCompleted += Client_DownloadFileCompleted;
        Client.DownloadProgressChanged += Client_DownloadProgressChanged;
        // Only errors thrown while starting the request, such as a malformed link, land here;
        // errors during the transfer arrive through the completed event.
        try
        {
            Client.DownloadFileAsync(new Uri(DownloadLink), FileName);
        }
        catch(Exception ex)
        {
            IsRequestFailed = true;
            ErrorMessage = ex.Message;
        }
    }

    private void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
    {
        if(e.Cancelled)
        {
            IsDownloadCancelled = true;
        }
        else if(e.Error != null)
        {
            IsRequestFailed = true;
            ErrorMessage = e.Error.Message;
        }
        else
        {
            IsDownloadCompleted = true;
            DownloadCompleted?.Invoke(this);
        }
    }

    private void Client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
        // ProgressPercentage runs from 0 to 100 and is scaled to 0.0 to 1.0, so 45 becomes 0.45.
        DownloadProgress = e.ProgressPercentage / 100.0;
    }
    public static FileDownloader FromAction(string actionName, params string[] arguments)
    {
        string downloadLink = Request.GetAuthority();
        string data = string.Empty;
        // Arguments are read as name, value pairs, and integer division drops an odd trailing
        // argument. For example "id","5","n","a b" gives "&id=5&n=a+b", because joining onto the
        // empty start adds a leading separator.
        for (int i = 0; i < arguments.Length/2; i++)
        {
            data = String.Join("&", data, arguments[i * 2] + "=" + WebUtility.UrlEncode(arguments[i * 2 + 1]));
        }
        return new FileDownloader(string.Join("?", String.Join("/", downloadLink, actionName), data));
    }

    public void Cancel()
    {
        // The flag is set before the asynchronous cancel so bindings see it at once; the completed
        // handler then sets it again.
        IsDownloadCancelled = true;
        Client.CancelAsync();
    }

    WebClient Client = new WebClient();
    public string FileName { get; private set; }

    public event PropertyChangedEventHandler PropertyChanged;

    private void OnPropertyChanged( [System.Runtime.CompilerServices.CallerMemberName] string name = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    public string DownloadLink { get; set; }
    public event Action<FileDownloader> DownloadCompleted;
    private bool _downloadCompleted;
    public bool IsDownloadCompleted
    {
        get
        {
            return _downloadCompleted;
        }
        private set
        {
            _downloadCompleted = value;
            OnPropertyChanged(nameof(IsDownloadCompleted));
        }
    }

    public int FileLength { get; set; }

    private double _downloadProgress = 0d;

    public double DownloadProgress
    {
        get
        {
            return _downloadProgress;
        }
        private set
        {
            _downloadProgress = value;
            OnPropertyChanged(nameof(DownloadProgress));
        }
    }

    private bool _downloadCancelled = false;

    public bool IsDownloadCancelled
    {
        get
        {
            return _downloadCancelled;
        }
        private set
        {
            _downloadCancelled = value;
            OnPropertyChanged(nameof(IsDownloadCancelled));
        }
    }

    public bool IsRequestFailed { get; private set; } = false;

    public string ErrorMessage { get; set; }
}
