using UnityEngine;
using Battle;
using System.Collections.Generic;
using QuickUnity.Utilitys;
using System;

/// <summary>
/// Queues battles passed in through show and replays one at a time: roster lines first, then one
/// action per tick with its cost time as the gap, then the result text and rewards.
/// </summary>
public class AthleticsLogView : BaseUIContent {

    private AthleticsBattleState battleState;
    public UITextList uiTextList;
    public GameObject winIco;
    public GameObject loseIcon;
    private int battleEndTime;
    private int battleTime;
    private int battleActionDuration;
    private List<BattleInfo> battleInfoList;
    private List<BattleInfo.Action> battleActionList ;
    private BattleInfo currentBattleInfo;

    public AthleticsLogViewHUD attackHUD ;

    /// <summary>
    /// Starts true so Update does nothing until show has queued a battle.
    /// </summary>
    private bool isBattleOver= true;

	private AthleticsBattleActionParser battleActionParser {
		get {
			return AthleticsBattleActionParser.GetInstance ();
		}
	}

    protected FreeTypeFontParser freeTypeFontParser {
        get {
            return FreeTypeFontParser.GetInstance();
        }
    }

    public void Awake(){
        battleInfoList = new List<BattleInfo>();
        battleActionList= new List<BattleInfo.Action>();
    }

    public override void show(Params param)
    {
        base.show(param);

        BattleInfo battleInfo = param.Get("战斗数据") as BattleInfo;
        AddBattleInfo(battleInfo);
        // A battle still replaying keeps its state; the queued one starts after it has ended.
        if (isBattleOver)
        {
            battleState = AthleticsBattleState.BeforeBattleStart;
            isBattleOver = false;
        }
    }

    public void Update()
    {
        if (isBattleOver == false)
        {
            // Frame time is converted to whole milliseconds and floored, so frames under 1 ms add
            // 0 to the battle timers.
            int dt = Mathf.FloorToInt(Time.deltaTime*1000);
            UpdateBattleState(dt);
        }
    }

    public void UpdateBattleState(int dt)
    {
        switch (battleState)
        {
            case AthleticsBattleState.BeforeBattleStart:
                DoBeforeBattleStart(dt);
                break;
            case AthleticsBattleState.InTheBattle:
                DoInTheBattle(dt);
                break;
            case AthleticsBattleState.BattleEnd:
                battleEndTime += dt;
                // After a 2000 ms wait the next queued battle starts; with none queued, Update stops
                // in WaitingForBattle until show queues one.
                if (battleEndTime > 2000)
                {
                    EnterBattleState(AthleticsBattleState.WaitingForBattle);
                    battleEndTime = 0;
                    isBattleOver = battleInfoList.Count == 0;
                    if (!isBattleOver)
                    {
                        EnterBattleState(AthleticsBattleState.BeforeBattleStart);
                    }
                }
                break;
            default:
                break;
        }
    }

    private void DoBeforeBattleStart(int dt)
    {
        // Waits in this state until the queue has a battle; an empty queue keeps the view here
        // every frame.
        if (GetBattleInfo() && currentBattleInfo != null)
        {
            ShowCharacters(currentBattleInfo.battleData.character);
            EnterBattleState(AthleticsBattleState.InTheBattle);
        }
    }

    private bool GetBattleInfo()
    {
        if(battleInfoList.Count > 0)
        {
            currentBattleInfo = battleInfoList[0];
            battleInfoList.RemoveAt(0);
            return true;
        }
       return false;
    }

    /// <summary>
    /// Every fighter gets a portrait and a list entry, but only odd pos values are written as
    /// roster lines in the log.
    /// </summary>
    public void ShowCharacters(System.Collections.Generic.List<BattleInfo.Character> characters)
    {
        attackHUD. ShowBattleRoles(characters);

        string team = string.Empty;
        foreach (var character in characters)
        {
            attackHUD.ShowCharacter(character);
            if (MathUtility.IsOdd(character.pos))
            {
                // Config text 21 takes level, name and hp in that order.
                string attacker = freeTypeFontParser.GetFreeTypeText(21, character.level.ToString(),character.name, character.hp.ToString());
                team = team + attacker + "\n";
            }
        }
        AddBattleLogText(team);
        AddBattleBlankLine();
    }

    public void EnterBattleState(AthleticsBattleState state)
    {
        switch (state)
        {
            // Copies every action of the battle into the replay queue at once; null actions are
            // dropped. The first action waits for no earlier battle's cost time.
            case AthleticsBattleState.InTheBattle:
              battleActionDuration = 0;
              if (currentBattleInfo != null && currentBattleInfo.battleData != null)
              {
                  foreach (var action in currentBattleInfo.battleData.actions)
                  {
                      AddBattleInfoAction(action);
                  }
              }
              break;
            case AthleticsBattleState.BattleEnd:
              battleEndTime = 0;
              DoBattleEnd();
              break;
            default:
                break;
        }
        // Set after the entry work, so DoBattleEnd still runs while the old state is recorded.
        battleState = state;
    }

	public void AddBattleInfoAction(BattleInfo.Action action)
    {
        if (action != null)
        {
            battleActionList.Add(action);
        } 
    }

    private void DoInTheBattle(int dt)
    {
        battleTime += dt;
        // The first action plays once battleTime passes 0; each later one waits for the previous
        // action's costTime in milliseconds, e.g. costTime 800 gives a gap of about 800 ms.
        if (battleTime > battleActionDuration)
        {
            if (battleActionList.Count > 0 )
            {
                BattleInfo.Action action = battleActionList[0];
                battleActionList.RemoveAt(0);
                string battleActionText = battleActionParser.Parse(action);
                AddBattleLogText(battleActionText);
                attackHUD.ShowActionEffect(action);
                battleActionDuration = action.costTime;
            }
            else
            {
                // An empty queue ends the battle only after the last action's own costTime has
                // passed.
                EnterBattleState(AthleticsBattleState.BattleEnd);
            }
            // Reset to 0 instead of subtracting the duration, so leftover time is dropped and
            // small delays add up over many actions.
            battleTime = 0;
        }   
    }

    private void DoBattleEnd()
    {  
        string battleResultText = string.Empty;
        // fightResult 0 counts as a loss; any other value counts as a win, and only a win shows
        // rewards.
        if (currentBattleInfo.fightResult == 0)
        {
            attackHUD.ShowLose();
            battleResultText = battleActionParser.GetFightLogConfigText(8);
            AddBattleLogText(battleResultText);
        } 
        else
        {
            attackHUD.ShowWin();
            battleResultText = battleActionParser.GetFightLogConfigText(7);
            AddBattleLogText(battleResultText);
            if (currentBattleInfo.award != null)
            {
                battleResultText = battleActionParser.GetFightLogConfigText(9, currentBattleInfo.award.coin.ToString());
                AddBattleLogText(battleResultText);
                battleResultText = battleActionParser.GetFightLogConfigText(10, currentBattleInfo.award.exp.ToString());
                AddBattleLogText(battleResultText);
            }
        }    
        AddBattleBlankLine();
        // Two blank lines separate this battle from the next one in the log.
        AddBattleBlankLine();
    }

    public void AddBattleInfo(BattleInfo info)
    {
        if (info != null)
        {
            battleInfoList.Add(info);
        }
    }

    private void AddBattleLogText(string text)
    {
        uiTextList.Add(text);
    }

    private void AddBattleBlankLine()
    {
        // A single space instead of an empty string.
        uiTextList.Add(" ");
    }

     public void On_Close_Click()
    {
        UIManager.Instance.HidePop(this.gameObject);
    }
}
