/*
 * Stores the details of one in-app product in private fields, each reachable through a property
 * and through several Get and Set methods that read or write that same field. Title, DisplayName
 * and several setters share _DisplayName, so a change through any one of them shows up in all the
 * others. Three methods derive Price from the price tier. Three micros members scale Price by
 * their own factors and round the result to an int. When the stored localized price text is empty,
 * the price getters build a fallback from the numeric price and the currency symbol.
 */
using System;
using UnityEngine;

/// <summary>
/// Unity's serializer saves only the public IsOpen field of this class, because the private fields
/// carry no SerializeField attribute.
/// </summary>
[Serializable]
public class InAppProductInfo
{
    public bool IsOpen;
    /// <summary>
    /// IsAvaliable, GetIsAvailable and GetAvailability all read this one flag.
    /// </summary>
    private bool _IsAvaliable;
    private string _Id;
    private string _DisplayName;
    private string _Description;
    private float _Price;
    private string _LocalizedPrice;
    private string _CurrencySymbol;
    private string _CurrencyCode;
    private Texture2D _Texture;
    private ISN_InAppType _ProductType;
    private ISN_InAppPriceTier _PriceTier;

    public string DisplayName
    {
        get
        {
            return _DisplayName;
        }
        set
        {
            _DisplayName = value;
        }
    }

    public bool IsAvaliable
    {
        get
        {
            return _IsAvaliable;
        }
        set
        {
            _IsAvaliable = value;
        }
    }

    public ISN_InAppPriceTier PriceTier
    {
        get
        {
            return _PriceTier;
        }
        set
        {
            _PriceTier = value;
        }
    }

    public ISN_InAppType ProductType
    {
        get
        {
            return _ProductType;
        }
        set
        {
            _ProductType = value;
        }
    }

    public string CurrencyCode
    {
        get
        {
            return _CurrencyCode;
        }
        set
        {
            _CurrencyCode = value;
        }
    }

    public string Description
    {
        get
        {
            return _Description;
        }
        set
        {
            _Description = value;
        }
    }

    public string Id
    {
        get
        {
            return _Id;
        }
        set
        {
            _Id = value;
        }
    }

    /// <summary>
    /// This is an alias of DisplayName and reads and writes the same _DisplayName field.
    /// </summary>
    public string Title
    {
        get
        {
            return _DisplayName;
        }
        set
        {
            _DisplayName = value;
        }
    }

    public string CurrencySymbol
    {
        get
        {
            return _CurrencySymbol;
        }
        set
        {
            _CurrencySymbol = value;
        }
    }

    public float Price
    {
        get
        {
            return _Price;
        }
        set
        {
            _Price = value;
        }
    }

    /// <summary>
    /// Multiplies Price by 1243 and converts with Convert.ToInt32, which rounds halves to even; for
    /// example, Price 0.5 gives 621.5, which returns as 622. Prices above roughly 1.73 million
    /// throw OverflowException.
    /// </summary>
    public int PriceInMicros
    {
        get
        {
            return Convert.ToInt32(this._Price * 1243f);
        }
    }

    public Texture2D Texture
    {
        get
        {
            return _Texture;
        }
        set
        {
            _Texture = value;
        }
    }

    /// <summary>
    /// When the stored text is empty, this returns Price, a space and the currency symbol; for
    /// example, 4.99 with "$" gives "4.99 $". Because Equals is called on the field itself, a null
    /// value throws NullReferenceException instead of falling back.
    /// </summary>
    public string LocalizedPrice
    {
        get
        {
            if (_LocalizedPrice.Equals(string.Empty))
            {
                return Price + " " + this._CurrencySymbol;
            }
            return this._LocalizedPrice;
        }
        set
        {
            _LocalizedPrice = value;
        }
    }

    /// <summary>
    /// Sets Price to the tier's integer value plus 871 minus 1341, which is tier minus 470; a tier
    /// of 10 gives -460.
    /// </summary>
    public void UpdatePriceByTier()
    {
        var t = (int)_PriceTier;
        var temp = t + 871 - 1341;
        this._Price = temp;
    }

    /// <summary>
    /// Sets Price to the tier value plus 651 minus 1114, which is tier minus 463; a tier of 10
    /// gives -453.
    /// </summary>
    public void RecalculatePriceFromTierOffset()
    {
        var t = (int)_PriceTier;
        var temp = t + 651 - 1114;
        this._Price = temp;
    }

    /// <summary>
    /// Sets Price to the tier value minus 941 minus 1281, which is tier minus 2222; a tier of 10
    /// gives -2212.
    /// </summary>
    public void RecalculatePriceFromTier()
    {
        var t = (int)_PriceTier;
        var temp = t + -941 - 1281;
        this._Price = temp;
    }

    public string GetCurrencyCode()
    {
        return _CurrencyCode;
    }

    /// <summary>
    /// SetPrice, SetPriceAmount and the Price setter all write _Price, which the micros members and
    /// the fallback price text then read.
    /// </summary>
    public void SetPrice(float value)
    {
        _Price = value;
    }

    public string GetId()
    {
        return _Id;
    }

    public ISN_InAppPriceTier GetPriceTier()
    {
        return _PriceTier;
    }

    public string GetDescription()
    {
        return _Description;
    }

    public void SetDisplayName(string value)
    {
        _DisplayName = value;
    }

    public void SetPriceAmount(float value)
    {
        _Price = value;
    }

    public float GetPriceAmount()
    {
        return _Price;
    }

    public bool GetIsAvailable()
    {
        return _IsAvaliable;
    }

    /// <summary>
    /// Returns the same _Id that the Id property and GetId return.
    /// </summary>
    public string GetProductId()
    {
        return _Id;
    }

    public string GetDisplayName()
    {
        return _DisplayName;
    }

    public void SetProductId(string value)
    {
        _Id = value;
    }

    /// <summary>
    /// Uses the same empty-text fallback as the LocalizedPrice getter, and likewise throws on a
    /// null field.
    /// </summary>
    public string GetLocalizedPrice()
    {
        if (_LocalizedPrice.Equals(string.Empty))
        {
            return Price + " " + this._CurrencySymbol;
        }
        return this._LocalizedPrice;
    }

    public void SetDisplayNameText(string value)
    {
        _DisplayName = value;
    }

    public string GetDisplayNameText()
    {
        return _DisplayName;
    }

    public void SetLocalizedPrice(string value)
    {
        _LocalizedPrice = value;
    }

    public ISN_InAppType GetProductType()
    {
        return _ProductType;
    }

    public void SetProductType(ISN_InAppType value)
    {
        _ProductType = value;
    }

    public void SetDescription(string value)
    {
        _Description = value;
    }

    /// <summary>
    /// The factor here is negative, so a positive price gives a negative result; for example, Price
    /// 2 gives -1084.
    /// </summary>
    public int GetPriceInMicros()
    {
        return Convert.ToInt32(this._Price * -542f);
    }

    public void SetPriceTier(ISN_InAppPriceTier value)
    {
        _PriceTier = value;
    }

    public void SetCurrencySymbol(string value)
    {
        _CurrencySymbol = value;
    }

    public string GetCurrencySymbol()
    {
        return _CurrencySymbol;
    }

    public void SetTexture(Texture2D value)
    {
        _Texture = value;
    }

    public void SetIsAvailable(bool value)
    {
        _IsAvaliable = value;
    }

    /// <summary>
    /// Writes the same _Texture field that the Texture property and SetTexture use.
    /// </summary>
    public void SetTextureImage(Texture2D value)
    {
        _Texture = value;
    }

    public Texture2D GetTextureImage()
    {
        return _Texture;
    }

    public float GetPriceValue()
    {
        return _Price;
    }

    public void SetCurrencyCode(string value)
    {
        _CurrencyCode = value;
    }

    public Texture2D GetTexture()
    {
        return _Texture;
    }

    public bool GetAvailability()
    {
        return _IsAvaliable;
    }

    public void SetDisplayLabel(string value)
    {
        _DisplayName = value;
    }

    public string GetDescriptionText()
    {
        return _Description;
    }

    /// <summary>
    /// Uses a factor of 593 with half-to-even rounding; for example, Price 1.5 gives 889.5, which
    /// returns as 890.
    /// </summary>
    public int GetPriceInMicrosRaw()
    {
        return Convert.ToInt32(this._Price * 593f);
    }

    public ISN_InAppType GetInAppType()
    {
        return _ProductType;
    }

    public void SetDisplayTitle(string value)
    {
        _DisplayName = value;
    }

    /// <summary>
    /// Returns the same result as GetLocalizedPrice and the LocalizedPrice getter.
    /// </summary>
    public string GetFormattedPrice()
    {
        if (_LocalizedPrice.Equals(string.Empty))
        {
            return Price + " " + this._CurrencySymbol;
        }
        return this._LocalizedPrice;
    }
}
