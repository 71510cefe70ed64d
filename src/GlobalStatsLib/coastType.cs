/*
 * Eight coastType kinds with implicit values zero to seven; none is seven.
 */
namespace GlobalStatsLib
{
    public enum coastType
    {
        drink,
        fruit,
        fruitMedium,
        fruitHard,
        glass_s_c,
        glass_m_c,
        glass_h_c,
        none
    }
}
