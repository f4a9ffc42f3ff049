// Stand-in for the Unity engine (UnityEngine.dll): WWW and WWWForm. The request is a real HTTP request
// (HttpClient) on a background task; a coroutine that yields the WWW resumes when it is done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        private readonly List<KeyValuePair<string, byte[]>> m_fields = new List<KeyValuePair<string, byte[]>>();
        private readonly List<string[]> m_fileInfo = new List<string[]>();
        private readonly string m_boundary = "----StandInBoundary" + Guid.NewGuid().ToString("N");
        private bool m_containsFiles;

        public WWWForm() { }

        public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }

        public void AddField(string fieldName, string value, Encoding e)
        {
            m_fields.Add(new KeyValuePair<string, byte[]>(fieldName, e.GetBytes(value ?? "")));
            m_fileInfo.Add(null);
        }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            m_containsFiles = true;
            m_fields.Add(new KeyValuePair<string, byte[]>(fieldName, contents ?? new byte[0]));
            m_fileInfo.Add(new[] { fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream" });
        }

        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> h = new Dictionary<string, string>();
                h["Content-Type"] = m_containsFiles ? "multipart/form-data; boundary=\"" + m_boundary + "\"" : "application/x-www-form-urlencoded";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                MemoryStream ms = new MemoryStream();
                if (!m_containsFiles)
                {
                    for (int i = 0; i < m_fields.Count; i++)
                    {
                        if (i > 0) ms.WriteByte((byte)'&');
                        byte[] k = Encoding.UTF8.GetBytes(WWW.EscapeURL(m_fields[i].Key));
                        byte[] v = Encoding.UTF8.GetBytes(WWW.EscapeURL(Encoding.UTF8.GetString(m_fields[i].Value)));
                        ms.Write(k, 0, k.Length);
                        ms.WriteByte((byte)'=');
                        ms.Write(v, 0, v.Length);
                    }
                    return ms.ToArray();
                }
                for (int i = 0; i < m_fields.Count; i++)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append("--").Append(m_boundary).Append("\r\n");
                    sb.Append("Content-Disposition: form-data; name=\"").Append(m_fields[i].Key).Append('"');
                    if (m_fileInfo[i] != null) sb.Append("; filename=\"").Append(m_fileInfo[i][0]).Append('"');
                    sb.Append("\r\n");
                    sb.Append("Content-Type: ").Append(m_fileInfo[i] != null ? m_fileInfo[i][1] : "text/plain; charset=\"utf-8\"").Append("\r\n\r\n");
                    byte[] head = Encoding.UTF8.GetBytes(sb.ToString());
                    ms.Write(head, 0, head.Length);
                    ms.Write(m_fields[i].Value, 0, m_fields[i].Value.Length);
                    ms.WriteByte((byte)'\r');
                    ms.WriteByte((byte)'\n');
                }
                byte[] end = Encoding.UTF8.GetBytes("--" + m_boundary + "--\r\n");
                ms.Write(end, 0, end.Length);
                return ms.ToArray();
            }
        }
    }

    public sealed class WWW : IDisposable
    {
        private static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        private readonly string m_url;
        private volatile bool m_done;
        private byte[] m_bytes = new byte[0];
        private string m_error;
        private Dictionary<string, string> m_responseHeaders = new Dictionary<string, string>();
        private Texture2D m_texture;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_url = url;
            Task.Run(() => Fetch(url, postData, headers));
        }

        private void Fetch(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                Uri uri = new Uri(url);
                if (uri.IsFile)
                {
                    m_bytes = File.ReadAllBytes(uri.LocalPath);
                    return;
                }
                if (EngineHost.WebAddress != null)
                {
                    // When EngineHost.WebAddress is set, only the URL's path and query are kept
                    // and sent to that address, unlike Unity, which requests the URL as given.
                    uri = new Uri(new Uri(EngineHost.WebAddress), uri.PathAndQuery);
                }
                HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
                if (postData != null)
                {
                    req.Content = new ByteArrayContent(postData);
                    string type = headers != null && headers.ContainsKey("Content-Type") ? headers["Content-Type"] : "application/x-www-form-urlencoded";
                    req.Content.Headers.TryAddWithoutValidation("Content-Type", type);
                }
                if (headers != null)
                    foreach (KeyValuePair<string, string> h in headers)
                        if (h.Key != "Content-Type") req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using (HttpResponseMessage resp = s_client.SendAsync(req).GetAwaiter().GetResult())
                {
                    m_bytes = resp.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    Dictionary<string, string> rh = new Dictionary<string, string>();
                    rh["STATUS"] = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    foreach (var h in resp.Headers) rh[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    foreach (var h in resp.Content.Headers) rh[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    m_responseHeaders = rh;
                    if (!resp.IsSuccessStatusCode) m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (HttpRequestException e)
            {
                m_error = "Cannot connect to destination host" + (e.InnerException != null ? " (" + e.InnerException.Message + ")" : "");
            }
            catch (TaskCanceledException)
            {
                m_error = "Request timeout";
            }
            catch (Exception e)
            {
                m_error = e.Message;
            }
            finally
            {
                m_done = true;
            }
        }

        public string url { get { return m_url; } }
        public bool isDone { get { return m_done; } }
        /// <summary>
        /// progress and uploadProgress jump from 0 to 1 only when the request ends, unlike Unity,
        /// which reports fractions while data moves.
        /// </summary>
        public float progress { get { return m_done ? 1f : 0f; } }
        public float uploadProgress { get { return m_done ? 1f : 0f; } }
        /// <summary>
        /// Stays 0 until the request ends, unlike Unity, which counts bytes as they arrive.
        /// </summary>
        public int bytesDownloaded { get { return m_done ? m_bytes.Length : 0; } }
        public string error { get { return m_done ? m_error : null; } }
        public Dictionary<string, string> responseHeaders { get { return m_done ? m_responseHeaders : new Dictionary<string, string>(); } }

        public byte[] bytes
        {
            get
            {
                if (!m_done) throw new UnityException("WWW is not ready downloading yet");
                return m_bytes;
            }
        }

        public string text
        {
            get
            {
                if (!m_done) throw new UnityException("WWW is not ready downloading yet");
                int start = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_bytes, start, m_bytes.Length - start);
            }
        }

        // A texture made from the downloaded image (its size read from a PNG or JPEG header).
        public Texture2D texture
        {
            get
            {
                if (!m_done) throw new UnityException("WWW is not ready downloading yet");
                if (m_texture == null) m_texture = Texture2D.FromBytes(m_bytes);
                return m_texture;
            }
        }

        /// <summary>
        /// Gives the same readable texture as texture, unlike Unity, which makes a separate texture
        /// that is not readable.
        /// </summary>
        public Texture2D textureNonReadable { get { return texture; } }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            if (m_done) tex.LoadImage(m_bytes);
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, where Dispose aborts a request still in
        /// progress and frees it.
        /// </summary>
        public void Dispose() { }

        public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }

        // Form-style escaping, as the engine does: spaces become '+', other reserved bytes %xx (lower case).
        public static string EscapeURL(string s, Encoding e)
        {
            if (s == null) return null;
            StringBuilder sb = new StringBuilder();
            foreach (byte b in e.GetBytes(s))
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '*')
                    sb.Append(c);
                else if (c == ' ') sb.Append('+');
                else sb.Append('%').Append(b.ToString("x2"));
            }
            return sb.ToString();
        }

        public static string UnEscapeURL(string s) { return UnEscapeURL(s, Encoding.UTF8); }

        public static string UnEscapeURL(string s, Encoding e)
        {
            return s == null ? null : Uri.UnescapeDataString(s.Replace('+', ' '));
        }
    }
}
