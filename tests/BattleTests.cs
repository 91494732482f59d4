/*
 * Tests for the battle log view that drive it through a scene built per test. Open deserializes
 * battle JSON and hands it to UIManager.PopUI, and the tests then advance time with
 * Scenes.RunFrames, Engine.Frame or UpdateBattleState. They check the log paragraphs, the two
 * actor panels reached through attackHUD, the floating HUD texts attached to those panels, and
 * animation play counts. SceneTest's Dispose deactivates every root object after each test, so no
 * scene state carries over.
 */
using System.Collections.Generic;
using Battle;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class BattleTests : SceneTest
{
    /// <summary>
    /// Shared roster with B at pos 1 listed before A at pos 0. A's mp of 100 is the maximum that a
    /// later mp of 50 is measured against, which gives 0.5 on the bar. Json.NET accepts the
    /// single-quoted JSON used throughout.
    /// </summary>
    const string Fighters = "'character':[{'pos':1,'type':3,'itemId':2002,'name':'B','level':3,'hp':400},"
        + "{'pos':0,'type':1,'itemId':7,'name':'A','level':5,'hp':500,'mp':100}]";

    /// <summary>
    /// Opens the view and runs no frames, so each caller decides how far the battle advances.
    /// </summary>
    static AthleticsLogView Open(string battle)
    {
        AthleticsLogView view = Scenes.BuildBattle();
        Params param = new Params();
        param.Set("战斗数据", JsonConvert.DeserializeObject<BattleInfo>(battle));
        UIManager.Instance.PopUI(view.gameObject, param);
        return view;
    }

    static AthleticsLogView OpenWithFighters()
    {
        AthleticsLogView view = Open("{'fightResult':1,'battleData':{" + Fighters + ",'actions':[]}}");
        // One 16 ms frame lets the view build its panels before tests look them up. Then
        // ActionEffectHitAndBuffRules can call the HUD directly.
        Engine.Frame(0.016f);
        return view;
    }

    static BattleInfo.Action Action(string json)
    {
        return JsonConvert.DeserializeObject<BattleInfo.Action>(json);
    }

    static BattleRoleInfo Panel(AthleticsLogView view, int pos)
    {
        AthleticsLogViewHUD hud = view.attackHUD;
        // Only pos 0 maps to the left panel; any other pos gets the right one.
        Transform panel = pos == 0 ? hud.mainActorInfoLeftTr : hud.mainActorInfoRightTr;
        return panel.GetComponent<BattleRoleInfo>();
    }

    /// <summary>
    /// Scans the panel's children for a follower whose target object has this name. It returns null
    /// when none matches, so a failed lookup throws in the assertion rather than failing it.
    /// </summary>
    static HUDText Hud(BattleRoleInfo panel, string target)
    {
        for (int i = 0; i < panel.transform.childCount; i++)
        {
            UIFollowTarget follow = panel.transform.GetChild(i).GetComponent<UIFollowTarget>();
            if (follow != null && follow.target.gameObject.name == target)
            {
                return follow.GetComponent<HUDText>();
            }
        }
        return null;
    }

    static int Hits(BattleRoleInfo panel)
    {
        // Reads the play counter of the first sprite animation under the panel. This counter is
        // how tests count hits.
        return panel.GetComponentInChildren<UI2DSpriteAnimation>().played;
    }

    [Fact]
    public void BattleIsReplayedToItsEndWithRosterActionsAndRewards()
    {
        // The null between the two actions adds no paragraph: the expected log has only two action
        // lines.
        AthleticsLogView view = Open("{'fightResult':1,'award':{'coin':5,'exp':9},'battleData':{" + Fighters + ",'actions':["
            + "{'type':0,'costTime':100,'active':{'pos':0,'name':'A','hp':500},'passive':[{'pos':1,'name':'B','hp':300}]},null,"
            + "{'type':3,'costTime':100,'active':{'pos':0,'name':'A','hp':500},'passive':[{'pos':1,'name':'B','hp':200}]}]}}");
        // After 50 frames the first replay is still running, so the second PopUI exercises the
        // queue.
        Scenes.RunFrames(50);
        // A battle shown while another replays waits in the queue until that one has ended.
        Params next = new Params();
        next.Set("战斗数据", JsonConvert.DeserializeObject<BattleInfo>("{'fightResult':0,'battleData':{" + Fighters + ",'actions':[]}}"));
        UIManager.Instance.PopUI(view.gameObject, next);
        Scenes.RunFrames(2000);

        // Nine entries: the roster line, a blank, two actions, the result, then coin and exp
        // rewards and two trailing blanks.
        List<string> log = new List<string> { "Lv.3 B 生命400\n", " ", "A攻击了B", "A对B施放了技能", "战斗胜利", "获得金币5", "获得经验9", " ", " " };
        Assert.Equal(log, view.uiTextList.paragraphs);
        Scenes.RunFrames(2000);
        // The queued loss appends its own roster, result and blanks, with no reward lines because
        // its fightResult is 0.
        log.AddRange(new[] { "Lv.3 B 生命400\n", " ", "战斗失败", " ", " " });
        Assert.Equal(log, view.uiTextList.paragraphs);
    }

    [Fact]
    public void PanelsShowTheActionsNumbersHpDeathAndBuffs()
    {
        AthleticsLogView view = Open("{'fightResult':1,'battleData':{" + Fighters + ",'actions':["
            + "{'type':0,'costTime':100,'active':{'pos':0,'name':'A','hp':500,'mp':50,'effect':{'effectType':4,'effectValue':30},"
            + "'buffInfo':[{'buffId':102,'buffRound':2}]},"
            + "'passive':[{'pos':1,'name':'B','hp':0,'effect':{'effectType':1,'effectValue':400}}]}]}}");
        // 32 frames are enough for the single action's effects to reach the panels.
        Scenes.RunFrames(32);

        BattleRoleInfo target = Panel(view, 1);
        // effectType 1 with value 400 shows as "-400" above the target. Hp 0 then gives "0/400",
        // an empty bar and the dead icon.
        Assert.Equal(new List<string> { "-400" }, Hud(target, "Damage Text Target").texts);
        Assert.Equal(new Color(1, 210 / 255f, 0), Hud(target, "Damage Text Target").colors[0]);
        Assert.Equal("0/400", target.hpLabel.text);
        Assert.Equal(0, target.hpBar.value);
        Assert.True(target.deadIcon.gameObject.activeSelf);
        Assert.Equal(1, Hits(target));

        BattleRoleInfo actor = Panel(view, 0);
        // effectType 4 with value 30 is shown on the actor's MP text. Mp 50 out of the roster's
        // 100 gives a bar value of 0.5.
        Assert.Equal(new List<string> { "30" }, Hud(actor, "MP Text Target").texts);
        Assert.Equal(new Color(0, 181 / 255f, 1), Hud(actor, "MP Text Target").colors[0]);
        Assert.Equal("500/500", actor.hpLabel.text);
        Assert.Equal(0.5f, actor.mpBar.value);
        Assert.Equal("获得 护盾2 ", actor.buffLabel.text);
        // The actor had a target, so only that target's animation played.
        Assert.Equal(0, Hits(actor));
    }

    [Fact]
    public void RoleCardsAreSortedByPosInTheGrid()
    {
        AthleticsLogView view = Open("{'fightResult':1,'battleData':{'actions':[],'character':["
            + "{'pos':3,'type':2,'itemId':2,'name':'D','hp':1},{'pos':1,'type':3,'itemId':2001,'name':'B','hp':1},"
            + "{'pos':2,'type':2,'itemId':1,'name':'C','hp':1},{'pos':0,'type':1,'itemId':7,'name':'A','hp':1}]}}");
        Engine.Frame(0.016f);

        Transform grid = view.attackHUD.uiGrid.transform;
        // Expected texture names in pos order, derived from each card's type and itemId.
        string[] avatars = { "Heros/hero_007", "Monsters/wolf", "Heros/3", "Heros/5" };
        Assert.Equal(4, grid.childCount);
        for (int i = 0; i < 4; i++)
        {
            BattleRoleInfo card = grid.GetChild(i).GetComponent<BattleRoleInfo>();
            // Cards are named by pos, so child i must be the card with pos i.
            Assert.Equal(i.ToString(), card.gameObject.name);
            Assert.Contains("ABCD".Substring(i, 1), card.nameLabel.text);
            Assert.Equal(avatars[i], card.img.mainTexture.name);
        }
    }

    [Fact]
    public void ClosingTheLogHidesIt()
    {
        AthleticsLogView view = OpenWithFighters();

        view.On_Close_Click();

        Assert.False(view.gameObject.activeInHierarchy);
    }

    [Fact]
    public void LossShowsNoRewards()
    {
        AthleticsLogView view = Open("{'fightResult':0,'award':{'coin':5,'exp':9},'battleData':{" + Fighters + ",'actions':[]}}");
        Scenes.RunFrames(100);

        // The award is present but a loss leaves it out of the log.
        Assert.Equal(new List<string> { "Lv.3 B 生命400\n", " ", "战斗失败", " ", " " }, view.uiTextList.paragraphs);
    }

    [Fact]
    public void TheGapBetweenActionsFollowsTheLastCostTime()
    {
        AthleticsLogView view = Open("{'fightResult':1,'battleData':{" + Fighters + ",'actions':["
            + "{'type':0,'costTime':500,'active':{'pos':0,'name':'A','hp':500},'passive':[]},"
            + "{'type':0,'costTime':100,'active':{'pos':0,'name':'A','hp':500},'passive':[]},"
            + "{'type':0,'costTime':100,'active':{'pos':0,'name':'A','hp':500},'passive':[]}]}}");
        // A zero-length frame builds the view without spending any battle time.
        Engine.Frame(0);
        // The first action plays at once: roster line, blank and one action give 3 paragraphs.
        view.UpdateBattleState(1);
        Assert.Equal(3, view.uiTextList.paragraphs.Count);

        // Worked trace: 500 more units equal the first action's costTime and still show nothing,
        // while one more unit (501 in total) brings the second action. The 100-cost action then
        // needs 101 before the third appears.
        view.UpdateBattleState(500);
        Assert.Equal(3, view.uiTextList.paragraphs.Count);
        view.UpdateBattleState(1);
        Assert.Equal(4, view.uiTextList.paragraphs.Count);
        view.UpdateBattleState(100);
        Assert.Equal(4, view.uiTextList.paragraphs.Count);
        view.UpdateBattleState(1);
        Assert.Equal(5, view.uiTextList.paragraphs.Count);
    }

    [Fact]
    public void ActionEffectHitAndBuffRules()
    {
        AthleticsLogView view = OpenWithFighters();
        AthleticsLogViewHUD hud = view.attackHUD;
        BattleRoleInfo a = Panel(view, 0);
        BattleRoleInfo b = Panel(view, 1);

        // An empty passive list hits the actor, but buff skills (types 1 and 2) never do.
        hud.ShowActionEffect(Action("{'type':0,'active':{'pos':0,'hp':500},'passive':[]}"));
        Assert.Equal(1, Hits(a));
        // The label groups buffs under two prefixes. Buff 101 comes first even though it is listed
        // second.
        hud.ShowActionEffect(Action("{'type':1,'active':{'pos':0,'hp':500,'buffInfo':[{'buffId':201,'buffRound':3},{'buffId':101,'buffRound':2}]},'passive':[]}"));
        Assert.Equal(1, Hits(a));
        Assert.Equal("获得 攻击提升2 受到 中毒3 ", a.buffLabel.text);

        // Targets are always hit; a nonzero status clears the buff text; an unknown buff is skipped.
        hud.ShowActionEffect(Action("{'type':2,'active':{'pos':0,'hp':500},'passive':[{'pos':1,'hp':400,'status':1,'buffInfo':[{'buffId':202,'buffRound':1}]}]}"));
        Assert.Equal(1, Hits(a));
        Assert.Equal(1, Hits(b));
        Assert.Equal("", b.buffLabel.text);
        // A null passive list acts like an empty one, so the actor B is hit a second time.
        hud.ShowActionEffect(Action("{'type':0,'active':{'pos':1,'hp':400,'buffInfo':[{'buffId':999,'buffRound':1},{'buffId':202,'buffRound':1}]},'passive':null}"));
        Assert.Equal(2, Hits(b));
        Assert.Equal("受到 眩晕1 ", b.buffLabel.text);
    }

    [Fact]
    public void QuickSortRolesByPosKeepsEqualPosValues()
    {
        List<BattleInfo.Character> roles = new List<BattleInfo.Character>();
        foreach (int pos in new[] { 2, 1, 2, 0, 1, 2 })
        {
            roles.Add(new BattleInfo.Character { pos = pos });
        }
        // This copy keeps every original element, so the final check proves the sort neither loses
        // nor duplicates roles.
        List<BattleInfo.Character> all = new List<BattleInfo.Character>(roles);

        // QuickSortRolesByPos is an instance method, so a bare component is made to call it. It
        // sorts the whole inclusive range 0..Count-1 in place.
        new GameObject().AddComponent<AthleticsLogViewHUD>().QuickSortRolesByPos(roles, 0, roles.Count - 1);

        Assert.Equal(new[] { 0, 1, 1, 2, 2, 2 }, roles.ConvertAll(role => role.pos));
        Assert.All(all, role => Assert.Contains(role, roles));
    }
}
