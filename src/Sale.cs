/*
 * Data model for a sale offer: amount, price point, package index, window type and expiry, plus a
 * seen flag that stamps its own time. Decode reads a parsed JSON dictionary and Encode writes the
 * same keys back as strings, so a sale can be saved and restored. Validity and the timed or
 * seasonal class are derived from the sale type and the current time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MiniJSON;

public class Sale
{
    /// <summary>
    /// Floor that Decode applies to pricePoint.
    /// </summary>
    public const float MIN_PRICE_POINT = 1.99f;    

    /// <summary>
    /// Enum value at which the seasonal sale types begin; IsSeasonalSale compares against it.
    /// </summary>
    private const int FirstSeasonalSaleTypeValue = 9;

    public Sale()
    {
        this.saleWindowType = SaleWindowType.None;
    }

    public decimal amount
    {
        get;
        set;
    }

    public DateTime expirationTime
    {
        get;
        set;
    }

    public SaleType saleType
    {
        get;
        set;
    }

    public SaleWindowType saleWindowType
    {
        get;
        set;
    }

    private bool _seen;
    public bool seen
    {
        get
        {
            return this._seen;
        }
        // Setting true stamps lastSeen with the current UTC time; setting false leaves lastSeen as
        // it was.
        set
        {
            this._seen = value;

            if (value)
            {
                this.lastSeen = DateTime.UtcNow;
            }
        }
    }
    
    public DateTime lastSeen
    {
        get;
        private set;
    }

    /// <summary>
    /// Each key is optional, and a missing one keeps the current value; a value that is present but
    /// malformed makes its Parse call throw. Values pass through ToString first, so both strings
    /// and numbers are accepted.
    /// </summary>
    public virtual void Decode(Dictionary<string, object> decoded)
    {   
        if (decoded == null)
            return;

        if (decoded.ContainsKey("amount"))
        {
            this.amount = Decimal.Parse(decoded["amount"].ToString());
        }

        if (decoded.ContainsKey("expirationTime"))
        {
            this.expirationTime = DateTime.Parse(decoded["expirationTime"].ToString());
        }

        if (decoded.ContainsKey("saleType"))
        {
            this.saleType = (SaleType)Int32.Parse(decoded["saleType"].ToString());
        }

        if (decoded.ContainsKey("seen"))
        {
            this.seen = Boolean.Parse(decoded["seen"].ToString());
        }

        if (decoded.ContainsKey("minimumPriceToPurchase"))
        {
            this.pricePoint = Single.Parse(decoded["minimumPriceToPurchase"].ToString(), NumberStyles.Any);
        }

        if (decoded.ContainsKey("packageIndex"))
        {
            this.packageIndex = Int32.Parse(decoded["packageIndex"].ToString(), NumberStyles.Any);
        }

        if (decoded.ContainsKey("saleWindowType"))
        {
            this.saleWindowType = (SaleWindowType)Int32.Parse(decoded["saleWindowType"].ToString(), NumberStyles.Any);
        }

        // Reading lastSeen after seen lets the stored timestamp replace the one the seen setter
        // just stamped.
        if (decoded.ContainsKey("lastSeen"))
        {
            this.lastSeen = DateTime.Parse(decoded["lastSeen"].ToString());
        }

        // Applies whether or not the key was present: a stored 0.99, or no key at all, ends as
        // 1.99.
        this.pricePoint = Math.Max(this.pricePoint, MIN_PRICE_POINT);
    }

    public virtual string Encode()
    {
        return Json.Serialize(this.EncodeBaseAttributes());
    }

    /// <summary>
    /// All values become strings in the current culture's format, which matches the
    /// culture-dependent Parse calls in Decode.
    /// </summary>
    protected Dictionary<string, string> EncodeBaseAttributes()
    {
        Dictionary<string, string> encoded = new Dictionary<string, string>();

        encoded.Add("amount", this.amount.ToString());
        encoded.Add("expirationTime", this.expirationTime.ToString());
        encoded.Add("saleType", ((int)this.saleType).ToString());
        encoded.Add("seen", this.seen.ToString());
        encoded.Add("minimumPriceToPurchase", this.pricePoint.ToString());
        encoded.Add("packageIndex", this.packageIndex.ToString());
        encoded.Add("saleWindowType", ((int)this.saleWindowType).ToString());
        encoded.Add("lastSeen", this.lastSeen.ToString());

        return encoded;
    }

    public bool Valid
    {
        get
        {
            // Two types depend on outside state before expiry is checked: a non-purchaser reminder
            // needs NonBuyer, and game_of_the_week needs that feature to be available.
            if (saleType == SaleType.non_purchasers_reminder && !SalesHandler.NonBuyer)
                return false;

            if (saleType == SaleType.game_of_the_week && !MonoSingletonSelfGenerating<GameOfTheWeek>.Instance.isAvailable)
                return false;

            return DateTimeCheat.UtcNow < expirationTime;
        }
    }

    public TimeSpan RemainingTime
    {
        get
        {
            // Negative once the sale has expired.
            return this.expirationTime - DateTimeCheat.UtcNow;
        }
    }

    public override string ToString()
    {
        return "saleType: " + saleType.ToString() + ", expirationTime: " + expirationTime.ToLocalTime().ToString() + ", amount: " + amount + " pricePoint " + pricePoint + " packageIndex " + packageIndex;
    }

    public bool IsTimedSale
    {
        get
        {
            // Treats every SaleType value at or above TimedSale1_Jackpot as timed, so the order of
            // the enum matters.
            return this.saleType >= SaleType.TimedSale1_Jackpot;
        }
    }

    public float pricePoint
    {
        get;
        set;
    }

    public int packageIndex
    {
        get;
        set;
    }

    public bool IsSeasonalSale
    {
        get
        {
            // Seasonal types are the values from 9 up to, but not including, TimedSale1_Jackpot.
            return (int)this.saleType >= FirstSeasonalSaleTypeValue && this.saleType < SaleType.TimedSale1_Jackpot;
        }
    }
}
