/*
 * Holds the BattleRoleInfo of one panel and sets its side once at construction. Start data,
 * avatar, effect numbers, hit effect, buff text and the state after each action then pass straight
 * to that component.
 */
using UnityEngine;
using Battle;

/// <summary>
/// One of the four actor panels; hands each call on to the panel's BattleRoleInfo.
/// </summary>
public class BattleActorInfo
{
    private BattleRoleInfo roleInfo;

    public BattleActorInfo(Transform panel, bool isEnemy)
    {
        // The panel must carry a BattleRoleInfo; without one, roleInfo is null and the next line
        // throws.
        roleInfo = panel.GetComponent<BattleRoleInfo>();
        roleInfo.SetRoleInfo(isEnemy);
    }

    public void Show(BattleInfo.Character character)
    {
        roleInfo.Show(character);
    }

    public void SetAvatar(Texture tex)
    {
        roleInfo.SetAvatar(tex);
    }

    public void ShowEffectValue(int type, int value)
    {
        roleInfo.ShowEffectValue(type, value);
    }

    public void ShowDamageVFX()
    {
        roleInfo.ShowDamageVFX();
    }

    public void ShowBuffString(string text)
    {
        roleInfo.ShowBuffString(text);
    }

    public void Update(BattleInfo.Person person)
    {
        roleInfo.InfoUpdate(person);
    }
}
