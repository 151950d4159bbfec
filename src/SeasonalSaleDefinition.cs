/*
 * Immutable description of a seasonal sale: its type, controller name, start and end dates, and
 * the sprite and colour of its sale button. All values are set in the constructor and the setters
 * are private, so an instance cannot change after creation.
 */
using System;
using UnityEngine;

public class SeasonalSaleDefinition
{
    public SeasonalSaleDefinition(SaleType type, string controller, DateTime startDate, DateTime endDate, string saleButtonSpriteName, bool saleButtonCustomColor, Color saleButtonColor)
    {
        this.type = type;
        this.controller = controller;
        this.startDate = startDate;
        this.endDate = endDate;
        this.saleButtonSpriteName = saleButtonSpriteName;
        this.saleButtonCustomColor = saleButtonCustomColor;
        this.saleButtonColor = saleButtonColor;
    }

    
    public DateTime startDate
    {
        get;
        private set;
    }

    public DateTime endDate
    {
        get;
        private set;
    }

    public string controller
    {
        get;
        private set;
    }

    public SaleType type
    {
        get;
        private set;
    }

    public string saleButtonSpriteName
    {
        get;
        private set;
    }

    public bool saleButtonCustomColor
    {
        get;
        private set;
    }

    public Color saleButtonColor
    {
        get;
        private set;
    }
}
