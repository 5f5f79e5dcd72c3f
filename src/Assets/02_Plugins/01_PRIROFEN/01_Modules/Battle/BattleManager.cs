/*
 * Declares a battle manager derived from MonoSingleton, with no members of its own.
 */
namespace GA.Battle
{
    public class BattleManager : MonoSingleton<BattleManager> {
    }

}
