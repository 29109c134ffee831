/*
 * Result objects for ad and store callbacks, each built on AMN_Result, whose constructor fixes the
 * success flag for the object's lifetime. Failure constructors take an error message. The
 * interstitial data result parses a string array into AMN_AdProperties. The store response classes
 * expose read-only fields that start empty.
 */
using System;
using System.Collections.Generic;

public class AMN_Result {
  /// <summary>
  /// Defaults to true, but every constructor overwrites it with the value it passes.
  /// </summary>
  bool success=true;
  public bool isSuccess {get{return success;} }
  /// <summary>
  /// The negation of isSuccess, so exactly one of the two is true.
  /// </summary>
  public bool isFailure {get{return !isSuccess;}}
  
  public AMN_Result (bool success)
  {
    this.success = success;
  }
}

public class AMN_InterstitialDataResult : AMN_Result {
  
  AMN_AdProperties properties;
  public AMN_AdProperties Properties{
    get {return properties;}
    set {properties = value;}
  }
  
  /// <summary>
  /// Keeps "no_error" when the success constructor runs, because only the failure constructor
  /// assigns it.
  /// </summary>
  string errorMessage = "no_error";
  public string Error_message{
    get {return errorMessage;}
    set {errorMessage = value;}
  }
  
  public AMN_InterstitialDataResult(string error_message):base(false)
  {
    Error_message = error_message;
  }
  
  /// <summary>
  /// data needs at least four items, or indexing throws IndexOutOfRangeException. The first three
  /// go through Convert.ToBoolean, which takes "True" or "false" in any case and throws
  /// FormatException on other text. The fourth is passed on unparsed.
  /// </summary>
  public AMN_InterstitialDataResult(string[] data):base(true)
  {
    Properties = new AMN_AdProperties(Convert.ToBoolean(data[0]), Convert.ToBoolean(data[1]), Convert.ToBoolean(data[2]), (data[3]));
  }
}

public class AMN_InterstitialDismissedResult : AMN_Result {
  
  string errorMessage = "no_error";
  public string Error_message{
    get {return errorMessage;}
    set {errorMessage = value;}
  }
  
  public AMN_InterstitialDismissedResult(string error_message):base(false)
  {
    Error_message = error_message;
  }
}

public class AMN_GetProductDataResponse : AMN_Result {
  
  /// <summary>
  /// Never initialized, so UnavailableSkus returns null.
  /// </summary>
  List<string> unavailableSkus;
  
  string requestId = string.Empty;
  string status = string.Empty;
  
  public List<string> UnavailableSkus{
    get {return unavailableSkus;}
  }
  
  public string RequestId{
    get {return requestId;}
  }
  
  public string Status{
    get {return status;}
  }
  
  public AMN_GetProductDataResponse():base(true)
  {

  }
}

public class AMN_GetPurchaseProductsUpdateResponse : AMN_Result {

  bool hasMore = false;
  
  string requestId = string.Empty;
  string userId = string.Empty;
  string marketplace = string.Empty;
  string status = string.Empty;
  
  /// <summary>
  /// The getter hands out this same instance, so callers can change its contents.
  /// </summary>
  Dictionary<string, string> products = new Dictionary<string, string>();
  
  public bool HasMore{
    get {return hasMore;}
  }
  
  public string UserId{
    get {return userId;}
  }
  
  public string Marketplace{
    get {return marketplace;}
  }
  
  public Dictionary<string, string> Products{
    get {return products;}
  }
  
  public string Status{
    get {return status;}
  }
  
  public string RequestId{
    get {return requestId;}
  }
  
  public AMN_GetPurchaseProductsUpdateResponse():base(true)
  {
  }
}

public class AMN_GetUserDataResponse : AMN_Result {
  
  string requestId = string.Empty;
  string userId = string.Empty;
  string marketplace = string.Empty;
  string status = string.Empty;
  
  public string UserId{
    get {return userId;}
  }
  
  public string Marketplace{
    get {return marketplace;}
  }
  
  public string Status{
    get {return status;}
  }
  
  public string RequestId{
    get {return requestId;}
  }
  
  public AMN_GetUserDataResponse():base(true)
  {
  }
}

public class AMN_GetUserIdResult : AMN_Result {
  
  private string userId;
  
  public string UserId{
    get {return userId;}
  }
  
  /// <summary>
  /// Always a success; user_id is stored as given, null included.
  /// </summary>
  public AMN_GetUserIdResult (string user_id):base(true)
  {
    userId = user_id;
  }
}
