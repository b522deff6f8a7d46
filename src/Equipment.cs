/*
 * Describes one upgradeable item by a fixed id from 1 to 19. The constructor stores the level and
 * loads that id's name and base figures from a table. GetCost and GetValue scale those figures
 * linearly with the level. GlobalVariable sums GetValue over all items to get the concert payout.
 */
using UnityEngine;

public class Equipment {

    public int id;
    public string name;
    public int level;

    private float baseCost;
    private float baseCostPercent;
    private float baseValue;
    private float baseValuePercent;

    public Equipment(int id, int level)
    {
        Init(id, level);
    }

    /// <summary>
    /// Cost is the base plus baseCostPercent of the base for each level above 1. Camera (10, 5%)
    /// costs 10 at level 1 and 10 + 10·5·2/100 = 11 at level 3.
    /// </summary>
    public float GetCost ()
    {
        return baseCost + baseCost * baseCostPercent * (level - 1) / 100;
    }

    /// <summary>
    /// Level 0 contributes nothing. Otherwise the value is base times level plus baseValuePercent
    /// of the base for each level above 1. Camera (30, 8%) gives exactly 30 at level 1 and 60 +
    /// 30·8·1/100 = 62.4 at level 2.
    /// </summary>
    public float GetValue ()
    {
        if (level == 0)
        {
            return 0;
        }

        return baseValue * level + baseValue * baseValuePercent * (level - 1) / 100;
    }

    /// <summary>
    /// Picks figures by id through a chain of comparisons. An id outside 1 to 19 matches no branch,
    /// so name stays null, every base figure stays 0, and GetCost and GetValue both return 0.
    /// Percentages are plain numbers that the formulas divide by 100.
    /// </summary>
    private void Init(int id, int level)
    {
        this.id = id;
        this.level = level;

        // GlobalVariable builds items with id i + 1 for slots 0 to 18, so each branch here fills
        // exactly one slot.
        if (id == 1)
        {
            name = "Camera";
            baseCost = 10f;
            baseCostPercent = 5;
            baseValue = 30;
            baseValuePercent = 8;
        }
        else if (id == 2)
        {
            name = "Microphone";
            baseCost = 200f;
            baseCostPercent = 20;
            baseValue = 360;
            baseValuePercent = 40;
        }
        else if (id == 3)
        {
            name = "Poster";
            baseCost = 1000f;
            baseCostPercent = 25;
            baseValue = 900;
            baseValuePercent = 33;
        }
        else if (id == 4)
        {
            name = "Green Screen";
            baseCost = 4000;
            baseCostPercent = 20;
            baseValue = 2700;
            baseValuePercent = 40;
        }
        else if (id == 5)
        {
            name = "Guitar";
            baseCost = 20000;
            baseCostPercent = 25;
            baseValue = 6700;
            baseValuePercent = 33;
        }
        else if (id == 6)
        {
            name = "Table";
            baseCost = 80000;
            baseCostPercent = 25;
            baseValue = 6700;
            baseValuePercent = 33;
        }
        else if (id == 7)
        {
            name = "Junk Food";
            baseCost = 320000;
            baseCostPercent = 24;
            baseValue = 60000;
            baseValuePercent = 33;
        }
        else if (id == 8)
        {
            name = "Carpet";
            baseCost = 1300000;
            baseCostPercent = 25;
            baseValue = 180000;
            baseValuePercent = 33;
        }
        else if (id == 9)
        {
            name = "Lamp";
            baseCost = 5200000;
            baseCostPercent = 25;
            baseValue = 540000;
            baseValuePercent = 40;
        }
        else if (id == 10)
        {
            name = "Wall";
            baseCost = 20500000;
            baseCostPercent = 25;
            baseValue = 1600000;
            baseValuePercent = 32;
        }
        else if (id == 11)
        {
            name = "Floor";
            baseCost = 82000000;
            baseCostPercent = 28;
            baseValue = 5000000;
            baseValuePercent = 35;
        }
        else if (id == 12)
        {
            name = "Chair";
            baseCost = 286800000;
            baseCostPercent = 33;
            baseValue = 14000000;
            baseValuePercent = 31;
        }
        else if (id == 13)
        {
            name = "AC";
            baseCost = 860200000;
            baseCostPercent = 39;
            baseValue = 44000000;
            baseValuePercent = 36;
        }
        else if (id == 14)
        {
            name = "Speaker";
            baseCost = 2200000000;
            baseCostPercent = 45;
            baseValue = 120000000;
            baseValuePercent = 44;
        }
        else if (id == 15)
        {
            name = "Shelf";
            baseCost = 4800000000;
            baseCostPercent = 49;
            baseValue = 270000000;
            baseValuePercent = 50;
        }
        else if (id == 16)
        {
            name = "Keyboard";
            baseCost = 9700000000;
            baseCostPercent = 57;
            baseValue = 540000000;
            baseValuePercent = 56;
        }
        else if (id == 17)
        {
            name = "Shelf";
            baseCost = 17000000000;
            baseCostPercent = 66;
            baseValue = 950000000;
            baseValuePercent = 67;
        }
        else if (id == 18)
        {
            name = "Laptop";
            baseCost = 25500000000;
            baseCostPercent = 80;
            baseValue = 1400000000;
            baseValuePercent = 82;
        }
        else if (id == 19)
        {
            name = "Majestic Cat";
            baseCost = 31800000000;
            baseCostPercent = 90;
            baseValue = 1700000000;
            baseValuePercent = 92;
        }
    }
}
