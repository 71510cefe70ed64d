/*
 * Holds static price values and a score total stored in PlayerPrefs.
 */
using UnityEngine;


namespace GlobalStatsLib {
    public static class GlobalStats {

        public static double popMoneyCoins = 50;
        public static double DrinkCoast = 50;
        public static double fruitCoast = 20;
        public static double fruitCoastMedium = 25;
        public static double fruitCoastHard = 30;
        public static double glass_s_coast = 20;
        public static double glass_m_cost = 25;
        public static double glass_h_coast = 30;


        public static double Scores
        {
            get
            {
                if (PlayerPrefs.HasKey("Scores"))
                {
                    // The score is stored as a string so the full double can be saved.
                    return double.Parse(PlayerPrefs.GetString("Scores"));
                }
                return 0;
            }
            set
            {
                PlayerPrefs.SetString("Scores", value.ToString());
            }
        }

        /// <summary>
        /// Maps each coastType to its price; coastType.none and any value not listed return 0.
        /// </summary>
        public static double GetPrceForType(coastType type_)
        {
            switch (type_)
            {
                case coastType.drink:
                    {
                        return DrinkCoast;
                    }
                case coastType.fruit:
                    {
                        return fruitCoast;
                    }
                case coastType.none:
                    {
                        return 0;
                    }
                case coastType.fruitMedium:
                    {
                        return fruitCoastMedium;
                    }
                case coastType.fruitHard:
                    {
                        return fruitCoastHard;
                    }
                case coastType.glass_s_c:
                    {
                        return glass_s_coast;
                    }
                case coastType.glass_m_c:
                    {
                        return glass_m_cost;
                    }
                case coastType.glass_h_c:
                    {
                        return glass_h_coast;
                    }
            }
            return 0;
        }


    }
}
