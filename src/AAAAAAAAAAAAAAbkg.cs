/*
 * Plain data holders for the results of ad requests and store operations: success flags, error
 * text, unavailable SKU lists, product pages, user and marketplace details, and purchase records.
 * Each class only stores fields and returns them through a property plus one or more Read, Fetch
 * or Peek methods that give back the same field, so those accessors are interchangeable. Only
 * AdRequestResult and ErrorMessageHolder can be written through this code, by property setters or
 * Set/Write methods. Nothing here assigns the other classes' fields, so a fresh instance reports
 * the language defaults: false, null or zero. Nothing is validated or copied.
 */
using System.Collections.Generic;
using UnityEngine;

//*****************************************************************************
public class OperationResult3
{
    /// <summary>
    /// No member here sets this, so a new instance reports isSuccess false and isFailure true.
    /// </summary>
    bool success;
    public bool isSuccess { get { return success; } }
    /// <summary>
    /// Defined as the negation of isSuccess, so the two flags can never both be true or both be
    /// false.
    /// </summary>
    public bool isFailure { get { return !isSuccess; } }

    public bool ReadSuccessFlag() { return success; }
    public bool ReadFailureFlag() { return !isSuccess; }
}

//*****************************************************************************
public class AdRequestResult
{
    private AMN_AdProperties properties;
    private string errorMessage;

    /// <summary>
    /// The property and the Set, Fetch and Read methods all use this one field, so a value set one
    /// way is seen through the others, and null is accepted.
    /// </summary>
    public AMN_AdProperties Properties { get { return properties; } set { properties = value; } }
    /// <summary>
    /// Error text is stored as given, with no link to Properties, so a result can hold both
    /// properties and an error at once.
    /// </summary>
    public string Error_message { get { return errorMessage; } set { errorMessage = value; } }

    public void SetProperties(AMN_AdProperties value) { properties = value; }
    public void SetErrorMessage(string value) { errorMessage = value; }
    public AMN_AdProperties FetchProperties() { return properties; }
    public string ReadStoredError() { return errorMessage; }
    public AMN_AdProperties ReadProperties() { return properties; }
}


//*****************************************************************************
public class ErrorMessageHolder
{
    private string errorMessage;
    /// <summary>
    /// The setter and WriteErrorMessage overwrite the same field, so the last call wins.
    /// </summary>
    public string Error_message { get { return errorMessage; } set { errorMessage = value; } }

    public string ReadErrorMessage() { return errorMessage; }
    public void WriteErrorMessage(string value) { errorMessage = value; }
}

//*****************************************************************************
public class UnavailableSkusResponse
{
    private string requestId;
    /// <summary>
    /// Both accessors return this list itself rather than a copy, so a caller that changes it
    /// changes what every later reader sees. It is null until assigned.
    /// </summary>
    private List<string> unavailableSkus;
    private string status;

    public List<string> UnavailableSkus { get { return unavailableSkus; } }
    public string RequestId { get { return requestId; } }
    public string Status { get { return status; } }

    public string ReadStatus() { return status; }
    public List<string> ReadUnavailableSkus() { return unavailableSkus; }
    public string ReadRequestId() { return requestId; }
    public string FetchRequestId() { return requestId; }
    public string FetchStatus() { return status; }
}

//*****************************************************************************
public class ProductsPage
{
    private string requestId;
    private string userId;
    private string marketplace;
    private string status;
    /// <summary>
    /// HasMore, ReadHasMore, FetchHasMore and PeekHasMore all return this one flag, which is false
    /// by default.
    /// </summary>
    private bool hasMore;
    /// <summary>
    /// Products and ReadProducts return this dictionary directly, so edits by a caller show up for
    /// every later reader.
    /// </summary>
    private Dictionary<string, string> products;

    public string RequestId { get { return requestId; } }
    public Dictionary<string, string> Products { get { return products; } }
    public string Marketplace { get { return marketplace; } }
    public string Status { get { return status; } }
    public string UserId { get { return userId; } }
    public bool HasMore { get { return hasMore; } }

    public string ReadRequestIdValue() { return requestId; }
    public string ReadUserId() { return userId; }
    public bool ReadHasMore() { return hasMore; }
    public bool FetchHasMore() { return hasMore; }
    public string ReadMarketplace() { return marketplace; }
    public string ReadStatusValue() { return status; }
    public Dictionary<string, string> ReadProducts() { return products; }
    public bool PeekHasMore() { return hasMore; }
}

//*****************************************************************************
public class UserMarketplaceInfo
{
    /// <summary>
    /// Each field has a matching read-only property and one accessor method. Nothing here can
    /// change them after construction.
    /// </summary>
    private string requestId;
    private string userId;
    private string marketplace;
    private string status;
    public string Status { get { return status; } }
    public string RequestId { get { return requestId; } }
    public string Marketplace { get { return marketplace; } }
    public string UserId { get { return userId; } }

    public string ReadMarketplaceValue() { return marketplace; }
    public string FetchRequestId() { return requestId; }
    public string ReadStatus() { return status; }
    public string ReadUserIdValue() { return userId; }
}

//*****************************************************************************
public class UserIdentity
{
    /// <summary>
    /// Fields have private access by default, and no member here sets this one, so UserId is null
    /// on a new instance.
    /// </summary>
    string userId;
    public string UserId { get { return userId; } }

    public string ReadUserIdValue() { return userId; }
}

//*****************************************************************************
public class PurchaseRecord
{
    private string requestId;
    private string userId;
    private string marketplace;
    private string receiptId;
    /// <summary>
    /// Both dates are held as long values, and this code neither defines a unit nor converts them.
    /// </summary>
    private long cancelDate;
    private long purchaseDate;
    private string sku;
    private string productType;
    private string status;

    public string RequestId { get { return requestId; } }
    public string Marketplace { get { return marketplace; } }
    /// <summary>
    /// The name ends in a double e. The property returns purchaseDate, the same value as
    /// ReadPurchaseDate.
    /// </summary>
    public long PurchaseDatee { get { return purchaseDate; } }
    public string Sku { get { return sku; } }
    public string UserId { get { return userId; } }
    public string Status { get { return status; } }
    public string ReceiptId { get { return receiptId; } }
    public string ProductType { get { return productType; } }

    public long CancelDate { get { return cancelDate; } }

    public string ReadMarketplaceId() { return marketplace; }
    public string ReadReceiptId() { return receiptId; }
    public string FetchRequestId() { return requestId; }
    public long ReadCancelDate() { return cancelDate; }
    public string ReadUserIdCode() { return userId; }
    public long ReadPurchaseDate() { return purchaseDate; }
    public string FetchReceiptId() { return receiptId; }
    public string ReadSku() { return sku; }
    public string ReadProductType() { return productType; }
    public string FetchStatus() { return status; }
    public string PeekStatus() { return status; }
    public string PeekRequestId() { return requestId; }
    /// <summary>
    /// FetchStatus, PeekStatus and ReadStatus all return status unchanged.
    /// </summary>
    public string ReadStatus() { return status; }
};

//*****************************************************************************
public class ErrorInfo
{
    /// <summary>
    /// Error, ReadError and FetchError all return this field, which is null on a new instance.
    /// </summary>
    private string error;
    public string Error { get { return error; } }

    public string ReadError() { return error; }
    public string FetchError() { return error; }
}
