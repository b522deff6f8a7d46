/*
 * Holds the player's saved game state as a scene singleton and keeps it in step with PlayerPrefs.
 * Awake publishes the instance and loads, writing default keys first when the stored flags are
 * missing or false. Methods that change a saved field write its key immediately. Stored equipment
 * and marketing levels become Equipment and Marketing objects. Their summed values feed the
 * concert payout and the income, and both totals are scaled by BuffManager.
 */
using UnityEngine;

public class GlobalVariable : MonoBehaviour
{
    public static GlobalVariable instance;

    public float diamondTotal;

    public float moneyTotal;
    public float shareTotal;
    public float moneyIncrement;
    public float moneyConcert;
    public float equipmentValue;

    public int equippedCostume;
    public int popularityValue;
    public int musicRankValue;

    public int doneConcert;

    public bool isTutorialDone;

    public bool isRate;

    public System.DateTime dailyShare;
    public System.DateTime dailyGift;

    public Equipment[] equipment;
    public Marketing[] marketing;

    public int[] genre;
    public int[] costume;

    /// <summary>
    /// Other scripts reach this state through instance, so it is assigned before loading.
    /// </summary>
    void Awake ()
    {
        Application.targetFrameRate = 60;
        instance = this;

        LoadDatabase();
    }

    /// <summary>
    /// With newDatabase false, defaults are written whenever either flag is unset or false.
    /// CreateDatabase itself stores tutorial as false, so every load rewrites the defaults until
    /// that flag has been stored as true.
    /// </summary>
    public void LoadDatabase ()
    {
        bool newDatabase = false;

        if (newDatabase || !PlayerPrefsX.GetBool("tutorial") || !PlayerPrefsX.GetBool("database"))
        {
            CreateDatabase();
        }
        ReadDatabase();
    }

    /// <summary>
    /// Sums GetValue over every item, then scales it as a percentage by popularity plus five per
    /// music rank. Value 100 with popularity 10 and rank 2 gives 100·120/100 = 120 before the
    /// concert buff. The 100f keeps the division in floating point.
    /// </summary>
    public void CountMoneyConcert()
    {
        equipmentValue = 0;
        for (int i = 0; i < equipment.Length; i++)
        {
            equipmentValue += equipment[i].GetValue();
        }

        moneyConcert = 1 * equipmentValue * ((100 + popularityValue + musicRankValue * 5) / 100f);
        moneyConcert *= BuffManager.instance.GetBuffValue(BuffManager.TYPE.CONCERT);
    }

    /// <summary>
    /// Income is the plain sum of marketing values times the income buff, with no popularity
    /// factor.
    /// </summary>
    public void CountMoneyIncrement()
    {
        moneyIncrement = 0;
        for (int i = 0; i < marketing.Length; i++)
        {
            moneyIncrement += marketing[i].GetValue();
        }

        moneyIncrement *= BuffManager.instance.GetBuffValue(BuffManager.TYPE.INCOME);
    }

    /// <summary>
    /// doneConcert counts concerts finished before this one, so the payout doubles when it is 12,
    /// 24 and so on, which are the 13th and 25th concerts; a count of 0 is excluded. genre is
    /// indexed by GetNumber minus 1, so that number must be 1 to 6.
    /// </summary>
    public void ConcertDone ()
    {
        if (doneConcert != 0 && doneConcert % 12 == 0)
        {
            SaveMoney(moneyConcert * 2);
        }
        else
        {
            SaveMoney(moneyConcert);
        }

        int number = GenreManager.instance.GetNumber();
        genre[number - 1]++;
        PlayerPrefsX.SetIntArray("genre", genre);

        doneConcert++;
        PlayerPrefs.SetInt("doneConcert", doneConcert);
    }

    /// <summary>
    /// The money and diamond methods each add or subtract, then write the new total to its key at
    /// once.
    /// </summary>
    public void SaveMoney(float money)
    {
        moneyTotal += money;

        PlayerPrefs.SetFloat("moneyTotal", moneyTotal);
    }

    public void SpendMoney(float money)
    {
        moneyTotal -= money;

        PlayerPrefs.SetFloat("moneyTotal", moneyTotal);
    }

    public void SaveDiamond(float diamond)
    {
        diamondTotal += diamond;

        PlayerPrefs.SetFloat("diamondTotal", diamondTotal);
    }

    public void SpendDiamond(float diamond)
    {
        diamondTotal -= diamond;

        PlayerPrefs.SetFloat("diamondTotal", diamondTotal);
    }

    /// <summary>
    /// number is one-based (1 to 19). The level is read from the stored array rather than from
    /// equipment, incremented, rebuilt into a new Equipment and saved, and only then is the concert
    /// payout recomputed.
    /// </summary>
    public void BuyEquipment (int number)
    {
        int[] equipmentLevel = PlayerPrefsX.GetIntArray("equipmentLevel");
        equipmentLevel[number - 1]++;
        equipment[number - 1] = new Equipment(number, equipmentLevel[number - 1]);
        PlayerPrefsX.SetIntArray("equipmentLevel", equipmentLevel);

        CountMoneyConcert();
    }

    /// <summary>
    /// Works like BuyEquipment for the 14 marketing slots, ending with the income recomputed.
    /// </summary>
    public void BuyMarketing (int number)
    {
        int[] marketingLevel = PlayerPrefsX.GetIntArray("marketingLevel");
        marketingLevel[number - 1]++;
        marketing[number - 1] = new Marketing(number, marketingLevel[number - 1]);
        PlayerPrefsX.SetIntArray("marketingLevel", marketingLevel);

        CountMoneyIncrement();
    }

    /// <summary>
    /// number is one-based; a 1 marks ownership in the five-slot costume array.
    /// </summary>
    public void BuyCostume(int number)
    {
        costume[number - 1] = 1;
        PlayerPrefsX.SetIntArray("costume", costume);
    }

    public void EquipCostume (int number)
    {
        equippedCostume = number;
        PlayerPrefs.SetInt("equippedCostume", equippedCostume);
    }

    /// <summary>
    /// Pays one concert payout plus 100 times the income, and 2 diamonds. The stored next-claim
    /// time is tomorrow at midnight: a claim at 15:30 on day D stores D+1 00:00:00. The field
    /// itself keeps D+1 15:30 until a reload parses the string.
    /// </summary>
    public void ClaimFacebookShare()
    {
        float value = instance.moneyConcert * 1 + instance.moneyIncrement * 10 * 10;
        instance.SaveDiamond(2);
        instance.SaveMoney(value);

        GameplayManager.instance.RefreshOnlyMoney();

        dailyShare = System.DateTime.Now.AddDays(1);
        System.DateTime dateTime = new System.DateTime(dailyShare.Year, dailyShare.Month, dailyShare.Day, 0, 0, 0);

        PlayerPrefs.SetString("dailyShare", dateTime.ToString());
    }

    public void ClaimDailyGift()
    {
        // Pays the gift that DailyGiftManager previews: one concert plus 60 times the income.
        float value = instance.moneyConcert * 1 + instance.moneyIncrement * 60;
        instance.SaveMoney(value);
        instance.SaveDiamond(1);

        GameplayManager.instance.RefreshOnlyMoney();

        // Uses the same midnight truncation as the share claim.
        dailyGift = System.DateTime.Now.AddDays(1);
        System.DateTime dateTime = new System.DateTime(dailyGift.Year, dailyGift.Month, dailyGift.Day, 0, 0, 0);

        PlayerPrefs.SetString("dailyGift", dateTime.ToString());
    }

    /// <summary>
    /// Divides by 1000 until the next step would fall below 1, then prints one decimal with that
    /// unit. For 1,234,567 the million step gives 1.23 and the billion step falls below 1, so the
    /// result is "1.2 Mi". Amounts under 1000, including any negative amount, print unscaled, and
    /// from 1000 trillion upward every amount uses "Qi".
    /// </summary>
    public string MoneyToString(float money)
    {
        float thousand = money / 1000;
        if (thousand < 1)
        {
            return money.ToString("F1");
        }

        float million = thousand / 1000;
        if (million < 1)
        {
            return thousand.ToString("F1") + " K";
        }

        float billion = million / 1000;
        if (billion < 1)
        {
            return million.ToString("F1") + " Mi";
        }

        float trillion = billion / 1000;
        if (trillion < 1)
        {
            return billion.ToString("F1") + " Bi";
        }

        float quadrillion = trillion / 1000;
        if (quadrillion < 1)
        {
            return trillion.ToString("F1") + " Ti";
        }

        return quadrillion.ToString("F1") + " Qi";
    }

    #region DATABASE
    /// <summary>
    /// Fresh-save defaults: 2 diamonds, 100 money, and costume 1 owned and equipped. The arrays are
    /// zeroed and sized 19, 14, 6 and 5 to match equipment, marketing, genres and costumes. Both
    /// daily timestamps are set to now.
    /// </summary>
    private void CreateDatabase ()
    {
        PlayerPrefsX.SetBool("rate", false);
        PlayerPrefsX.SetBool("tutorial", false);
        PlayerPrefsX.SetBool("database", true);
        PlayerPrefs.SetFloat("diamondTotal", 2);
        PlayerPrefs.SetFloat("moneyTotal", 100);
        PlayerPrefs.SetFloat("shareTotal", 0);
        PlayerPrefs.SetInt("equippedCostume", 1);
        PlayerPrefs.SetInt("doneConcert", 0);
        PlayerPrefs.SetString("dailyShare", System.DateTime.Now.ToString());
        PlayerPrefs.SetString("dailyGift", System.DateTime.Now.ToString());

        PlayerPrefsX.SetIntArray("equipmentLevel", new int[19]);
        PlayerPrefsX.SetIntArray("marketingLevel", new int[14]);

        PlayerPrefsX.SetIntArray("genre", new int[6]);
        PlayerPrefsX.SetIntArray("costume", new int[] { 1,0,0,0,0});
    }

    /// <summary>
    /// Loads the fields and repairs older saves. A stored equipped costume of 0 becomes 1. Genre or
    /// costume arrays that are empty, or of another length, are rebuilt at 6 and 5 entries, copying
    /// the overlapping prefix: a stored costume array {1, 1, 0} becomes {1, 1, 0, 0, 0}, and a
    /// longer array loses its tail.
    /// </summary>
    private void ReadDatabase ()
    {
        isRate = PlayerPrefsX.GetBool("rate");
        isTutorialDone = PlayerPrefsX.GetBool("tutorial");

        diamondTotal = PlayerPrefs.GetFloat("diamondTotal");
        moneyTotal = PlayerPrefs.GetFloat("moneyTotal");
        shareTotal = PlayerPrefs.GetFloat("shareTotal");
        if (PlayerPrefs.GetInt("equippedCostume") == 0)
        {
            PlayerPrefs.SetInt("equippedCostume", 1);
        }
        equippedCostume = PlayerPrefs.GetInt("equippedCostume");

        doneConcert = PlayerPrefs.GetInt("doneConcert");

        dailyShare = System.DateTime.Parse(PlayerPrefs.GetString("dailyShare"));
        dailyGift = System.DateTime.Parse(PlayerPrefs.GetString("dailyGift"));

        ReadEquipment();
        ReadMarketing();
        if (PlayerPrefsX.GetIntArray("genre").Length == 0)
        {
            PlayerPrefsX.SetIntArray("genre", new int[6]);
        }
        else if (PlayerPrefsX.GetIntArray("genre").Length != 6)
        {
            int[] newGenre = new int[6];
            int[] oldGenre = PlayerPrefsX.GetIntArray("genre");
            for (int i = 0; i < newGenre.Length; i++)
            {
                if (i < oldGenre.Length)
                {
                    newGenre[i] = oldGenre[i];
                }
            }
            PlayerPrefsX.SetIntArray("genre", newGenre);
        }

        if (PlayerPrefsX.GetIntArray("costume").Length == 0)
        {
            PlayerPrefsX.SetIntArray("costume", new int[] { 1, 0, 0, 0, 0 });
        }
        else if (PlayerPrefsX.GetIntArray("costume").Length != 5)
        {
            int[] newCostume = new int[] { 1, 0, 0, 0, 0 };
            int[] oldCostume = PlayerPrefsX.GetIntArray("costume");
            for (int i = 0; i < newCostume.Length; i++)
            {
                if (i < oldCostume.Length)
                {
                    newCostume[i] = oldCostume[i];
                }
            }
            PlayerPrefsX.SetIntArray("costume", newCostume);
        }

        genre = PlayerPrefsX.GetIntArray("genre");
        costume = PlayerPrefsX.GetIntArray("costume");
    }

    /// <summary>
    /// Allocates 19 slots only when equipment is null; an array already assigned to the public
    /// field keeps its length. Slot i gets id i + 1 and the stored level, so the stored array must
    /// hold at least as many entries as there are slots.
    /// </summary>
    private void ReadEquipment ()
    {
        if (equipment == null)
        {
            equipment = new Equipment[19];
        }

        int[] equipmentLevel = PlayerPrefsX.GetIntArray("equipmentLevel");
        for (int i = 0; i < equipment.Length; i++)
        {
            equipment[i] = new Equipment(i + 1, equipmentLevel[i]);
        }
    }

    /// <summary>
    /// Writes each slot's level back in slot order, the inverse of ReadEquipment.
    /// </summary>
    private void SaveEquipment()
    {
        int[] equipmentLevel = new int[equipment.Length];
        for (int i = 0; i < equipmentLevel.Length; i++)
        {
            equipmentLevel[i] = equipment[i].level;
        }

        PlayerPrefsX.SetIntArray("equipmentLevel", equipmentLevel);
    }

    /// <summary>
    /// Works like ReadEquipment, with 14 default slots.
    /// </summary>
    private void ReadMarketing()
    {
        if (marketing == null)
        {
            marketing = new Marketing[14];
        }

        int[] marketingLevel = PlayerPrefsX.GetIntArray("marketingLevel");
        for (int i = 0; i < marketing.Length; i++)
        {
            marketing[i] = new Marketing(i + 1, marketingLevel[i]);
        }
    }

    private void SaveMarketing()
    {
        int[] marketingLevel = new int[marketing.Length];
        for (int i = 0; i < marketing.Length; i++)
        {
            marketingLevel[i] = marketing[i].level;
        }

        PlayerPrefsX.SetIntArray("marketingLevel", marketingLevel);
    }
    #endregion
}
