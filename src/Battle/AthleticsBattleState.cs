/*
 * Names the phases an arena battle can be in.
 */
namespace Battle
{
    public enum AthleticsBattleState
    {
        BeforeBattleStart,
        InTheBattle,
        BattleEnd,
        WaitingForBattle
    }
}
