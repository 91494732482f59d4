using System.Collections.Generic;

namespace Battle
{
    /// <summary>
    /// Battle log texts of the fightLogData table: 1 to 4 the actions by type, 5 gained buffs,
    /// 6 other buffs, 7 win, 8 loss, 9 coin, 10 exp.
    /// </summary>
    public class AthleticsBattleActionParser
    {
        private static AthleticsBattleActionParser instance = new AthleticsBattleActionParser();

        public static AthleticsBattleActionParser GetInstance()
        {
            return instance;
        }

        public string GetFightLogConfigText(int id, params string[] args)
        {
            return string.Format(DataManager.Instance.GetData<fightLogData>(id).text, args);
        }

        /// <summary>
        /// Text 1 + type, with the actor's name and the targets' names.
        /// </summary>
        public string Parse(BattleInfo.Action action)
        {
            List<string> targets = new List<string>();
            if (action.passive != null)
            {
                foreach (var person in action.passive)
                {
                    targets.Add(person.name);
                }
            }
            return GetFightLogConfigText(1 + action.type, action.active.name, string.Join("、", targets));
        }
    }
}
