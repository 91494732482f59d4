using UnityEngine;
using Battle;

/// <summary>
/// One fighter's card: name, hp and mp bars, dead icon, damage and heal VFX, and three
/// floating-number anchors.
/// </summary>
public class BattleRoleInfo : MonoBehaviour {

    public UILabel nameLabel;
    public UILabel hpLabel;
    public UILabel buffLabel;

    public UIProgressBar hpBar;
    public UIProgressBar mpBar;

    public UISprite mapBackground;
    public UITexture img;
    public UISprite deadIcon;

	private static readonly string HUD_TEXT_PATH = "UI/Battle/HUD Text";
	private static readonly string DAMAGE_VFX_PATH = "Effect/Damage Effect";
	private static readonly string HEAL_VFX_PATH = "Effect/huixue";

	private static readonly Color recoverMPColor = new Color(0 / 255f, 181 / 255f, 255 / 255f);
	private static readonly Color critsColor = new Color(255 / 255f, 210 / 255f, 0 / 255f);

    private  bool isEnemy;
    private BattleInfo.Character character;

	private HUDText recoverMPText;
	private HUDText damageText;
	private HUDText recoverHPText;

	private UI2DSpriteAnimation damageVFX;
	private Animator healVFX;

    /// <summary>
    /// Must run before ShowDamageVFX or ShowEffectValue; it makes the VFX and HUD text objects
    /// those calls use, and each call adds another set.
    /// </summary>
    public void SetRoleInfo(bool isEnemy)
    {
        this.isEnemy = isEnemy;

		GameObject damageVFXGameObject = AssetManager.GetInstances().GetGameObject(DAMAGE_VFX_PATH);
		damageVFXGameObject.AddComponent<BattleVFX>();
		damageVFX = damageVFXGameObject.GetComponent<UI2DSpriteAnimation>();
		damageVFXGameObject.transform.parent = transform;
		damageVFXGameObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        if (isEnemy)
        {
            // The VFX is mirrored toward the panel's outer edge: x 90 for an enemy, -95 for our
            // side.
            damageVFXGameObject.transform.localPosition = new Vector3(90.0f, -35, 0f);
        }
        else
        {
            damageVFXGameObject.transform.localPosition = new Vector3(-95f, -35f,0f);
        }


		GameObject healVFXGameObject = AssetManager.GetInstances().GetGameObject(HEAL_VFX_PATH);
		healVFXGameObject.AddComponent<BattleVFX>();
		healVFX = healVFXGameObject.GetComponent<Animator>();
		healVFXGameObject.transform.parent = transform;
        healVFXGameObject.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        if (isEnemy)
        {
            healVFXGameObject.transform.localPosition = new Vector3(90.0f, -35, 0f);
        }
        else
        {
            healVFXGameObject.transform.localPosition = new Vector3(-95f, -35f, 0f);
        }
 

		// Anchors for MP (left), damage (centre) and HP (right) text, all 50 below the card and at
		// its sprite depth.
		GameObject mpTextTarget = new GameObject();
		// Needs a UISprite on this object, or GetComponent gives null and this throws.
		mpTextTarget.AddComponent<UIWidget>().depth = gameObject.GetComponent<UISprite>().depth;
		mpTextTarget.name = "MP Text Target";
		mpTextTarget.transform.parent = transform;
		mpTextTarget.transform.localPosition = new Vector3(-75, -50, 0);

		GameObject damageTextTarget = new GameObject();
		damageTextTarget.AddComponent<UIWidget>().depth = gameObject.GetComponent<UISprite>().depth;
		damageTextTarget.name = "Damage Text Target";
		damageTextTarget.transform.parent = transform;
		damageTextTarget.transform.localPosition = new Vector3(0, -50, 0);

		GameObject hpTextTarget = new GameObject();
		hpTextTarget.AddComponent<UIWidget>().depth = gameObject.GetComponent<UISprite>().depth;
		hpTextTarget.name = "HP Text Target";
		hpTextTarget.transform.parent = transform;
		hpTextTarget.transform.localPosition = new Vector3(75, -50, 0);

		GameObject mpTextGameObject = AssetManager.GetInstances().GetGameObject(HUD_TEXT_PATH);
		recoverMPText = mpTextGameObject.GetComponent<HUDText>();
		UIFollowTarget mpTextFollowTarget = mpTextGameObject.AddComponent<UIFollowTarget>();
		mpTextFollowTarget.target = mpTextTarget.transform;
		mpTextGameObject.transform.parent = transform;

		GameObject damageTextGameObject = AssetManager.GetInstances().GetGameObject(HUD_TEXT_PATH);
		damageText = damageTextGameObject.GetComponent<HUDText>();
		UIFollowTarget damageTextFollowTarget = damageTextGameObject.AddComponent<UIFollowTarget>();
		damageTextFollowTarget.target = damageTextTarget.transform;
		damageTextGameObject.transform.parent = transform;

		GameObject hpTextGameObject = AssetManager.GetInstances().GetGameObject(HUD_TEXT_PATH);
		recoverHPText = hpTextGameObject.GetComponent<HUDText>();
		UIFollowTarget hpTextFollowTarget = hpTextGameObject.AddComponent<UIFollowTarget>();
		hpTextFollowTarget.target = hpTextTarget.transform;
		hpTextGameObject.transform.parent = transform;

        HideDamageVFX();
        HideDeadIcon();
    }


    public void ShowDeadIcon()
    {
        deadIcon.gameObject.SetActive(true);
    }

    public void HideDeadIcon()
    {
        deadIcon.gameObject.SetActive(false);
    }

    public void SetAvatar(Texture tex)
    {
        img.mainTexture = tex;
    }

    public void Show(BattleInfo.Character character)
    {
        HideDeadIcon();
        if (character != null)
        {
            this.character = character;
            string characterName = string.Empty;
            switch(character.type)
            {
                case 1:
                    characterName = character.name +" Lv."+ character.level.ToString();
                    break;
                case 2:
                case 3:
                    characterName = "Lv."+character.level.ToString()+" "+character.name ;
                    break;
                default:
                    break;

            }
            nameLabel.text = characterName;
            // Shows full health as hp/hp; the starting hp becomes the maximum for later updates.
            hpLabel.text = DisplayCharacterProperty(character.hp,character.hp);
            // The mana background is only switched on here, never off; Reset hides it.
            if (character.mp != 0)
            {
                mapBackground.gameObject.SetActive(true);
            }
            hpBar.value = 1f;
            mpBar.value = 1f;
        }
    }

    public void ShowDamageVFX()
    {
	    damageVFX.Play();

			damageVFX.gameObject.SetActive(true);
    }

    public void HideDamageVFX()
    {
        damageVFX.gameObject.SetActive(false);
    }

	/// <summary>
	/// Needs Show or SetInfo first for the maximum; with a max hp of 0 the ratio becomes NaN or
	/// infinite.
	/// </summary>
	public void InfoUpdate(BattleInfo.Person person)
    {
        if (person != null)
        {
            if (hpLabel != null)
            {
                hpLabel.text = DisplayCharacterProperty(person.hp,character.hp);
                float hpPct = (float)person.hp / character.hp;
                hpBar.value = hpPct;
                // Exactly 0 hp shows the dead icon; any other value hides it again.
                if (hpPct == 0)
                {
                    ShowDeadIcon();
                }
                else
                {
                    HideDeadIcon();
                }

                if (character.mp != 0)
                {
                    float mpPct=(float)person.mp / character.mp;
                    mpBar.value = mpPct;
                }
            }
        }  
    }

    /// <summary>
    /// Types 0 and 1 show a negative damage number, 2 shows MISS on the HP anchor, 3 to 5 show the
    /// value as given. Other types leave effectText null and throw.
    /// </summary>
    public void ShowEffectValue(int type, int value)
    {
        HUDText effectText = null;
        object num = value;
        Color color = Color.white;
        switch (type)
        {
            case 0:
                num = -value;
                color = Color.red;
                effectText = damageText;
                break;
            case 1:
                num = -value;
                color = critsColor;
                effectText = damageText;
                break;
            case 2:
                num ="MISS";
                color = Color.white;
                effectText = recoverHPText;
                break;
            case 3:
                effectText = recoverHPText;
                color = Color.green;
                break;
            case 4:
                effectText = recoverMPText;
                color = recoverMPColor;
                break;
            case 5:
                effectText = recoverHPText;
                color = Color.green;
                break;
            default:
                break;
               
        }
        effectText.Add(num, color, 1f);
    }

    public void ShowBuffString(string text)
    {
        buffLabel.text = text;
    }

    public void Reset()
    {
        HideDeadIcon();
        ShowBuffString(string.Empty);
        mapBackground.gameObject.SetActive(false);
        nameLabel.text = string.Empty;
        hpLabel.text = string.Empty;
        hpBar.value = 1.0f;
        mpBar.value = 1.0f;
    }

    private string DisplayCharacterProperty(int currentValue, int totalValue)
    {
        return currentValue.ToString() + "/" + totalValue.ToString();
    }

    public void SetIsEnemy(bool _IsEnemy)
    {
        isEnemy = _IsEnemy;
    }

    /// <summary>
    /// Same portrait rules as the actor panels by pos; pos 3 with a type other than 2 loads an
    /// empty path.
    /// </summary>
    public  void SetInfo(BattleInfo.Character _Character)
    {
        character = _Character;
        string avatarPath = string.Empty;
        switch (character.pos)
        {
            case 0:
                avatarPath = "Heros/hero_00" + character.itemId.ToString();
                break;
            case 2:
                roleData roleData2 = DataManager.Instance.GetData<roleData>(character.itemId);
                avatarPath = "Heros/" + roleData2.prof.ToString();

                break;
            case 1:

                if (character.type == 1)
                {
                    avatarPath = "Heros/hero_00" + character.itemId.ToString();
                }
                else
                {
                    avatarPath = DataUtility.GetMonsterAvatarImgPath(character.itemId);
                }
                break;
            case 3:
                if (character.type == 2)
                {
                    roleData roleData3 = DataManager.Instance.GetData<roleData>(character.itemId);
                    avatarPath = "Heros/" + roleData3.prof.ToString();
                }
                break;
            default:
                break;

        }
        Show(character);
        Texture tex = AssetManager.GetInstances().GetAsset<Texture>(avatarPath);
        SetAvatar(tex);
    }
}
