using System.Collections.Generic;

namespace Battle
{
    /// <summary>
    /// One arena battle as the game server sends it; fightResult 0 is a loss.
    /// </summary>
    public class BattleInfo
    {
        public int fightResult;
        public BattleData battleData;
        public Award award;

        public class BattleData
        {
            public List<Character> character;
            public List<Action> actions;
        }

        public class Award
        {
            public int coin;
            public int exp;
        }

        /// <summary>
        /// pos 0 and 2 are our side, 1 and 3 the enemy; type 1 hero, 2 mercenary, 3 monster.
        /// </summary>
        public class Character
        {
            public int pos;
            public int type;
            public int itemId;
            public string name;
            public int level;
            public int hp;
            public int mp;
        }

        /// <summary>
        /// type 0 attack, 1 and 2 buff skills, 3 skill; costTime in ms.
        /// </summary>
        public class Action
        {
            public int type;
            public int costTime;
            public Person active;
            public List<Person> passive;
        }

        /// <summary>
        /// A fighter's state after the action.
        /// </summary>
        public class Person
        {
            public int pos;
            public string name;
            public int hp;
            public int mp;
            public int status;
            public Effect effect;
            public List<Buff> buffInfo;
        }

        public class Effect
        {
            public int effectType;
            public int effectValue;
        }

        public class Buff
        {
            public int buffId;
            public int buffRound;
        }
    }
}
