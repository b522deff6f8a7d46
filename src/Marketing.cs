/*
 * Describes one promotion upgrade by a fixed id from 1 to 14. The constructor stores the level and
 * loads that id's name and base figures from a table. GetCost and GetValue apply the same linear
 * formulas as Equipment. GlobalVariable sums GetValue over all slots into the income, and an id
 * outside the table leaves every figure 0, so both methods return 0.
 */
using UnityEngine;

public class Marketing {

    public int id;
    public string name;
    public int level;

    private float baseCost;
    private float baseCostPercent;
    private float baseValue;
    private float baseValuePercent;

    public Marketing(int id, int level)
    {
        Init(id, level);
    }

    /// <summary>
    /// Tell Friends (25, 10%) costs 25 at level 1 and 25 + 25·10·2/100 = 30 at level 3.
    /// </summary>
    public float GetCost()
    {
        return baseCost + baseCost * baseCostPercent * (level - 1) / 100;
    }

    /// <summary>
    /// Level 0 yields 0. Tell Friends (1, 50%) gives 1 at level 1 and 1·3 + 1·50·2/100 = 4 at level
    /// 3.
    /// </summary>
    public float GetValue()
    {
        if (level == 0)
        {
            return 0;
        }

        return baseValue * level + baseValue * baseValuePercent * (level - 1) / 100;
    }

    /// <summary>
    /// Percentages are whole numbers that the formulas divide by 100. The ids are the one-based
    /// slot numbers that GlobalVariable assigns (i + 1) and that BuyMarketing receives.
    /// </summary>
    private void Init(int id, int level)
    {
        this.id = id;
        this.level = level;

        if (id == 1)
        {
            name = "Tell Friends";
            baseCost = 25;
            baseCostPercent = 10;
            baseValue = 1;
            baseValuePercent = 50;
        }
        else if (id == 2)
        {
            name = "Social Page";
            baseCost = 250;
            baseCostPercent = 20;
            baseValue = 2;
            baseValuePercent = 40;
        }
        else if (id == 3)
        {
            name = "QR Code Fliers";
            baseCost = 1250;
            baseCostPercent = 28;
            baseValue = 5;
            baseValuePercent = 33;
        }
        else if (id == 4)
        {
            name = "T-Shirt Marketing";
            baseCost = 4350;
            baseCostPercent = 21;
            baseValue = 15;
            baseValuePercent = 39;
        }
        else if (id == 5)
        {
            name = "Cross-Promotion";
            baseCost = 20000;
            baseCostPercent = 28;
            baseValue = 38;
            baseValuePercent = 34;
        }
        else if (id == 6)
        {
            name = "Radio Advertisement";
            baseCost = 70000;
            baseCostPercent = 28;
            baseValue = 110;
            baseValuePercent = 39;
        }
        else if (id == 7)
        {
            name = "Hire PR Person";
            baseCost = 245000;
            baseCostPercent = 28;
            baseValue = 280;
            baseValuePercent = 32;
        }
        else if (id == 8)
        {
            name = "Magazine Interview";
            baseCost = 857500;
            baseCostPercent = 27;
            baseValue = 850;
            baseValuePercent = 40;
        }
        else if (id == 9)
        {
            name = "Appear in TV Show";
            baseCost = 3100000;
            baseCostPercent = 25;
            baseValue = 2100;
            baseValuePercent = 39;
        }
        else if (id == 10)
        {
            name = "Crowdfunded Game";
            baseCost = 12100000;
            baseCostPercent = 25;
            baseValue = 5300;
            baseValuePercent = 33;
        }
        else if (id == 11)
        {
            name = "Start Controversy";
            baseCost = 48100000;
            baseCostPercent = 25;
            baseValue = 16000;
            baseValuePercent = 40;
        }
        else if (id == 12)
        {
            name = "Subway Advertisement";
            baseCost = 192100000;
            baseCostPercent = 25;
            baseValue = 40000;
            baseValuePercent = 33;
        }
        else if (id == 13)
        {
            name = "Biography Movie";
            baseCost = 768400000;
            baseCostPercent = 24;
            baseValue = 120000;
            baseValuePercent = 33;
        }
        else if (id == 14)
        {
            name = "World Tour";
            baseCost = 3100000000;
            baseCostPercent = 24;
            baseValue = 360000;
            baseValuePercent = 34;
        }
    }
}
