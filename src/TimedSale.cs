/*
 * Time-boxed sale that runs for durationInMinutes from startDate and adds a VIP flag to Sale. It
 * extends the saved keys with its own fields and compares by remaining time, so sorting puts the
 * offer that ends soonest first.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

public class TimedSale : Sale, IComparable<TimedSale>
{
    public TimedSale()
        : base()
    {
    }

    /// <summary>
    /// Starts the sale now, in UTC; durationInMinutes stays 0 until set, so until then the sale
    /// counts as already ended.
    /// </summary>
    public TimedSale(SaleType saleType)
        : this()
    {
        this.saleType = saleType;
        this.startDate = DateTime.UtcNow;
    }

    public DateTime startDate
    {
        get;
        set;
    }

    public int durationInMinutes
    {
        get;
        set;
    }

    public bool isVipPerk
    {
        get;
        set;
    }

    public override void Decode(Dictionary<string, object> decoded)
    {
        // Base keys are read first; the three extra keys follow the same optional-key rule.
        base.Decode(decoded);

        if (decoded.ContainsKey("startDate"))
        {
            this.startDate = DateTime.Parse(decoded["startDate"].ToString());
        }

        if (decoded.ContainsKey("durationInMinutes"))
        {
            this.durationInMinutes = int.Parse(decoded["durationInMinutes"].ToString());
        }

        if (decoded.ContainsKey("isVipPerk"))
        {
            this.isVipPerk = Boolean.Parse(decoded["isVipPerk"].ToString());
        }
    }

    public override string Encode()
    {
        Dictionary<string, string> encoded = base.EncodeBaseAttributes();

        encoded.Add("durationInMinutes", this.durationInMinutes.ToString());
        encoded.Add("startDate", this.startDate.ToString());
        encoded.Add("isVipPerk", this.isVipPerk.ToString());


        return Json.Serialize(encoded);
    }

    /// <summary>
    /// Returns 0 after the end and truncates otherwise: 90.9 minutes left returns 90.
    /// </summary>
    public int GetRemainingTimeInMinutes()
    {
        if (DateTime.UtcNow > this.startDate.AddMinutes(this.durationInMinutes))
            return 0;

        return (int)(this.startDate.AddMinutes(this.durationInMinutes) - DateTime.UtcNow).TotalMinutes;
    }

	public TimeSpan GetRemainingActiveTime()
	{
		// Unlike GetRemainingTimeInMinutes, this is not clamped and turns negative after the end.
		return this.startDate.AddMinutes(this.durationInMinutes) - DateTime.UtcNow;
	}

    public bool LimitedTimeActive()
    {
        // Non-timed sale types are never active here, whatever their dates.
        if (this.saleType < SaleType.TimedSale1_Jackpot)
            return false;

        return DateTime.UtcNow < this.startDate.AddMinutes(this.durationInMinutes);
    }

    public override string ToString()
    {
        return base.ToString() +
            string.Format(
                ", startDate = {0}, durationInMinutes = {1}, pricePont = {2}",
                this.startDate, this.durationInMinutes, this.pricePoint);
    }

	/// <summary>
	/// Orders by ascending remaining time, so a sale that has already ended (negative time) sorts
	/// before running ones.
	/// </summary>
	public int CompareTo(TimedSale compareSale)
	{
		return this.GetRemainingActiveTime().CompareTo(compareSale.GetRemainingActiveTime());
	}
}
