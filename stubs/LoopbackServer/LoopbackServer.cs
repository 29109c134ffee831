// Shared by the stand-ins of the game's own servers (time server, receipt-check server): an HTTP
// listener at an address of this machine, taken from a setting, answering on a background thread.
using System;
using System.Net;
using System.Text;
using System.Threading;

public sealed class LoopbackServer
{
    /// <summary>
    /// The JSON body answering a request, with its status code; path is the setting's path.
    /// </summary>
    public delegate string Answer(HttpListenerRequest request, string path, out int status);

    private readonly object m_Lock = new object();
    private readonly string m_Name;
    private readonly string m_UrlSetting;
    private readonly string m_DefaultUrl;
    private readonly Answer m_Answer;
    private HttpListener m_Listener;
    private Thread m_Thread;

    public LoopbackServer(string name, string urlSetting, string defaultUrl, Answer answer)
    {
        m_Name = name;
        m_UrlSetting = urlSetting;
        m_DefaultUrl = defaultUrl;
        m_Answer = answer;
    }

    /// <summary>
    /// The address listened at, from the setting.
    /// </summary>
    public string Url
    {
        get
        {
            string url = Environment.GetEnvironmentVariable(m_UrlSetting);
            return string.IsNullOrEmpty(url) ? m_DefaultUrl : url;
        }
    }

    public bool IsRunning
    {
        get
        {
            lock (m_Lock)
            {
                return m_Listener != null;
            }
        }
    }

    /// <summary>
    /// Starts listening; does nothing when already running. Throws when the address is not on
    /// this machine; when it cannot be listened on (e.g. the port is taken) it says so on the
    /// error output and stays stopped.
    /// </summary>
    public void Start()
    {
        lock (m_Lock)
        {
            if (m_Listener != null)
            {
                return;
            }
            Uri uri = new Uri(Url);
            if (!uri.IsLoopback)
            {
                throw new InvalidOperationException(m_Name + ": " + m_UrlSetting + " must point at this machine: " + uri);
            }
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(uri.Scheme + "://" + uri.Host + ":" + uri.Port + "/");
            try
            {
                listener.Start();
            }
            catch (HttpListenerException e)
            {
                // Most often the port is taken, e.g. by the same server of another run on this machine.
                listener.Close();
                Console.Error.WriteLine(m_Name + ": cannot listen at " + uri + ": " + e.Message);
                return;
            }
            m_Listener = listener;
            m_Thread = new Thread(Serve);
            m_Thread.IsBackground = true;
            m_Thread.Name = m_Name;
            m_Thread.Start(new object[] { listener, uri.AbsolutePath });
        }
    }

    /// <summary>
    /// Stops listening and waits for the serving thread; does nothing when not running.
    /// </summary>
    public void Stop()
    {
        HttpListener listener;
        Thread thread;
        lock (m_Lock)
        {
            listener = m_Listener;
            thread = m_Thread;
            m_Listener = null;
            m_Thread = null;
        }
        if (listener == null)
        {
            return;
        }
        listener.Stop();
        listener.Close();
        thread.Join(TimeSpan.FromSeconds(5));
    }

    private void Serve(object state)
    {
        object[] args = (object[])state;
        HttpListener listener = (HttpListener)args[0];
        string path = (string)args[1];
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (HttpListenerException)
            {
                return;
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            catch (InvalidOperationException)
            {
                return;
            }
            Respond(context, path);
        }
    }

    private void Respond(HttpListenerContext context, string path)
    {
        HttpListenerResponse response = context.Response;
        try
        {
            int status;
            string body = m_Answer(context.Request, path, out status);
            response.StatusCode = status;
            response.ContentType = "application/json";
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(m_Name + ": " + e.Message);
        }
        finally
        {
            try
            {
                response.Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
