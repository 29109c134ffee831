// Stand-in for the game's receipt-check server: checks a purchase the game posts on this machine and answers from it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using Newtonsoft.Json;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

/// <summary>
/// Listens at the address of the setting GAME_RECEIPT_SERVER_URL (default
/// http://127.0.0.1:47801/charge/confirm, the default UnityInAppPurchasing posts to). The game posts
/// a form whose field "packet" is its request JSON sealed with AES-128 (CBC, PKCS7); key and IV are
/// bytes 0-15 and 16-31 of the SHA-256 of PacketKeySource, as in the game's Utils. The request names the store
/// (store_id), the transaction (transaction_id) and the store's receipt payload (receipt: the
/// purchase "json" and its "signature"). The server accepts a Google Play purchase whose signature
/// is the store's, whose order id is the transaction sent, which is in the purchased state and
/// which it has not confirmed before; it answers 200 with {"packet": sealed {"transaction_id",
/// "product_id", "player_id"}}. Anything else gets {"error":{"status":N,"message":...}}: 400 for a
/// refused request, 404 for another path, 405 for another method. The player and the tests call
/// Start and Stop; Stop forgets the confirmed transactions.
/// </summary>
public static class ReceiptServer
{
    public const string UrlSetting = "GAME_RECEIPT_SERVER_URL";
    public const string DefaultUrl = "http://127.0.0.1:47801/charge/confirm";

    private static readonly object s_Lock = new object();
    private static readonly HashSet<string> s_Confirmed = new HashSet<string>();
    private static readonly LoopbackServer s_Server = new LoopbackServer("ReceiptServer", UrlSetting, DefaultUrl, Answer);

    /// <summary>
    /// The address the game posts receipts to, from the setting.
    /// </summary>
    public static string Url
    {
        get { return s_Server.Url; }
    }

    public static bool IsRunning
    {
        get { return s_Server.IsRunning; }
    }

    /// <summary>
    /// Starts listening (see LoopbackServer.Start).
    /// </summary>
    public static void Start()
    {
        s_Server.Start();
    }

    /// <summary>
    /// Stops listening and forgets the confirmed transactions.
    /// </summary>
    public static void Stop()
    {
        s_Server.Stop();
        lock (s_Lock)
        {
            s_Confirmed.Clear();
        }
    }

    private static string Answer(HttpListenerRequest request, string path, out int status)
    {
        if (request.Url.AbsolutePath != path)
        {
            status = 404;
            return Error(status, "not found");
        }
        if (request.HttpMethod != "POST")
        {
            status = 405;
            return Error(status, "method not allowed");
        }
        string form;
        using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
        {
            form = reader.ReadToEnd();
        }
        string refusal;
        string body = Check(request.Headers["app"], HttpUtility.ParseQueryString(form)["packet"], out refusal);
        if (refusal != null)
        {
            Console.Error.WriteLine("ReceiptServer: refused: " + refusal);
            status = 400;
            return Error(status, refusal);
        }
        status = 200;
        return body;
    }

    // The answer to a posted packet, or null with the reason it is refused.
    private static string Check(string app, string packet, out string refusal)
    {
        refusal = null;
        if (string.IsNullOrEmpty(app) || string.IsNullOrEmpty(packet))
        {
            refusal = "no app or no packet";
            return null;
        }
        Dictionary<string, string> sent;
        try
        {
            sent = JsonConvert.DeserializeObject<Dictionary<string, string>>(Seal(packet, false));
        }
        catch (Exception)
        {
            sent = null;
        }
        string storeId;
        string transactionId;
        string receipt;
        if (sent == null || !sent.TryGetValue("store_id", out storeId) || !sent.TryGetValue("transaction_id", out transactionId)
            || !sent.TryGetValue("receipt", out receipt) || string.IsNullOrEmpty(transactionId) || string.IsNullOrEmpty(receipt))
        {
            refusal = "the packet is not a receipt request";
            return null;
        }
        if (storeId != GooglePlay.Name)
        {
            refusal = "store not supported: " + storeId;
            return null;
        }

        Dictionary<string, string> signedPurchase;
        Dictionary<string, object> purchase;
        try
        {
            signedPurchase = JsonConvert.DeserializeObject<Dictionary<string, string>>(receipt);
            purchase = JsonConvert.DeserializeObject<Dictionary<string, object>>(signedPurchase["json"]);
        }
        catch (Exception)
        {
            signedPurchase = null;
            purchase = null;
        }
        string signature;
        if (purchase == null || !signedPurchase.TryGetValue("signature", out signature)
            || signature != CrossPlatformValidator.Sign(GooglePlayTangle.Data(), signedPurchase["json"]))
        {
            refusal = "the receipt is not signed by the store";
            return null;
        }
        if (Field(purchase, "orderId") != transactionId)
        {
            refusal = "the receipt is for another transaction than " + transactionId;
            return null;
        }
        if (Field(purchase, "purchaseState") != "0" || string.IsNullOrEmpty(Field(purchase, "productId")))
        {
            refusal = "the receipt is not of a purchased product";
            return null;
        }
        lock (s_Lock)
        {
            if (!s_Confirmed.Add(transactionId))
            {
                refusal = "transaction " + transactionId + " was confirmed before";
                return null;
            }
        }

        string player;
        sent.TryGetValue("player_id", out player);
        string answer = JsonConvert.SerializeObject(new Dictionary<string, string>
        {
            { "transaction_id", transactionId },
            { "product_id", Field(purchase, "productId") },
            { "player_id", player }
        });
        return JsonConvert.SerializeObject(new Dictionary<string, string> { { "packet", Seal(answer, true) } });
    }

    // The text whose SHA-256 gives the packet's key and IV; the game's Utils uses the same.
    private const string PacketKeySource = "receipt packet";

    // AES-128 (CBC, PKCS7) with the packet's key and IV: Base64 of the sealed UTF-8 text, or the reverse.
    private static string Seal(string text, bool encrypt)
    {
        byte[] hash;
        using (SHA256 sha256 = SHA256.Create())
        {
            hash = sha256.ComputeHash(Encoding.UTF8.GetBytes(PacketKeySource));
        }
        byte[] key = new byte[16];
        byte[] iv = new byte[16];
        Array.Copy(hash, 0, key, 0, 16);
        Array.Copy(hash, 16, iv, 0, 16);
        using (Aes aes = Aes.Create())
        {
            aes.KeySize = 128;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = key;
            aes.IV = iv;
            using (ICryptoTransform transform = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor())
            {
                byte[] input = encrypt ? Encoding.UTF8.GetBytes(text) : Convert.FromBase64String(text);
                byte[] output = transform.TransformFinalBlock(input, 0, input.Length);
                return encrypt ? Convert.ToBase64String(output) : Encoding.UTF8.GetString(output);
            }
        }
    }

    private static string Error(int status, string message)
    {
        return JsonConvert.SerializeObject(new Dictionary<string, Dictionary<string, object>>
        {
            { "error", new Dictionary<string, object> { { "status", status }, { "message", message } } }
        });
    }

    private static string Field(Dictionary<string, object> values, string name)
    {
        object value;
        return values.TryGetValue(name, out value) && value != null ? Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) : null;
    }
}
